/*
 * Draws a button command as its caption inside a one-pixel frame, turning red while hot; the tag
 * is not drawn and is only exposed through Tag.
 */
namespace MarkerCore.Dom
{
    using MarkerCore.GUI;

    /// <summary>
    /// [button:tag:caption]: a framed caption.
    /// </summary>
    public class BoxButton : BoxElement
    {
        private string _tag;
        private string _caption;

        public BoxButton(CmdElement cmd)
        {
            // SplitParam(2) leaves any further colons in the caption, so [button:go:a:b] gives tag
            // "go" and caption "a:b"; a missing caption becomes empty.
            string[] parts = cmd.SplitParam(2);
            base.CmdKey = cmd.CmdKey;
            this._tag = parts[0];
            this._caption = parts[1];
        }

        public override void MeasureMe(IGdiHandler handler, MakerContext context)
        {
            base.MeasureText(handler, context, this._caption);
            // Pads the text by 4 pixels on each side and 2 above and below, matching the 4, 2
            // inset used when PaintMe draws the caption.
            base.Width += 8f;
            base.Height += 4f;
        }

        public override void PaintMe(IGdiHandler handler, MakerContext context, float offx, float offy)
        {
            string color = base.HotColor(context._color);
            // The frame is one pixel narrower and shorter than the box, so its right and bottom
            // edges fall inside the box area.
            handler.DrawRectangle(new PenFace(color), new RectFace(offx + base.Left, offy + base.Top, base.Width - 1f, base.Height - 1f));
            base.DrawText(handler, context, this._caption, color, offx + base.Left + 4f, offy + base.Top + 2f);
        }

        public string Tag
        {
            get
            {
                return this._tag;
            }
        }
    }
}
