// Stand-in for the obfuscator's string decoders (aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g, QSSC.RR, StringTable.Get).
// The hidden strings stay hidden: each decoder returns the number it is given, as text, and decodes nothing.
namespace aQSS7fFi4R2sm6MPls { static class rmoCFk73NInM98RqPB { internal static string HBd7lfG1g(int n) => n.ToString(); } }
namespace Valnotix.Business.ScriptHelper.aQSS7fFi4R2sm6MPls { static class rmoCFk73NInM98RqPB { internal static string HBd7lfG1g(int n) => n.ToString(); } }
namespace Valnotix.Business.QSSCode { static class QSSC { internal static string RR(int n) => n.ToString(); } }
namespace Valnotix.Business.ScriptHelper.Util { static class StringTable { internal static string Get(int n) => n.ToString(); } }
