namespace MarkerCore.Dom
{
    using System;

    /// <summary>
    /// A markup command, [key] or [key:param]. Param is everything after the first colon.
    /// </summary>
    public class CmdElement
    {
        private string _cmdKey;
        private string _param;

        public CmdElement(string cmdKey, string param)
        {
            this._cmdKey = cmdKey;
            this._param = param;
        }

        /// <summary>
        /// Splits Param on colons into exactly count parts, the last keeping the rest. Missing
        /// parts are empty.
        /// </summary>
        internal string[] SplitParam(int count)
        {
            string[] parts = new string[count];
            string[] found = this._param.Split(new char[] { ':' }, count);
            for (int i = 0; i < count; i++)
            {
                parts[i] = (i < found.Length) ? found[i] : "";
            }
            return parts;
        }

        public string CmdKey
        {
            get
            {
                return this._cmdKey;
            }
        }

        public string Param
        {
            get
            {
                return this._param;
            }
        }
    }
}
