/*
 * Creates viewer objects by loading MarkerCore.DLL by path, resolved against the current
 * directory, and instantiating named types; CreateInstance returns null when a type is absent. A
 * GdiHandler wraps either a 1-by-1 bitmap, giving a surface tied to no window, or a control's own
 * Graphics.
 */
namespace MarkerCore
{
    using MarkerCore.GUI;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;

    public class MarkerFactory
    {
        public static IBookViewer GetBookViewer()
        {
            return (IBookViewer) Assembly.LoadFrom("MarkerCore.DLL").CreateInstance("MarkerCore.MakeBook.BookViewer");
        }

        public static IBookViewerWrapper GetBookViewerWrapper()
        {
            return (IBookViewerWrapper) Assembly.LoadFrom("MarkerCore.DLL").CreateInstance("MarkerCore.MakeBook.BookViewerWrapper");
        }

        public static IGdiHandler GetGdiHandler()
        {
            return new GdiHandler(Graphics.FromImage(new Bitmap(1, 1)));
        }

        internal static IGdiHandler GetGdiHandler(UserControl parent)
        {
            return new GdiHandler(parent.CreateGraphics());
        }
    }
}
