/*
 * Draws a check command as a small square followed by its info text, and fills the square when
 * Checked is set. Maker toggles Checked on a click, and for the tag blank it also switches blank
 * hiding.
 */
namespace MarkerCore.Dom
{
    using MarkerCore.GUI;

    /// <summary>
    /// [check:tag:info]: a square, filled when checked, then Info.
    /// </summary>
    public class BoxCheck : BoxElement
    {
        private string _tag;
        private string _info;
        private bool _checked;

        public BoxCheck(CmdElement cmd)
        {
            // Tag is the text before the first colon and Info is the rest, further colons
            // included; [check:blank] gives an empty Info.
            string[] parts = cmd.SplitParam(2);
            base.CmdKey = cmd.CmdKey;
            this._tag = parts[0];
            this._info = parts[1];
        }

        public override void MeasureMe(IGdiHandler handler, MakerContext context)
        {
            base.MeasureText(handler, context, this._info);
            // Widens the text by one box height to make room for the square; for example, text 40
            // wide and 20 high gives a box 60 wide.
            base.Width += base.Height;
        }

        public override void PaintMe(IGdiHandler handler, MakerContext context, float offx, float offy)
        {
            string color = base.HotColor(context._color);
            // The square is 60% of the height, centred vertically and 2 pixels in from the left;
            // with a height of 20 it is 12 square and starts 4 pixels below the top.
            float side = base.Height * 0.6f;
            RectFace square = new RectFace(offx + base.Left + 2f, offy + base.Top + (base.Height - side) / 2f, side, side);
            handler.DrawRectangle(new PenFace(color), square);
            if (this._checked)
            {
                // The fill uses the same colour as the outline, so a checked square reads as
                // solid.
                handler.FillRectangle(new BrushFace(color), square);
            }
            base.DrawText(handler, context, this._info, color, offx + base.Left + base.Height, offy + base.Top);
        }

        public string Tag
        {
            get
            {
                return this._tag;
            }
        }

        public string Info
        {
            get
            {
                return this._info;
            }
        }

        public bool Checked
        {
            get
            {
                return this._checked;
            }
            set
            {
                this._checked = value;
            }
        }
    }
}
