/*
 * Measures and paints a single text character. A lightened keyword gets a yellow fill, and a
 * character inside a blank gets an underline. A newline is measured with the font's height but
 * zero width, so it takes no room at the end of its line. PaintMe runs after the base has drawn
 * any selection or marker fill.
 */
namespace MarkerCore.Dom
{
    using MarkerCore.GUI;

    /// <summary>
    /// One character in the context's font and colour. A paragraph end is zero wide. Inside a
    /// blank the character is underlined, and while the context hides blanks it is not drawn.
    /// </summary>
    public class BoxChar : BoxElement
    {
        private char _char;
        private bool _inBlank;
        /// <summary>
        /// Set by Maker.LightenKey; the yellow fill only shows when the box is neither selected nor
        /// marked, so those fills take precedence.
        /// </summary>
        private bool _lightened;

        public BoxChar(char c, bool inBlank)
        {
            this._char = c;
            this._inBlank = inBlank;
            base.CmdKey = "char";
            base.InsMethod = "char";
        }

        public override void MeasureMe(IGdiHandler handler, MakerContext context)
        {
            // A newline is measured as a space so it still gets the font's line height; its width
            // is then forced to 0.
            base.MeasureText(handler, context, (this._char == '\n') ? " " : this._char.ToString());
            if (this._char == '\n')
            {
                base.Width = 0f;
            }
        }

        public override void PaintMe(IGdiHandler handler, MakerContext context, float offx, float offy)
        {
            if (this._lightened && !base.Selected && !base.Marked)
            {
                base.FillMe(handler, "Yellow", offx, offy);
            }
            // While the context hides blanks, the character is not drawn but its underline still
            // is, so the blank keeps its visible length.
            if (!(this._inBlank && context.HideBlank()))
            {
                base.DrawText(handler, context, this._char.ToString(), context._color, offx + base.Left, offy + base.Top);
            }
            if (this._inBlank)
            {
                // The underline runs along the box's bottom edge from Left to Right, in the
                // context colour and not the hot colour.
                handler.DrawLine(new PenFace(context._color), new PointFace(offx + base.Left, offy + base.Bottom), new PointFace(offx + base.Right, offy + base.Bottom));
            }
        }

        public char Char
        {
            get
            {
                return this._char;
            }
        }

        public bool Lightened
        {
            get
            {
                return this._lightened;
            }
            set
            {
                this._lightened = value;
            }
        }
    }
}
