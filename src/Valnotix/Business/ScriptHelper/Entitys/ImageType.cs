namespace Valnotix.Business.ScriptHelper.Entitys
{
    /// <summary>
    /// Integer codes for image file formats.
    /// </summary>
    public class ImageType
    {
        /// <summary>
        /// BMP
        /// </summary>
        public const int BMP = 1;
        /// <summary>
        /// JPG
        /// </summary>
        public const int JPG = 2;
        /// <summary>
        /// PNG
        /// </summary>
        public const int PNG = 3;
    }
}
