/*
 * Reads a font definition file of key=value lines into a font, a colour name and three spacing
 * values, then copies them onto a layout context. ReadIn fills the fields. Each key overwrites the
 * default or an earlier line, so ApplyTo must run after ReadIn to carry the read values over.
 * ApplyTo builds a fresh FontFace from name, size and style, so the context holds its own font
 * object rather than this one.
 */
namespace MarkerCore.Config
{
    using MarkerCore.Dom;
    using MarkerCore.GUI;
    using System.Globalization;
    using System.IO;
    using System.Text;

    /// <summary>
    /// A font definition (.def): key=value lines read like Bok.dat, key case ignored and other
    /// lines ignored. Keys: font, size, style (FontFace letters), color (a colour name),
    /// linespace, parindent and parspace (pixels).
    /// </summary>
    public class ConfigStyle
    {
        /// <summary>
        /// Defaults kept when a key is absent: a new FontFace, the colour Black, and zero for line
        /// space, paragraph indent and paragraph space.
        /// </summary>
        private FontFace _font = new FontFace();
        private string _color = "Black";
        private float _linespace;
        private float _parindent;
        private float _parspace;

        public void ReadIn(string file)
        {
            StreamReader reader = new StreamReader(file, Encoding.UTF8);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                // Only the first '=' splits a line, so a value may itself hold '='; for example
                // "font=A=B" gives key font and value "A=B".
                int index = line.IndexOf('=');
                if (index < 0)
                {
                    continue;
                }
                string value = line.Substring(index + 1).Trim();
                // The key is trimmed and lower-cased, so "Size = 12" and "SIZE=12" both reach the
                // size case. Unknown keys match no case and change nothing, and a repeated key
                // keeps its last value.
                switch (line.Substring(0, index).Trim().ToLower())
                {
                    case "font":
                        this._font.FontName = value;
                        break;

                    case "size":
                        this._font.FontSize = ToFloat(value);
                        break;

                    case "style":
                        this._font.StyleInfo = value;
                        break;

                    case "color":
                        this._color = value;
                        break;

                    case "linespace":
                        this._linespace = ToFloat(value);
                        break;

                    case "parindent":
                        this._parindent = ToFloat(value);
                        break;

                    case "parspace":
                        this._parspace = ToFloat(value);
                        break;
                }
            }
            reader.Close();
        }

        /// <summary>
        /// Copies every read value onto the context's fields, replacing what the context held
        /// before.
        /// </summary>
        internal void ApplyTo(MakerContext context)
        {
            context._font = new FontFace(this._font.FontName, this._font.FontSize, this._font.StyleInfo);
            context._color = this._color;
            context._linespace = this._linespace;
            context._parindent = this._parindent;
            context._parspace = this._parspace;
        }

        /// <summary>
        /// Parses with the invariant culture, so "1.5" reads as one and a half on any machine
        /// locale; text that is not a number makes float.Parse throw out of ReadIn.
        /// </summary>
        private static float ToFloat(string value)
        {
            return float.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
