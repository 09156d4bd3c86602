/*
 * Describes a rectangular image region by its top-left corner, width and height, together with a
 * list of sampled Point objects and a status code. Points is null until it is assigned.
 */
using System.Collections.Generic;

namespace Valnotix.Business.ScriptHelper.Entitys
{
    public class ImageFeature
    {
        /// <summary>
        /// 左上角点X值
        /// </summary>
        private int leftX;
        public int LeftX
        {
            get
            {
                return leftX;
            }
            set
            {
                leftX = value;
            }
        }

        /// <summary>
        /// 左上角Y值
        /// </summary>
        private int leftY;
        public int LeftY
        {
            get
            {
                return leftY;
            }
            set
            {
                leftY = value;
            }
        }

        /// <summary>
        /// 区域图片宽度
        /// </summary>
        private int width;
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        /// <summary>
        /// 区域图片高度
        /// </summary>
        private int height;
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }

        /// <summary>
        /// 采样的点
        /// </summary>
        private List<Point> points;
        /// <summary>
        /// The getter returns the stored list itself, so a caller that adds or removes points
        /// changes this feature.
        /// </summary>
        public List<Point> Points
        {
            get
            {
                return points;
            }
            set
            {
                points = value;
            }
        }

        /// <summary>
        /// 状态
        /// 0，重新点击
        /// 1，没找到
        /// 2，找到
        /// </summary>
        private int status;
        /// <summary>
        /// A new instance starts at 0, which the codes above read as "click again". The setter does
        /// not restrict the value to 0 to 2.
        /// </summary>
        public int Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }
    }
}
