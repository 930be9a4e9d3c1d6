/*
 * Checks the factory-made viewer, wrapper and GDI handler, and then the viewer's layout: paragraph
 * indent and spacing, wrapping, page height, element drawing, reflow on resize, paging, and the
 * host calls that place child controls and viewers. Each test runs inside Ui.Run, shows content
 * with Ui.Show or on its own form, and reads ink extents from a painted bitmap with Ui.Find.
 * LineHeight measures "a" in Arial at size 12 through a handler from the factory. The layout
 * checks build their row bands and expected heights from that measurement.
 */
namespace MarkerCore.Tests
{
    using MarkerCore.Dom;
    using MarkerCore.GUI;
    using MarkerCore.MakeBook;
    using System.Drawing;
    using System.Windows.Forms;
    using Xunit;

    public class ViewerTests
    {
        private static float LineHeight()
        {
            using (IGdiHandler handler = MarkerFactory.GetGdiHandler())
            {
                return (float) handler.MeasureString("a", new FontFace("Arial", 12f, "R")).Height;
            }
        }

        [Fact]
        public void FactoryGivesWorkingViewerWrapperAndHandler()
        {
            Ui.Run(() =>
            {
                IBookViewer viewer = MarkerFactory.GetBookViewer();
                // Each assistant points back to its own host, and the wrapper's viewer is a child
                // control of the wrapper.
                Assert.Same(viewer, viewer.Assistant.ThisBV);
                Assert.NotNull(((Control) viewer).BackgroundImage);
                IBookViewerWrapper wrapper = MarkerFactory.GetBookViewerWrapper();
                Assert.Same(wrapper, wrapper.Assistant.ThisBVW);
                Assert.Same(wrapper, ((Control) wrapper.Assistant.ThisBV).Parent);
                Assert.NotNull(((Control) wrapper).BackgroundImage);
                Assert.True(LineHeight() > 5f);
            });
        }

        [Fact]
        public void ParagraphsAreIndentedSpacedAndWrappedByTheFontDefinition()
        {
            Ui.Run(() =>
            {
                // Sixty x's in a 200-wide viewer wrap onto at least two lines. The first line
                // starts at x 34 to 38, after the margin of 10 plus the indent of 24, and the
                // second at the bare margin, x 10 to 14. The first line's ink ends between x 150
                // and 166.
                IBookViewer viewer = Ui.Show(new string('x', 60), 200);
                IAssistant assistant = viewer.Assistant;
                Assert.Equal(4f, assistant.GetCurLineSpace());
                Assert.Equal(24f, assistant.GetCurParIndent());
                Assert.Equal(8f, assistant.GetCurParSpace());
                float h = LineHeight();
                Bitmap bitmap = Ui.Paint(viewer);
                int[] first = Ui.Find(bitmap, 15, (int) (15f + h), Ui.Ink);
                // The second line's band starts 4 below the end of the first, 19 + h against 15 +
                // h, because of the line space of 4.
                int[] second = Ui.Find(bitmap, (int) (19f + h), (int) (19f + (2f * h)), Ui.Ink);
                Assert.InRange(first[0], 34, 38);
                Assert.InRange(second[0], 10, 14);
                Assert.InRange(first[1], 150, 166);
                viewer = Ui.Show("a\nb", 200);
                assistant = viewer.Assistant;
                // For "a\nb" the page height is 30, plus two line heights, plus the line space of
                // 4, plus the paragraph space of 8.
                Assert.Equal(30f + (2f * h) + 4f + 8f, assistant._maker.PageHeightReal, 2);
                // The viewer's height truncates the page height and adds one; for example, 70.4
                // gives 71.
                Assert.Equal((int) assistant._maker.PageHeightReal + 1, (int) viewer.IHeight);
                Assert.Equal(1, assistant._maker.PageCount);
            });
        }

        [Theory]
        [InlineData("[check:t:i]")]
        [InlineData("[note:A:key:info]")]
        [InlineData("[switch:one:two]")]
        [InlineData("[button:b:go]")]
        [InlineData("[pause]")]
        [InlineData("[blank]  [/blank]")]
        public void EachElementIsDrawnAndUnknownCommandsAreNot(string markup)
        {
            Ui.Run(() =>
            {
                // Every listed element, even a blank that holds only spaces, leaves ink at or
                // right of x 34. An unknown command leaves no ink in the top 60 rows.
                Assert.True(Ui.Find(Ui.Paint(Ui.Show(markup, 200)), 0, 60, Ui.Ink)[0] >= 34);
                Assert.Equal(-1, Ui.Find(Ui.Paint(Ui.Show("[unknown:x]", 200)), 0, 60, Ui.Ink)[0]);
            });
        }

        [Fact]
        public void ResetSizeReflowsAndPagesPaintAlone()
        {
            Ui.Run(() =>
            {
                IAssistant assistant = Ui.Show(new string('x', 60), 200).Assistant;
                float height = assistant._maker.PageHeightReal;
                // Narrowing the width to 100 wraps the sixty x's onto more lines, so the page
                // grows taller.
                assistant.ResetSize(100, 0f);
                Assert.True(assistant._maker.PageHeightReal > height);
                // A page only 60 high forces the content across more than two pages, each exactly
                // 60 high.
                assistant.ResetSize(new Page(100f, 60f, new Margin(10f, 15f, 10f, 15f)));
                Assert.Equal(60f, assistant._maker.PageHeightReal);
                Assert.True(assistant._maker.PageCount > 2);
                Bitmap all = new Bitmap(100, 400);
                Bitmap one = new Bitmap(100, 400);
                assistant._maker.PaintPages(new GdiHandler(Graphics.FromImage(all)));
                assistant._maker.PaintPage(new GdiHandler(Graphics.FromImage(one)), 1);
                // The bitmaps are never cleared, so any pixel with alpha above 0 was drawn.
                // PaintPages stacks the pages, so rows 120 to 179 hold drawing. PaintPage draws
                // page 1 alone at the top and leaves rows 60 and below empty.
                Assert.True(Ui.Find(all, 120, 180, c => c.A > 0)[0] >= 0);
                Assert.True(Ui.Find(one, 0, 60, c => c.A > 0)[0] >= 0);
                Assert.Equal(-1, Ui.Find(one, 60, 400, c => c.A > 0)[0]);
            });
        }

        [Fact]
        public void ResizingTheWrapperReflows()
        {
            Ui.Run(() =>
            {
                Form form = new Form();
                form.ClientSize = new Size(400, 300);
                IBookViewerWrapper wrapper = MarkerFactory.GetBookViewerWrapper();
                ((Control) wrapper).Dock = DockStyle.Fill;
                form.Controls.Add((Control) wrapper);
                form.Show();
                wrapper.Assistant.SetContent(new string('x', 80), "1", "1");
                float height = wrapper.Assistant._maker.PageHeightReal;
                // Halving the width of the docked wrapper and pumping lets the resize reach the
                // viewer. Its width must then match the wrapper's client width, and its 80 x's
                // must take more height.
                form.ClientSize = new Size(200, 300);
                Ui.Pump(100);
                Assert.Equal(((Control) wrapper).ClientSize.Width, (int) wrapper.Assistant.ThisBV.IWidth);
                Assert.True(wrapper.Assistant._maker.PageHeightReal > height);
            });
        }

        [Fact]
        public void HostCallsPlaceChildrenAndViewers()
        {
            Ui.Run(() =>
            {
                IBookViewer viewer = Ui.Show("x", 200);
                IAssistant assistant = viewer.Assistant;
                Button player = new Button();
                // AddChild makes the button a child of the viewer at exactly the bounds passed,
                // and ClearControls then detaches it.
                assistant.AddChild(player, 5.0, 6.0, 70.0, 20.0, null);
                Assert.Same(viewer, player.Parent);
                Assert.Equal(new Rectangle(5, 6, 70, 20), player.Bounds);
                viewer.ClearControls();
                Assert.Null(player.Parent);
                IBookViewerWrapper other = assistant.CreateNewBookViewerWrapper();
                Assert.IsType<BookViewerWrapper>(other);
                // SetLocation moves the viewer itself into the new wrapper, placing it at (3, 4).
                assistant.SetLocation(3.0, 4.0, other);
                Assert.Same(other, ((Control) viewer).Parent);
                Assert.Equal(new Point(3, 4), ((Control) viewer).Location);
            });
        }
    }
}
