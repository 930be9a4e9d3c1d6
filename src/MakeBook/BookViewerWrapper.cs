namespace MarkerCore.MakeBook
{
    using MarkerCore.GUI;
    using MarkerCore.Properties;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// A scrolling frame around a BookViewer. The viewer is kept as wide as the frame, and the
    /// content reflows when the frame is resized.
    /// </summary>
    public class BookViewerWrapper : UserControl, IBookViewerWrapper
    {
        private IAssistant _assistant;
        private BookViewer _viewer;

        public BookViewerWrapper()
        {
            this.AutoScroll = true;
            this.BackgroundImage = Resources.txtbg;
            this._viewer = new BookViewer();
            new BookAssistant(this._viewer, this);
            this._assistant.SetLocation(0.0, 0.0, this);
            this._viewer.Width = this.ClientSize.Width;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if ((this._viewer != null) && (this._viewer.Width != this.ClientSize.Width))
            {
                this._viewer.Width = this.ClientSize.Width;
                this._assistant.ResetSize((int) (this._viewer.IWidth - 24f), 0f);
            }
        }

        public IAssistant Assistant
        {
            get
            {
                return this._assistant;
            }
            set
            {
                this._assistant = value;
            }
        }
    }
}
