/*
 * Three event argument types that carry strings to listeners: a triggered hot element with its
 * action, arguments and currently lightened keyword; a text selection; and a file name. Each is a
 * plain holder with settable properties and no checks.
 */
namespace MarkerCore.Event
{
    using System;

    public class TriggerHotEventArgs : EventArgs
    {
        /// <summary>
        /// The constructor overwrites these empty defaults, so a null passed in stays null.
        /// </summary>
        private string _active = "";
        private string _args = "";
        private string _lightenedKeyWord = "";

        /// <summary>
        /// The third parameter, key, fills LightenedKeyWord; the first two map to Active and Args.
        /// </summary>
        public TriggerHotEventArgs(string active, string args, string key)
        {
            this._args = args;
            this._active = active;
            this._lightenedKeyWord = key;
        }

        public string Active
        {
            get
            {
                return this._active;
            }
            set
            {
                this._active = value;
            }
        }

        public string Args
        {
            get
            {
                return this._args;
            }
            set
            {
                this._args = value;
            }
        }

        public string LightenedKeyWord
        {
            get
            {
                return this._lightenedKeyWord;
            }
            set
            {
                this._lightenedKeyWord = value;
            }
        }
    }

    public class SelectedEventArgs : EventArgs
    {
        private string _selection;

        public SelectedEventArgs(string selection)
        {
            this._selection = selection;
        }

        public string Selection
        {
            get
            {
                return this._selection;
            }
            set
            {
                this._selection = value;
            }
        }
    }

    public class EditEventArgs : EventArgs
    {
        private string _file = "";

        public EditEventArgs(string file)
        {
            this._file = file;
        }

        public string FileName
        {
            get
            {
                return this._file;
            }
            set
            {
                this._file = value;
            }
        }
    }
}
