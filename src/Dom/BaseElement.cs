/*
 * Holds the geometry and interaction flags of one laid-out element: a position relative to its
 * line, a size with a margin-reduced client size, and rectangles shifted by a drawing offset for
 * hit testing and repainting. The Width, Height and Margin setters keep ClientSize current. Left
 * and Top are set freely: directly, through SetLocation, or by the two Calc helpers that shift the
 * element or align it within a line.
 */
namespace MarkerCore.Dom
{
    using MarkerCore.GUI;
    using System.Drawing;

    public class BaseElement
    {
        private bool _selected;
        private float _left;
        private float _top;
        private Margin _margin;
        private float _width;
        private float _height;
        private SizeF _clientSize;
        /// <summary>
        /// This class never assigns _offx and _offy, so they stay zero unless a derived class sets
        /// them. They shift only HotRectangleF, RectangleF and Region, not Left, Top, Right or
        /// Bottom.
        /// </summary>
        protected float _offx;
        protected float _offy;
        private HotStates _stateHot;

        public BaseElement()
        {
            this._left = 0f;
            this._top = 0f;
            this._width = 0f;
            this._height = 0f;
            this._margin = new Margin(0f, 0f, 0f, 0f);
            // The constructor writes fields directly and bypasses the setters, so the client size
            // has to be set here explicitly.
            this._clientSize = new SizeF(0f, 0f);
        }

        public void CalcLeftByOffset(float offx)
        {
            this.Left += offx;
        }

        /// <summary>
        /// Aligns the element vertically inside a line of the given height: with lineheight 20 and
        /// Height 12, Near gives Top 0, Center gives 4 and Far gives 8. When Height exceeds
        /// lineheight, Center and Far give a negative Top.
        /// </summary>
        public void CalcTopByHeight(float lineheight, StringAlignment align)
        {
            switch (align)
            {
                case StringAlignment.Near:
                    this.Top = 0f;
                    break;

                case StringAlignment.Center:
                    this.Top = (lineheight - this.Height) / 2f;
                    break;

                case StringAlignment.Far:
                    this.Top = lineheight - this.Height;
                    break;
            }
        }

        private void RefreshClientSize()
        {
            // Recomputed by every Width, Height and Margin setter; it goes negative when the
            // margins exceed the size.
            this._clientSize = new SizeF(this._width - this._margin.WidthMargin, this._height - this._margin.HeightMargin);
        }

        public virtual void SetHotStatus(HotStates state)
        {
            this._stateHot = state;
        }

        public virtual void SetLocation(PointF point)
        {
            this._left = point.X;
            this._top = point.Y;
        }

        public SizeF ClientSize
        {
            get
            {
                return this._clientSize;
            }
        }

        public float Height
        {
            get
            {
                return this._height;
            }
            set
            {
                this._height = value;
                this.RefreshClientSize();
            }
        }

        public System.Drawing.RectangleF HotRectangleF
        {
            get
            {
                // The rectangle is shifted by the drawing offset, moved 2 right and 1 up, and
                // grown by 1 on each axis. With _offx 100, Left 10, _offy 50, Top 5, Width 20 and
                // Height 12 it is (112, 54, 21, 13), and RectangleF uses the same numbers.
                return new System.Drawing.RectangleF(((this._offx + this.Left) + 2f), ((this._offy + this.Top) - 1f), (this.Width + 1f), (this.Height + 1f));
            }
        }

        public float Left
        {
            get
            {
                return this._left;
            }
            set
            {
                this._left = value;
            }
        }

        public Margin Margin
        {
            get
            {
                return this._margin;
            }
            set
            {
                this._margin = value;
                this.RefreshClientSize();
            }
        }

        public float Right
        {
            get
            {
                return (this._left + this._width);
            }
        }

        /// <summary>
        /// Each read builds a new Region from RectangleF.
        /// </summary>
        public Region Region
        {
            get
            {
                return new Region(this.RectangleF.ToRectangleF());
            }
        }

        public RectFace RectangleF
        {
            get
            {
                return new RectFace((this._offx + this.Left) + 2f, (this._offy + this.Top) - 1f, this.Width + 1f, this.Height + 1f);
            }
        }

        public bool Selected
        {
            get
            {
                return this._selected;
            }
            set
            {
                this._selected = value;
            }
        }

        public HotStates HotState
        {
            get
            {
                return this._stateHot;
            }
            set
            {
                this._stateHot = value;
            }
        }

        public float Top
        {
            get
            {
                return this._top;
            }
            set
            {
                this._top = value;
            }
        }

        public float Width
        {
            get
            {
                return this._width;
            }
            set
            {
                this._width = value;
                this.RefreshClientSize();
            }
        }

        public float Bottom
        {
            get
            {
                return (this._top + this._height);
            }
        }
    }
}
