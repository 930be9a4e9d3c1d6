namespace MarkerCore.Dom
{
    using MarkerCore.GUI;

    /// <summary>
    /// The formatting state of one content: spacing, font and colour from a ConfigStyle, the
    /// hide-blank flag and the blank numbering.
    /// </summary>
    public class MakerContext
    {
        public float _linespace;
        public float _parindent;
        public float _parspace;
        public FontFace _font;
        public string _color;
        public bool _hideBlank;
        private string _contentID;
        private string _columnID;
        private int _blankNumber;

        public MakerContext(string contentID, string columnID)
        {
            this._contentID = contentID;
            this._columnID = columnID;
            this._font = new FontFace();
            this._color = "Black";
        }

        /// <summary>
        /// Blanks are numbered 1, 2, 3 ... in the order they are created.
        /// </summary>
        public int GetNextBlankNumber()
        {
            this._blankNumber++;
            return this._blankNumber;
        }

        public bool HideBlank()
        {
            return this._hideBlank;
        }
    }
}
