/*
 * Hosts the painted content as a UserControl and forwards each paint and mouse event to its
 * assistant after the base handler runs, turning mouse data into a PointFace and left/right flags.
 * The background is the configured back image unless the assistant holds a user colour. Selected
 * and TriggerHot are raised only through the two Method calls, which skip raising when no handler
 * is attached.
 */
namespace MarkerCore.MakeBook
{
    using MarkerCore.Event;
    using MarkerCore.GUI;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The control the content is painted on. Paint and mouse events go to the assistant.
    /// </summary>
    public class BookViewer : UserControl, IBookViewer
    {
        private IAssistant _assistant;

        public event EventHandler<SelectedEventArgs> Selected;

        public event EventHandler<TriggerHotEventArgs> TriggerHot;

        public BookViewer()
        {
            // The new assistant is not kept here. The paint, background and mouse handlers read
            // _assistant, so the Assistant property must be set before they run.
            new BookAssistant(this, null);
            this.SetBack();
        }

        public void ClearControls()
        {
            this.Controls.Clear();
        }

        public void SetCursorHand()
        {
            this.Cursor = Cursors.Hand;
        }

        public void SetCursorDefault()
        {
            this.Cursor = Cursors.Default;
        }

        public void SelectedMethod(string text)
        {
            if (this.Selected != null)
            {
                this.Selected(this, new SelectedEventArgs(text));
            }
        }

        public void TriggerHotMethod(string active, string args, string key)
        {
            if (this.TriggerHot != null)
            {
                this.TriggerHot(this, new TriggerHotEventArgs(active, args, key));
            }
        }

        public void InvalidateAll()
        {
            this.Invalidate(true);
        }

        public void SetBack()
        {
            // The path is Backs\ plus the configured back file name, for example Backs\标准.BMP when
            // CFG_BACK is 标准.BMP.
            this.BackgroundImage = ConfigManager.GetImage(@"Backs\" + ConfigManager.CFG_BACK);
        }

        /// <summary>
        /// While the assistant holds a user back colour, that colour is painted instead of the
        /// back image.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (this._assistant._userBackColor != null)
            {
                // Clear fills the clip with the colour, so the back image is not drawn at all.
                e.Graphics.Clear((Color) this._assistant._userBackColor);
            }
            else
            {
                base.OnPaintBackground(e);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Base OnPaint runs first, so Paint subscribers draw under the assistant's content.
            this._assistant.OnPaint(e.Graphics);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Middle and other buttons pass false for both flags.
            this._assistant.OnMouseDown(this, new PointFace(e.X, e.Y), e.Button == MouseButtons.Left, e.Button == MouseButtons.Right);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            this._assistant.OnMouseMove(this, new PointFace(e.X, e.Y));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            this._assistant.OnMouseUp(this, new PointFace(e.X, e.Y));
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            this._assistant.OnMouseDoubleClick(this, new PointFace(e.X, e.Y));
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

        public float IWidth
        {
            get
            {
                return this.Width;
            }
            set
            {
                // Float sizes are truncated to whole pixels, so 299.7 becomes 299; the getter
                // returns that int widened back to float.
                this.Width = (int) value;
            }
        }

        public float IHeight
        {
            get
            {
                return this.Height;
            }
            set
            {
                this.Height = (int) value;
            }
        }

        public float ITop
        {
            get
            {
                return this.Top;
            }
            set
            {
                this.Top = (int) value;
            }
        }
    }
}
