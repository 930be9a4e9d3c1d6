/*
 * Shows a note command as its key text in blue, red while hot, sized to the key alone. The type
 * and info are not drawn and are only exposed through their properties.
 */
namespace MarkerCore.Dom
{
    using MarkerCore.GUI;

    /// <summary>
    /// [note:type:key:info]: shows Key; a click reports the note.
    /// </summary>
    public class BoxNote : BoxElement
    {
        private string _commentType;
        private string _key;
        private string _info;

        public BoxNote(CmdElement cmd)
        {
            // SplitParam(3) lets only the info keep colons, so [note:t:k:a:b] gives type t, key k
            // and info "a:b". Missing parts become empty strings, so a note without a key measures
            // and draws as empty text.
            string[] parts = cmd.SplitParam(3);
            base.CmdKey = cmd.CmdKey;
            this._commentType = parts[0];
            this._key = parts[1];
            this._info = parts[2];
        }

        public override void MeasureMe(IGdiHandler handler, MakerContext context)
        {
            base.MeasureText(handler, context, this._key);
        }

        public override void PaintMe(IGdiHandler handler, MakerContext context, float offx, float offy)
        {
            base.DrawText(handler, context, this._key, base.HotColor("Blue"), offx + base.Left, offy + base.Top);
        }

        public string CommentType
        {
            get
            {
                return this._commentType;
            }
        }

        public string Key
        {
            get
            {
                return this._key;
            }
        }

        public string Info
        {
            get
            {
                return this._info;
            }
        }
    }
}
