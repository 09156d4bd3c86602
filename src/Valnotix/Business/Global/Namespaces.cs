// Namespaces named only by using directives of the first commit.
namespace Valnotix.Business.Compatible.IosCommon { class _ { } }
namespace Valnotix.Business.DeviceController.AutoDevicePortal { class _ { } }
namespace Valnotix.Business.Bean { class _ { } }
namespace Valnotix.Framework.Helper { class _ { } }
namespace Valnotix.Business.IO { class _ { } }
namespace Valnotix.Business.Log { class _ { } }
namespace Valnotix.Business.ScriptHelper.Port { class _ { } }
namespace ScriptStudio.MessageDef { class _ { } }
