/*
 * Holds the settings and results of one screenshot-comparison step: the image region, OCR text and
 * colors, the similarity threshold, delays, language and rotation. Every property is a plain
 * get/set wrapper over a field with no validation, so callers must keep the values consistent.
 * Three fields start with non-default values (similarity 65, max delay 60000, language "chs").
 * Every other member starts at its type default (0, null or false) until it is set.
 */
namespace Valnotix.Business.Entitys
{
    public class ScriptImageInfo
    {
        /// <summary>
        /// 使用的默认值
        /// </summary>
        private int _similarity = 65;
        /// <summary>
        /// MaxDelay is the upper bound and Factdelay the measured value; this class stores both but
        /// never compares them.
        /// </summary>
        private int _maxDelay = 60000;
        private string _language = "chs";

        /// <summary>
        /// These are public fields, not properties, and nothing here disposes them, so the code
        /// that assigns a Bitmap or Image owns its lifetime and GDI resources.
        /// </summary>
        public System.Drawing.Bitmap ModeImage;
        public System.Drawing.Image ShowImage;
        #region 属性

        /// <summary>
        /// 截图所在的ID
        /// </summary>
        private int stepId;
        public int StepId
        {
            get
            {
                return stepId;
            }
            set
            {
                stepId = value;
            }
        }

        /// <summary>
        /// 截图的时间戳
        /// 主要用做对比时，判断截图是否是本次

        /// </summary>
        private long shotTimestamp;
        /// <summary>
        /// Only stored here; any check that a shot belongs to the current run is done by the caller
        /// comparing this value.
        /// </summary>
        public long ShotTimestamp
        {
            get
            {
                return shotTimestamp;
            }
            set
            {
                shotTimestamp = value;
            }
        }

        /// <summary>
        /// 解析场景图地址
        /// </summary>
        private string imagePath;
        public string ImagePath
        {
            get
            {
                return imagePath;
            }
            set
            {
                imagePath = value;
            }
        }

        /// <summary>
        /// 图象区域X
        /// </summary>
        private int imageX;
        /// <summary>
        /// ImageX, ImageY, ImageWidth and ImageHeight together describe the region; nothing checks
        /// that the size is positive or that the region fits inside the image.
        /// </summary>
        public int ImageX
        {
            get
            {
                return imageX;
            }
            set
            {
                imageX = value;
            }
        }

        /// <summary>
        /// 图象区域Y
        /// </summary>
        private int imageY;
        public int ImageY
        {
            get
            {
                return imageY;
            }
            set
            {
                imageY = value;
            }
        }

        /// <summary>
        /// 图象宽度
        /// </summary>
        private int imageWidth;
        public int ImageWidth
        {
            get
            {
                return imageWidth;
            }
            set
            {
                imageWidth = value;
            }
        }

        /// <summary>
        /// 图象高度
        /// </summary>
        private int imageHeight;
        public int ImageHeight
        {
            get
            {
                return imageHeight;
            }
            set
            {
                imageHeight = value;
            }
        }

        /// <summary>
        /// 文字识信息
        /// </summary>
        private string ocrText;
        public string OcrText
        {
            get
            {
                return ocrText;
            }
            set
            {
                ocrText = value;
            }
        }

        /// <summary>
        /// 文字识别区域背景色
        /// </summary>
        private string ocrBgColor;
        /// <summary>
        /// Both colors are kept as strings and no format is parsed or checked here.
        /// </summary>
        public string OcrBgColor
        {
            get
            {
                return ocrBgColor;
            }
            set
            {
                ocrBgColor = value;
            }
        }

        /// <summary>
        /// 文字识别区域文字色
        /// </summary>
        private string ocrFgColor;
        public string OcrFgColor
        {
            get
            {
                return ocrFgColor;
            }
            set
            {
                ocrFgColor = value;
            }
        }

        /// <summary>
        /// 对比的相似度
        /// </summary>
        public int Similarity
        {
            // Backed by _similarity, so a new instance already returns 65; the setter accepts any
            // int with no range check.
            get
            {
                return _similarity;
            }
            set
            {
                _similarity = value;
            }
        }

        /// <summary>
        /// 实际的时延
        /// </summary>
        private int _factdelay;
        public int Factdelay
        {
            get
            {
                return _factdelay;
            }
            set
            {
                _factdelay = value;
            }
        }

        /// <summary>
        /// 最大时延
        /// </summary>
        public int MaxDelay
        {
            get
            {
                return _maxDelay;
            }
            set
            {
                _maxDelay = value;
            }
        }

        /// <summary>
        /// 定制的语言
        /// </summary>
        public string Language
        {
            // Backed by _language, so a new instance returns "chs" until it is set.
            get
            {
                return _language;
            }
            set
            {
                _language = value;
            }
        }

        /// <summary>
        /// 图象旋转角度：0、90、180、270
        /// </summary>
        private int imageRotated;
        /// <summary>
        /// The summary lists four angles, but the setter accepts any int, so readers must handle
        /// other values themselves.
        /// </summary>
        public int ImageRotated
        {
            get
            {
                return imageRotated;
            }
            set
            {
                imageRotated = value;
            }
        }
        #endregion
    }
}
