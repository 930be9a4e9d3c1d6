namespace MarkerCore.Dom
{
    using MarkerCore.GUI;

    /// <summary>
    /// [pause]: a pause mark of two bars. The marker pauses on reaching it, and a click resumes or
    /// pauses the marker.
    /// </summary>
    public class BoxPause : BoxElement
    {
        public BoxPause(CmdElement cmd)
        {
            base.CmdKey = cmd.CmdKey;
        }

        public override void MeasureMe(IGdiHandler handler, MakerContext context)
        {
            base.MeasureText(handler, context, "|");
            base.Width = base.Height * 0.8f;
        }

        public override void PaintMe(IGdiHandler handler, MakerContext context, float offx, float offy)
        {
            BrushFace brush = new BrushFace(base.HotColor("Gray"));
            float bar = base.Width * 0.2f;
            handler.FillRectangle(brush, new RectFace(offx + base.Left + bar, offy + base.Top + bar, bar, base.Height - 2f * bar));
            handler.FillRectangle(brush, new RectFace(offx + base.Left + 3f * bar, offy + base.Top + bar, bar, base.Height - 2f * bar));
        }
    }
}
