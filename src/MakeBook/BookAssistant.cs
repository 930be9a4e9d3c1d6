/*
 * Binds the assistant to Windows Forms. The viewer and wrapper are cast to Control, so both must
 * be controls, and repaints, placement and child players become Invalidate, Location and
 * Controls.Add calls on them.
 */
namespace MarkerCore.MakeBook
{
    using MarkerCore.GUI;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The assistant of a BookViewer, optionally inside a BookViewerWrapper.
    /// </summary>
    public class BookAssistant : IAssistant
    {
        public BookAssistant(IBookViewer bv, IBookViewerWrapper bvw) : base(bv, bvw)
        {
        }

        public override void RefreshView()
        {
            ((Control) this._bv).Invalidate();
        }

        public override void RefreshView(Region region)
        {
            ((Control) this._bv).Invalidate(region);
        }

        /// <summary>
        /// Puts the viewer at (x, y) inside the wrapper control vw.
        /// </summary>
        public override void SetLocation(double x, double y, IBookViewerWrapper vw)
        {
            Control viewer = (Control) this._bv;
            viewer.Location = new Point((int) x, (int) y);
            // The viewer is added only when it is not already a child, so repeated calls just move
            // it.
            if (viewer.Parent != (Control) vw)
            {
                ((Control) vw).Controls.Add(viewer);
            }
        }

        public override void AddChild(object player, double x, double y, double width, double height, string MediaFileCanBeNull)
        {
            Control child = (Control) player;
            // The int casts truncate the doubles: x = 12.9 places the child at 12.
            child.SetBounds((int) x, (int) y, (int) width, (int) height);
            ((Control) this._bv).Controls.Add(child);
        }

        public override IBookViewerWrapper CreateNewBookViewerWrapper()
        {
            return new BookViewerWrapper();
        }

        public override IGdiHandler GetGdiHandler()
        {
            // The viewer is cast to UserControl here; the overload below instead wraps a Graphics
            // passed as object, such as one from a paint event.
            return MarkerFactory.GetGdiHandler((UserControl) this._bv);
        }

        public override IGdiHandler GetGdiHandler(object obj)
        {
            return new GdiHandler((Graphics) obj);
        }

        public override IBookViewerWrapper ThisBVW
        {
            get
            {
                return this._bvw;
            }
        }

        public override IBookViewer ThisBV
        {
            get
            {
                return this._bv;
            }
        }
    }
}
