/*
 * Carries one device model's details, including screen size, resolution, pixel dimensions, brand
 * and model identifiers and names, as public settable properties on a JsonObjectData subclass.
 */
namespace Valnotix.Business.JSONHelper.Entitys
{
    /// <summary>
    /// 型号信息
    /// </summary>
    public class DeviceModelInfo : JsonObjectData
    {
        /// <summary>
        /// 屏幕物理大小
        /// </summary>
        public double screenSize { get; set; }
        /// <summary>
        /// cfgStatus, isfree and ischarge are ints rather than bools, so values other than 0 and 1
        /// can be stored.
        /// </summary>
        public int cfgStatus { get; set; }
        public int isfree { get; set; }
        public int ischarge { get; set; }
        /// <summary>
        /// resolution is a free string kept apart from the integer dpiWidth and dpiHeight, and
        /// nothing keeps them consistent.
        /// </summary>
        public string resolution { get; set; }
        public int type { get; set; }
        public int brandId { get; set; }
        public string brandName { get; set; }
        public int taskNum { get; set; }
        public int modelId { get; set; }
        public int dpiHeight { get; set; }
        public string modelName { get; set; }
        public string source { get; set; }
        public string syspfName { get; set; }
        public string releaseVer { get; set; }
        public int dpiWidth { get; set; }
    }
}
