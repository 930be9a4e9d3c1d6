namespace MarkerCore.GUI
{
    using System;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;

    /// <summary>
    /// The drawing surface the layout measures and paints on. Colours, brushes and pens are given
    /// by name, fonts by name, size and FontFace style letters.
    /// </summary>
    public interface IGdiHandler : IDisposable
    {
        SmoothingMode SmoothingMode { get; set; }

        TextRenderingHint TextRenderingHint { get; set; }

        void DrawString(string s, string fontName, float fontSize, string styleInfo, string colorInfo, int x, int y);

        SizeFace MeasureString(string s, FontFace font);

        void FillRectangle(BrushFace brush, RectFace rect);

        void DrawRectangle(PenFace pen, RectFace rect);

        void DrawLine(PenFace pen, PointFace start, PointFace end);
    }
}
