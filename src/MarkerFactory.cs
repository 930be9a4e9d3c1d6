namespace MarkerCore
{
    using MarkerCore.GUI;
    using System.Reflection;
    using System.Windows.Forms;

    public class MarkerFactory
    {
        public static IBookViewer GetBookViewer()
        {
            // LoadFrom resolves this relative path against the current directory, and
            // CreateInstance returns null when the type name is not found.
            return (IBookViewer) Assembly.LoadFrom("MarkerCore.DLL").CreateInstance("MarkerCore.MakeBook.BookViewer");
        }

        public static IBookViewerWrapper GetBookViewerWrapper()
        {
            return (IBookViewerWrapper) Assembly.LoadFrom("MarkerCore.DLL").CreateInstance("MarkerCore.MakeBook.BookViewerWrapperClassName");
        }

        public static IGdiHandler GetGdiHandler()
        {
            return null;
        }

        internal static IGdiHandler GetGdiHandler(UserControl parent)
        {
            return null;
        }
    }
}
