/*
 * Implements the drawing surface on a System.Drawing Graphics that the handler owns and disposes.
 * Every draw or measure call builds its Font, brush or pen from names and style letters, uses it
 * once and disposes it. One StringFormat is shared by DrawString and MeasureString, so measured
 * widths agree with drawn text.
 */
namespace MarkerCore.GUI
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;

    /// <summary>
    /// IGdiHandler over a Graphics. Style letters give the FontStyle and colour strings go through
    /// Color.FromName. Text is measured and drawn with the same typographic format, so measured
    /// widths match what is drawn.
    /// </summary>
    public class GdiHandler : IGdiHandler
    {
        private Graphics _graphics;
        private StringFormat _format;

        public GdiHandler(Graphics graphics)
        {
            this._graphics = graphics;
            // Cloned so that adding a flag below leaves the shared GenericTypographic instance
            // untouched.
            this._format = (StringFormat) StringFormat.GenericTypographic.Clone();
            // Without this flag, trailing spaces measure as zero width, so "a " would measure no
            // wider than "a".
            this._format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
        }

        /// <summary>
        /// Reads the letters through a throwaway FontFace. For "IB" the face reports Bold and
        /// Italic, giving Bold | Italic; letters it does not flag add nothing, which leaves
        /// Regular.
        /// </summary>
        private static FontStyle ToFontStyle(string styleInfo)
        {
            FontFace face = new FontFace("", 0f, styleInfo);
            FontStyle style = FontStyle.Regular;
            if (face.Bold)
            {
                style |= FontStyle.Bold;
            }
            if (face.Italic)
            {
                style |= FontStyle.Italic;
            }
            if (face.Underline)
            {
                style |= FontStyle.Underline;
            }
            if (face.Strikeout)
            {
                style |= FontStyle.Strikeout;
            }
            return style;
        }

        public void DrawString(string s, string fontName, float fontSize, string styleInfo, string colorInfo, int x, int y)
        {
            using (Font font = new Font(fontName, fontSize, ToFontStyle(styleInfo)))
            using (SolidBrush brush = new SolidBrush(Color.FromName(colorInfo)))
            {
                this._graphics.DrawString(s, font, brush, x, y, this._format);
            }
        }

        public SizeFace MeasureString(string s, FontFace face)
        {
            using (Font font = new Font(face.FontName, face.FontSize, ToFontStyle(face.StyleInfo)))
            {
                SizeF size = this._graphics.MeasureString(s, font, new PointF(0f, 0f), this._format);
                // Width comes from the typographic measurement of s. Height is the font's line
                // height on this Graphics, not the ink height of the text, so an empty string
                // still gets a full line.
                return new SizeFace(size.Width, font.GetHeight(this._graphics));
            }
        }

        public void FillRectangle(BrushFace brush, RectFace rect)
        {
            using (SolidBrush solid = new SolidBrush(Color.FromName(brush.BrushInfo)))
            {
                this._graphics.FillRectangle(solid, rect.ToRectangleF());
            }
        }

        public void DrawRectangle(PenFace pen, RectFace rect)
        {
            using (Pen line = new Pen(Color.FromName(pen.PenInfo), pen.Width))
            {
                RectangleF r = rect.ToRectangleF();
                this._graphics.DrawRectangle(line, r.X, r.Y, r.Width, r.Height);
            }
        }

        public void DrawLine(PenFace pen, PointFace start, PointFace end)
        {
            using (Pen line = new Pen(Color.FromName(pen.PenInfo), pen.Width))
            {
                // PointFace coordinates are cast to float to use the float overload.
                this._graphics.DrawLine(line, (float) start.X, (float) start.Y, (float) end.X, (float) end.Y);
            }
        }

        public void Dispose()
        {
            // Disposes the Graphics given to the constructor, so the caller must not use it
            // afterwards.
            this._graphics.Dispose();
        }

        public SmoothingMode SmoothingMode
        {
            get
            {
                return this._graphics.SmoothingMode;
            }
            set
            {
                this._graphics.SmoothingMode = value;
            }
        }

        public TextRenderingHint TextRenderingHint
        {
            get
            {
                return this._graphics.TextRenderingHint;
            }
            set
            {
                this._graphics.TextRenderingHint = value;
            }
        }
    }
}
