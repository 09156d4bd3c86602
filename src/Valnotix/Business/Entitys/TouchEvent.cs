/*
 * Holds a touch's X and Y coordinates and an integer type as mutable properties, each backed by a
 * field that starts at zero.
 */
namespace Valnotix.Business.Entitys
{
    public class TouchEvent
    {
        private int _x = 0;

        public int X
        {
            get { return _x; }
            set { _x = value; }
        }

        private int _y = 0;

        public int Y
        {
            get { return _y; }
            set { _y = value; }
        }

        private int _type = 0;

        /// <summary>
        /// Any integer is stored unchecked; the class gives the value no meaning of its own.
        /// </summary>
        public int TYPE
        {
            get { return _type; }
            set { _type = value; }
        }
    }
}
