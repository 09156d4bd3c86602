/*
 * Pairs a captured image with the script id it belongs to and a timestamp. All three are plain
 * get/set properties with no validation.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace Valnotix.Business.ScriptHelper.Runner.Fast
{
    public class ShotImgInfo
    {

        /// <summary>
        /// A raw long; this class fixes no unit or epoch, so whoever writes it decides the meaning.
        /// </summary>
        private long timeStamp;
        
        /// <summary>
        /// Only a reference is held. The class does not dispose the image, so whoever sets it
        /// manages its lifetime.
        /// </summary>
        private System.Drawing.Image imageData;

        private int scriptId;


        public long TimeStamp
        {
            get
            {
                return timeStamp;
            }
            set
            {
                timeStamp = value;
            }
        }

        public System.Drawing.Image ImageData
        {
            get
            {
                return imageData;
            }
            set
            {
                imageData = value;
            }
        }

        public int ScriptId
        {
            get
            {
                return scriptId;
            }
            set
            {
                scriptId = value;
            }
        }
    }
}
