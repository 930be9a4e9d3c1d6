/*
 * Serializable value holders for drawing settings: a font with a letter-coded style string; color,
 * brush and pen described by strings; and rectangle, point, size and image references in double
 * precision. Only RectFace and SizeFace convert to System.Drawing types. Each ToString prefixes
 * the type name to its fields.
 */
namespace MarkerCore.GUI
{
    using System;

    [Serializable]
    public class FontFace
    {
        private string _fontName;
        private float _fontSize;
        private string _styleInfo;

        public FontFace()
        {
            this.FontName = "Arial";
            this.FontSize = 11f;
            // Style letters are R for regular and B, I, S and U for the other flags. The getters
            // test for a letter, so a null StyleInfo makes them throw.
            this.StyleInfo = "R";
        }

        public FontFace(string fontName, float fontSize, string styleInfo)
        {
            this.FontName = fontName;
            this.FontSize = fontSize;
            this.StyleInfo = styleInfo;
        }

        public override string ToString()
        {
            // With the default constructor this gives "FontFace:Arial:11:R".
            return ("FontFace:" + this._fontName + ":" + this._fontSize.ToString() + ":" + this._styleInfo);
        }

        public bool Bold
        {
            get
            {
                return (this._styleInfo.IndexOf("B") >= 0);
            }
            // Each flag setter first removes R and its own letter, then appends its letter when
            // the value is true. Starting from "R", Bold=true gives "B", then Italic=true gives
            // "BI", then Bold=false gives "I". Clearing the last flag leaves an empty string,
            // which reports no flags and is also not Regular.
            set
            {
                this._styleInfo = this._styleInfo.Replace("R", "");
                this._styleInfo = this._styleInfo.Replace("B", "");
                if (value)
                {
                    this._styleInfo = this._styleInfo + "B";
                }
            }
        }

        public string FontName
        {
            get
            {
                return this._fontName;
            }
            set
            {
                this._fontName = value;
            }
        }

        public float FontSize
        {
            get
            {
                return this._fontSize;
            }
            set
            {
                this._fontSize = value;
            }
        }

        public bool Italic
        {
            get
            {
                return (this._styleInfo.IndexOf("I") >= 0);
            }
            set
            {
                this._styleInfo = this._styleInfo.Replace("R", "");
                this._styleInfo = this._styleInfo.Replace("I", "");
                if (value)
                {
                    this._styleInfo = this._styleInfo + "I";
                }
            }
        }

        /// <summary>
        /// This only tests for R, so R can coexist with other letters set through StyleInfo or the
        /// Regular setter.
        /// </summary>
        public bool Regular
        {
            get
            {
                return (this._styleInfo.IndexOf("R") >= 0);
            }
            // Setting Regular to true only appends R and leaves B, I, S and U in place, so "BI"
            // becomes "BIR".
            set
            {
                this._styleInfo = this._styleInfo.Replace("R", "");
                if (value)
                {
                    this._styleInfo = this._styleInfo + "R";
                }
            }
        }

        public string StyleInfo
        {
            get
            {
                return this._styleInfo;
            }
            set
            {
                this._styleInfo = value;
            }
        }

        public bool Strikeout
        {
            get
            {
                return (this._styleInfo.IndexOf("S") >= 0);
            }
            set
            {
                this._styleInfo = this._styleInfo.Replace("R", "");
                this._styleInfo = this._styleInfo.Replace("S", "");
                if (value)
                {
                    this._styleInfo = this._styleInfo + "S";
                }
            }
        }

        public bool Underline
        {
            get
            {
                return (this._styleInfo.IndexOf("U") >= 0);
            }
            set
            {
                this._styleInfo = this._styleInfo.Replace("R", "");
                this._styleInfo = this._styleInfo.Replace("U", "");
                if (value)
                {
                    this._styleInfo = this._styleInfo + "U";
                }
            }
        }
    }

    /// <summary>
    /// ColorFace, BrushFace and PenFace keep their description as a string that nothing here parses
    /// or validates.
    /// </summary>
    [Serializable]
    public class ColorFace
    {
        private string _colorInfo;

        public ColorFace(string colorInfo)
        {
            this._colorInfo = colorInfo;
        }

        public override string ToString()
        {
            return ("ColorFace:" + this._colorInfo);
        }

        public string ColorInfo
        {
            set
            {
                this._colorInfo = value;
            }
            get
            {
                return this._colorInfo;
            }
        }
    }

    [Serializable]
    public class BrushFace
    {
        private string _brushInfo;

        public BrushFace(string brushInfo)
        {
            this._brushInfo = brushInfo;
        }

        public override string ToString()
        {
            return ("BrushFace:" + this._brushInfo);
        }

        public string BrushInfo
        {
            set
            {
                this._brushInfo = value;
            }
            get
            {
                return this._brushInfo;
            }
        }
    }

    [Serializable]
    public class PenFace
    {
        private string _penInfo;
        /// <summary>
        /// The one-argument constructor sets a width of 1.
        /// </summary>
        private int _width;

        public PenFace(string penInfo)
        {
            this._penInfo = penInfo;
            this._width = 1;
        }

        public PenFace(string penInfo, int width)
        {
            this._penInfo = penInfo;
            this._width = width;
        }

        public override string ToString()
        {
            return ("PenFace:" + this._penInfo + ":" + this._width.ToString());
        }

        public int Width
        {
            get
            {
                return this._width;
            }
            set
            {
                this._width = value;
            }
        }

        public string PenInfo
        {
            get
            {
                return this._penInfo;
            }
            set
            {
                this._penInfo = value;
            }
        }
    }

    /// <summary>
    /// The fields are public and mutable. X and Y are the top-left corner, and Right and Bottom add
    /// Width and Height to it.
    /// </summary>
    [Serializable]
    public class RectFace
    {
        public double Height;
        public double Width;
        public double X;
        public double Y;

        public RectFace(double X, double Y, double Width, double Height)
        {
            this.X = X;
            this.Y = Y;
            this.Width = Width;
            this.Height = Height;
        }

        /// <summary>
        /// Values narrow from double to float, so any precision beyond float is lost.
        /// </summary>
        public System.Drawing.RectangleF ToRectangleF()
        {
            return new System.Drawing.RectangleF((float) this.X, (float) this.Y, (float) this.Width, (float) this.Height);
        }

        /// <summary>
        /// Moves the rectangle without changing its size.
        /// </summary>
        internal void Offset(double dx, double dy)
        {
            this.X += dx;
            this.Y += dy;
        }

        /// <summary>
        /// Top and Bottom are typed double but pass through float, so they carry only float
        /// precision, like Left and Right.
        /// </summary>
        public double Top
        {
            get
            {
                return (float) this.Y;
            }
        }

        public float Left
        {
            get
            {
                return (float) this.X;
            }
        }

        /// <summary>
        /// With X 10 and Width 20.5, Right is 30.5.
        /// </summary>
        public float Right
        {
            get
            {
                return (float) (this.X + this.Width);
            }
        }

        public double Bottom
        {
            get
            {
                return (float) (this.Y + this.Height);
            }
        }
    }

    [Serializable]
    public class PointFace
    {
        public double X;
        public double Y;

        public PointFace(double X, double Y)
        {
            this.X = X;
            this.Y = Y;
        }

        /// <summary>
        /// Returns an independent copy; IAssistant stores mouse positions this way so that later
        /// moves do not change them.
        /// </summary>
        public PointFace Clone()
        {
            return new PointFace(this.X, this.Y);
        }
    }

    [Serializable]
    public class SizeFace
    {
        public double Height;
        public double Width;

        public SizeFace(double Width, double Height)
        {
            this.Width = Width;
            this.Height = Height;
        }

        public System.Drawing.SizeF ToSizeF()
        {
            return new System.Drawing.SizeF((float) this.Width, (float) this.Height);
        }
    }

    [Serializable]
    public class ImageFace
    {
        /// <summary>
        /// This path is relative to the Config directory, since ConfigManager.GetImage prepends
        /// that root.
        /// </summary>
        public string Uri;

        public ImageFace(string uri)
        {
            this.Uri = uri;
        }
    }
}
