/*
 * Shows one of two texts in dark green, red while hot. Maker flips ShowSecond on a click and lays
 * out again, because the two texts can differ in width.
 */
namespace MarkerCore.Dom
{
    using MarkerCore.GUI;

    /// <summary>
    /// [switch:first:second]: shows first, or second while ShowSecond is set.
    /// </summary>
    public class BoxSwitch : BoxElement
    {
        private string _first;
        private string _second;
        private bool _showSecond;

        public BoxSwitch(CmdElement cmd)
        {
            // The second text keeps any further colons, and a missing second text becomes empty.
            string[] parts = cmd.SplitParam(2);
            base.CmdKey = cmd.CmdKey;
            this._first = parts[0];
            this._second = parts[1];
        }

        public override void MeasureMe(IGdiHandler handler, MakerContext context)
        {
            base.MeasureText(handler, context, this.Text);
        }

        public override void PaintMe(IGdiHandler handler, MakerContext context, float offx, float offy)
        {
            base.DrawText(handler, context, this.Text, base.HotColor("DarkGreen"), offx + base.Left, offy + base.Top);
        }

        /// <summary>
        /// MeasureMe and PaintMe both read Text, so the measured width matches the drawn text only
        /// if the box is measured again after ShowSecond changes.
        /// </summary>
        public string Text
        {
            get
            {
                return this._showSecond ? this._second : this._first;
            }
        }

        public bool ShowSecond
        {
            get
            {
                return this._showSecond;
            }
            set
            {
                this._showSecond = value;
            }
        }
    }
}
