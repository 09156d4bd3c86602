/*
 * Defines a sample point with integer coordinates and two flags: whether it was clicked and
 * whether the screen changed.
 */
namespace Valnotix.Business.ScriptHelper.Entitys
{
    /// <summary>
    /// 特征点类
    /// </summary>
    public class Point
    {
        /// <summary>
        /// X坐标
        /// </summary>
        private int x;
        public int X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }

        /// <summary>
        /// Y坐标
        /// </summary>
        private int y;
        public int Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }

        /// <summary>
        /// 是否点击（WPA使用）
        /// </summary>
        private bool isClicked;
        /// <summary>
        /// Both flags start false, so a new point counts as not clicked and unchanged.
        /// </summary>
        public bool IsClicked
        {
            get
            {
                return isClicked;
            }
            set
            {
                isClicked = value;
            }
        }

        /// <summary>
        /// 界面是否变化（WPA使用）
        /// </summary>
        private bool isMakeChanged;
        public bool IsMakeChanged
        {
            get
            {
                return isMakeChanged;
            }
            set
            {
                isMakeChanged = value;
            }
        }
    }
}
