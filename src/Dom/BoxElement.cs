namespace MarkerCore.Dom
{
    using MarkerCore.GUI;

    /// <summary>
    /// A laid-out box. Left is its place on the page and Top its place in its line; DrawMe is
    /// handed the offsets of the line and keeps them, so HotRectangleF follows what was drawn.
    /// </summary>
    public class BoxElement : BaseElement
    {
        private string _cmdKey = "";
        private string _insMethod = "";
        private bool _marked;

        /// <summary>
        /// Sets Width and Height. The base keeps the size set in the constructor.
        /// </summary>
        public virtual void MeasureMe(IGdiHandler handler, MakerContext context)
        {
        }

        public virtual void DrawMe(IGdiHandler handler, MakerContext context, float offx, float offy)
        {
            this._offx = offx;
            this._offy = offy;
            if (base.Selected)
            {
                this.FillMe(handler, "LightSkyBlue", offx, offy);
            }
            if (this._marked)
            {
                this.FillMe(handler, "LightGreen", offx, offy);
            }
            this.PaintMe(handler, context, offx, offy);
        }

        public virtual void PaintMe(IGdiHandler handler, MakerContext context, float offx, float offy)
        {
        }

        protected void FillMe(IGdiHandler handler, string color, float offx, float offy)
        {
            handler.FillRectangle(new BrushFace(color), new RectFace(offx + base.Left, offy + base.Top, base.Width, base.Height));
        }

        /// <summary>
        /// Sizes the box to the text in the context's font.
        /// </summary>
        protected void MeasureText(IGdiHandler handler, MakerContext context, string text)
        {
            SizeFace size = handler.MeasureString(text, context._font);
            base.Width = (float) size.Width;
            base.Height = (float) size.Height;
        }

        protected void DrawText(IGdiHandler handler, MakerContext context, string text, string color, float x, float y)
        {
            handler.DrawString(text, context._font.FontName, context._font.FontSize, context._font.StyleInfo, color, (int) x, (int) y);
        }

        /// <summary>
        /// Hot elements paint red while the mouse is over or down on them.
        /// </summary>
        protected string HotColor(string color)
        {
            return (base.HotState == HotStates.Enalbed) ? color : "Red";
        }

        public string CmdKey
        {
            get
            {
                return this._cmdKey;
            }
            set
            {
                this._cmdKey = value;
            }
        }

        public string InsMethod
        {
            get
            {
                return this._insMethod;
            }
            set
            {
                this._insMethod = value;
            }
        }

        public bool Marked
        {
            get
            {
                return this._marked;
            }
            set
            {
                this._marked = value;
            }
        }
    }
}
