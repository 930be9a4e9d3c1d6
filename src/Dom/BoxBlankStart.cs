/*
 * Marks the start of a blank in laid-out text. Each instance takes the next number from the
 * context when constructed and gets a 1-by-1 size. When the context's HideBlank check returns
 * true, it paints that number in parentheses in red.
 */
namespace MarkerCore.Dom
{
    using MarkerCore.GUI;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;

    public class BoxBlankStart : BoxElement
    {
        private int _blankNo;
        private string _tag = "";

        public BoxBlankStart(CmdElement cmd, MakerContext context)
        {
            this.CmdKey = cmd.CmdKey;
            this.Tag = cmd.Param;
            this.InsMethod = "char";
            // Numbers follow construction order, because each constructor call draws the next one
            // from the shared context.
            this._blankNo = context.GetNextBlankNumber();
            base.Width = 1f;
            base.Height = 1f;
        }

        public override void DrawMe(IGdiHandler handler, MakerContext context, float offx, float offy)
        {
            this.PaintMe(handler, context, offx, offy);
        }

        public override void PaintMe(IGdiHandler handler, MakerContext context, float offx, float offy)
        {
            if (context.HideBlank())
            {
                handler.SmoothingMode = SmoothingMode.HighQuality;
                handler.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                // The label sits 2 to the right of and 10 above the element's offset position,
                // truncated to whole pixels: offx 100, Left 10, offy 50 and Top 5 give (112, 45).
                handler.DrawString("(" + this._blankNo.ToString() + ")", "宋体", 9f, "R", "Red", (int) ((offx + base.Left) + 2f), (int) ((offy + base.Top) - 10f));
            }
        }

        public int BlankNo
        {
            get
            {
                return this._blankNo;
            }
            set
            {
                this._blankNo = value;
            }
        }

        public string Tag
        {
            get
            {
                return this._tag;
            }
            set
            {
                this._tag = value;
            }
        }
    }
}
