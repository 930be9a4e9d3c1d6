/*
 * Holds a page's size and Margin, fixed at construction and exposed read-only.
 */
namespace MarkerCore.Dom
{
    /// <summary>
    /// A height of 0 means one page as tall as its content.
    /// </summary>
    public class Page
    {
        private float _width;
        private float _height;
        private Margin _margin;

        /// <summary>
        /// Values are stored as given, with no check for negative sizes or a null margin, so a zero
        /// height passes through unchanged.
        /// </summary>
        public Page(float width, float height, Margin margin)
        {
            this._width = width;
            this._height = height;
            this._margin = margin;
        }

        public float Width
        {
            get
            {
                return this._width;
            }
        }

        public float Height
        {
            get
            {
                return this._height;
            }
        }

        public Margin Margin
        {
            get
            {
                return this._margin;
            }
        }
    }
}
