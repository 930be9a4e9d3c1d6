/*
 * Holds four page margins, fixed at construction and read through getters, and sums them per axis
 * to give the space the margins take horizontally and vertically.
 */
namespace MarkerCore.Dom
{
    public class Margin
    {
        private float _left;
        private float _top;
        private float _right;
        private float _bottom;

        public Margin(float left, float top, float right, float bottom)
        {
            this._left = left;
            this._top = top;
            this._right = right;
            this._bottom = bottom;
        }

        public float Left
        {
            get
            {
                return this._left;
            }
        }

        public float Top
        {
            get
            {
                return this._top;
            }
        }

        public float Right
        {
            get
            {
                return this._right;
            }
        }

        public float Bottom
        {
            get
            {
                return this._bottom;
            }
        }

        /// <summary>
        /// Left plus right: margins built as (10, 5, 20, 5) give 10 + 20 = 30.
        /// </summary>
        public float WidthMargin
        {
            get
            {
                return (this._left + this._right);
            }
        }

        /// <summary>
        /// Top plus bottom: the same margins give 5 + 5 = 10.
        /// </summary>
        public float HeightMargin
        {
            get
            {
                return (this._top + this._bottom);
            }
        }
    }
}
