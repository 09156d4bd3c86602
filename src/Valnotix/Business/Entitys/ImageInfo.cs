namespace Valnotix.Business.Entitys
{
    /// <summary>
    /// 图片信息。
    /// </summary>
    public class ImageInfo
    {
        /// <summary>
        /// 时间戳，初始化为0。
        /// </summary>
        public long TimeStamp { get; set; }
        /// <summary>
        /// MD5值。
        /// </summary>
        public string Md5Value { get; set; }
        /// <summary>
        /// 是否已保存。
        /// </summary>
        public bool IsSave { get; set; }
    }
}
