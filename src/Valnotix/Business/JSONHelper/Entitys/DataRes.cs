/*
 * A JSON response object whose payload is an array of DeviceModelInfo entries.
 */
namespace Valnotix.Business.JSONHelper.Entitys
{
    public class DataRes : JsonObjectData
    {
        public DeviceModelInfo[] list { get; set; }
    }
}
