/*
 * Drives a shown book viewer's assistant with synthetic presses, moves and releases, and with its
 * find, lighten and marker calls. It then checks the raised events, the assistant's state and the
 * colours that Ui.Paint produces. Every body runs inside Ui.Run, and Ui.Show has already laid the
 * content out and pumped messages, so hit boxes and painting exist before a test acts. Colour
 * gives the leftmost and rightmost x of one colour, and -1 in the first slot means the colour is
 * absent. The timer tests either feed TimerItem explicit time values or pump the message loop so
 * that InnerTimer's ticks run.
 */
namespace MarkerCore.Tests
{
    using MarkerCore.Dom;
    using MarkerCore.GUI;
    using MarkerCore.TimerHandle;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Xunit;

    /// <summary>
    /// A single line of content starts at x 34 (margin 10, indent 24) and y 15, so (40, 24) is on
    /// its first element.
    /// </summary>
    public class InteractionTests
    {
        /// <summary>
        /// Presses at the start point, moves once to the end point and releases there, passing the
        /// same flags as Click. Whether this counts as a drag depends on the distance covered,
        /// which the threshold test probes.
        /// </summary>
        private static void Drag(IAssistant assistant, double x0, double y0, double x1, double y1)
        {
            assistant.OnMouseDown(null, new PointFace(x0, y0), true, false);
            assistant.OnMouseMove(null, new PointFace(x1, y1));
            assistant.OnMouseUp(null, new PointFace(x1, y1));
        }

        /// <summary>
        /// Repaints into a fresh bitmap on each call, so the result shows the viewer's state at
        /// that moment. Only rows 0 to 59, the first line of content, are searched.
        /// </summary>
        private static int[] Colour(IBookViewer viewer, Color color)
        {
            return Ui.Find(Ui.Paint(viewer), 0, 60, c => c.ToArgb() == color.ToArgb());
        }

        [Fact]
        public void DraggingSelectsTextAndANewPressClearsIt()
        {
            Ui.Run(() =>
            {
                IBookViewer viewer = Ui.Show("abcdefgh", 300);
                List<string> selections = new List<string>();
                viewer.Selected += (sender, e) => selections.Add(e.Selection);
                // Starting at x 36, just inside the first letter, and ending at x 290 near the
                // right edge covers all eight letters, so exactly one Selected event carries the
                // whole text.
                Drag(viewer.Assistant, 36.0, 24.0, 290.0, 24.0);
                Assert.Equal(new string[] { "abcdefgh" }, selections);
                Assert.Equal("abcdefgh", viewer.Assistant.SelectedText);
                Assert.True(Colour(viewer, Color.LightSkyBlue)[0] >= 0);
                // A fresh press at (200, 40) with no move after it must empty the selection and
                // take away the LightSkyBlue highlight.
                viewer.Assistant.OnMouseDown(null, new PointFace(200.0, 40.0), true, false);
                Assert.Equal("", viewer.Assistant.SelectedText);
                Assert.Equal(-1, Colour(viewer, Color.LightSkyBlue)[0]);
            });
        }

        [Fact]
        public void DragThresholdIsMoreThanFiveUnitsOnEitherAxis()
        {
            Ui.Run(() =>
            {
                IBookViewer viewer = Ui.Show("abcdefgh", 300);
                // Moving from (36, 20) to (41, 25) covers 5 on each axis, which is not above the
                // threshold, so nothing is selected.
                Drag(viewer.Assistant, 36.0, 20.0, 41.0, 25.0);
                Assert.Equal("", viewer.Assistant.SelectedText);
                // Moving from (36, 20) to (39, 26) covers only 3 on x but 6 on y, so one axis
                // above 5 is enough to start a drag; the short span selects just "a".
                Drag(viewer.Assistant, 36.0, 20.0, 39.0, 26.0);
                Assert.Equal("a", viewer.Assistant.SelectedText);
            });
        }

        [Fact]
        public void FindSelectCountsOccurrencesWithoutOverlap()
        {
            Ui.Run(() =>
            {
                IBookViewer viewer = Ui.Show("aaaa", 300);
                // In "aaaa" the non-overlapping matches of "aa" start at offsets 0 and 2. Counting
                // overlaps would place occurrence 2 at offset 1 instead.
                viewer.Assistant.FindSelect("aa", 1);
                int[] first = Colour(viewer, Color.LightSkyBlue);
                viewer.Assistant.FindSelect("aa", 2);
                Assert.Equal("aa", viewer.Assistant.SelectedText);
                // The second highlight must begin within a pixel of where the first one ended,
                // which puts it at offset 2 rather than 1.
                Assert.InRange(Colour(viewer, Color.LightSkyBlue)[0], first[1] - 1, first[1] + 1);
                // There is no third non-overlapping match, so both the selection and the highlight
                // are cleared.
                viewer.Assistant.FindSelect("aa", 3);
                Assert.Equal("", viewer.Assistant.SelectedText);
                Assert.Equal(-1, Colour(viewer, Color.LightSkyBlue)[0]);
            });
        }

        [Fact]
        public void LightenKeyLightensEveryOccurrence()
        {
            Ui.Run(() =>
            {
                IBookViewer viewer = Ui.Show("abxxxxxxxxab", 300);
                viewer.Assistant.LightenKey("ab");
                Assert.Equal("ab", viewer.Assistant.LightenedKeyWord);
                Bitmap bitmap = Ui.Paint(viewer);
                // "ab" sits at both ends with eight x's between. The Yellow span must therefore
                // start at x 34 to 36 and reach past x 100, while the pixel at its middle on row
                // 24, among the x's, is not Yellow.
                int[] both = Ui.Find(bitmap, 0, 60, c => c.ToArgb() == Color.Yellow.ToArgb());
                Assert.InRange(both[0], 34, 36);
                Assert.True(both[1] > 100);
                Assert.NotEqual(Color.Yellow.ToArgb(), bitmap.GetPixel((both[0] + both[1]) / 2, 24).ToArgb());
                // An empty key removes the Yellow lightening everywhere.
                viewer.Assistant.LightenKey("");
                Assert.Equal(-1, Colour(viewer, Color.Yellow)[0]);
            });
        }

        /// <summary>
        /// A press and a release at one point with no move between, so no drag can start.
        /// </summary>
        private static void Click(IAssistant assistant, double x, double y)
        {
            assistant.OnMouseDown(null, new PointFace(x, y), true, false);
            assistant.OnMouseUp(null, new PointFace(x, y));
        }

        [Fact]
        public void ClickingANoteTriggersHotWithItsKeyInfoAndTheKeyword()
        {
            Ui.Run(() =>
            {
                IBookViewer viewer = Ui.Show("[note:A:k:the info]", 300);
                List<string> hot = new List<string>();
                // Each hot event is recorded as Active, Args and the lightened keyword joined with
                // "|", so one string checks all three.
                viewer.TriggerHot += (sender, e) => hot.Add(e.Active + "|" + e.Args + "|" + e.LightenedKeyWord);
                viewer.Assistant.LightenKey("word");
                Click(viewer.Assistant, 40.0, 24.0);
                // The note's "A" and "k" arrive together as "[A]k" in Active, its text arrives in
                // Args, and the keyword lightened before the click is passed along.
                Assert.Equal(new string[] { "[A]k|the info|word" }, hot);
            });
        }

        [Fact]
        public void TheFirstCheckIsAppliedOnceAndABlankCheckHidesBlankText()
        {
            Ui.Run(() =>
            {
                // The check comes first and names blank with hide, so hiding starts on. The two
                // blank spans come back in order, and red pixels appear while they are hidden.
                IBookViewer viewer = Ui.Show("[check:blank:hide] [blank]xy[/blank] [blank]z[/blank]", 300);
                Assert.Equal(new string[] { "xy", "z" }, viewer.Assistant.GetBlanks());
                Assert.True(viewer.Assistant._maker.MarkerContext.HideBlank());
                Assert.True(Ui.Find(Ui.Paint(viewer), 0, 60, Ui.Red)[0] >= 0);
                // Clicking the check on the first element turns it off and with it blank hiding.
                // The move to (250, 50) leaves the element, so hover colouring cannot account for
                // any red that remains.
                Click(viewer.Assistant, 40.0, 24.0);
                viewer.Assistant.OnMouseMove(null, new PointFace(250.0, 50.0));
                Assert.False(viewer.Assistant._maker.MarkerContext.HideBlank());
                Assert.False(viewer.Assistant._maker.GetFirstCheck().Checked);
                Assert.Equal(-1, Ui.Find(Ui.Paint(viewer), 0, 60, Ui.Red)[0]);
            });
        }

        [Fact]
        public void ClickingASwitchShowsTheOtherTextAndReflowsAfterReleaseResource()
        {
            Ui.Run(() =>
            {
                IBookViewer viewer = Ui.Show("[switch:a:bbbbbbbbbb]c", 300);
                // The switch first shows "a" before "c"; the rightmost ink x is kept as the
                // baseline.
                int right = Ui.Find(Ui.Paint(viewer), 0, 60, Ui.Ink)[1];
                // ReleaseResource runs before the click. The longer alternative "bbbbbbbbbb" must
                // then push the right edge of the ink more than 40 units out, showing that the
                // line was laid out again.
                viewer.Assistant.ReleaseResource();
                Click(viewer.Assistant, 38.0, 24.0);
                Assert.True(Ui.Find(Ui.Paint(viewer), 0, 60, Ui.Ink)[1] > right + 40);
            });
        }

        [Fact]
        public void APressedButtonIsRedUntilReleased()
        {
            Ui.Run(() =>
            {
                IBookViewer viewer = Ui.Show("[button:go:Go on]", 300);
                viewer.Assistant.OnMouseDown(null, new PointFace(40.0, 24.0), true, false);
                // Red pixels appear while the button is held down, and they are gone after the
                // release at the same point.
                Assert.True(Ui.Find(Ui.Paint(viewer), 0, 60, Ui.Red)[0] >= 0);
                viewer.Assistant.OnMouseUp(null, new PointFace(40.0, 24.0));
                Assert.Equal(-1, Ui.Find(Ui.Paint(viewer), 0, 60, Ui.Red)[0]);
            });
        }

        [Theory]
        [InlineData("[note:A:k:info]")]
        [InlineData("[pause]")]
        public void HoveringShowsTheHandAndTheHoverColourUntilLeft(string markup)
        {
            Ui.Run(() =>
            {
                IBookViewer viewer = Ui.Show(markup, 300);
                // Moving over (40, 24) must set the hand cursor and the red hover colour. Moving
                // to (250, 24), past the short content, restores the default cursor and clears the
                // red.
                viewer.Assistant.OnMouseMove(null, new PointFace(40.0, 24.0));
                Assert.Equal(Cursors.Hand, ((Control) viewer).Cursor);
                Assert.True(Ui.Find(Ui.Paint(viewer), 0, 60, Ui.Red)[0] >= 0);
                viewer.Assistant.OnMouseMove(null, new PointFace(250.0, 24.0));
                Assert.Equal(Cursors.Default, ((Control) viewer).Cursor);
                Assert.Equal(-1, Ui.Find(Ui.Paint(viewer), 0, 60, Ui.Red)[0]);
            });
        }

        [Fact]
        public void HitBoxesFollowWhereTheElementWasDrawn()
        {
            Ui.Run(() =>
            {
                IBookViewer viewer = Ui.Show("[note:A:k:info]", 300);
                BaseElement element;
                // The probes bracket the note's box by half a unit on each edge: x 35.5 misses and
                // 36.5 hits on the left, and y 14.5 hits and 13.5 misses at the top.
                Assert.False(viewer.Assistant._maker.GetHot(35.5, 24.0, out element));
                Assert.True(viewer.Assistant._maker.GetHot(36.5, 24.0, out element));
                Assert.True(viewer.Assistant._maker.GetHot(40.0, 14.5, out element));
                Assert.False(viewer.Assistant._maker.GetHot(40.0, 13.5, out element));
            });
        }

        [Fact]
        public void AttachedFilesComeInOrder()
        {
            Ui.Run(() =>
            {
                IBookViewer viewer = Ui.Show("[attach:b.pdf]text[attach:a.doc]", 300);
                // The file names come back in the order of their attach marks, not sorted, so
                // b.pdf comes before a.doc.
                Assert.Equal(new object[] { "b.pdf", "a.doc" }, viewer.Assistant.GetAttachFiles().ToArray());
            });
        }

        [Fact]
        public void TheMarkerRunsPausesAtAPauseMarkResumesOnClickAndStops()
        {
            Ui.Run(() =>
            {
                IBookViewer viewer = Ui.Show("[pause]cd", 300);
                Maker old = viewer.Assistant._maker;
                // Because the pause mark precedes "cd", the running marker must stop on it within
                // 700 ms, and its LightGreen mark must end between x 34 and 60.
                viewer.Assistant.MarkerStatus = MarkerStatus.Running;
                Ui.Pump(700);
                Assert.Equal(MarkerStatus.Paused, viewer.Assistant.MarkerStatus);
                int[] marked = Colour(viewer, Color.LightGreen);
                Assert.InRange(marked[1], 34, 60);
                // Clicking the pause mark resumes the marker, and after 900 ms the green mark must
                // reach more than 5 units past where it stopped.
                Click(viewer.Assistant, 40.0, 24.0);
                Assert.Equal(MarkerStatus.Running, viewer.Assistant.MarkerStatus);
                Ui.Pump(900);
                Assert.True(Colour(viewer, Color.LightGreen)[1] > marked[1] + 5);
                viewer.Assistant.MarkerStatus = MarkerStatus.Stopped;
                Assert.Equal(-1, Colour(viewer, Color.LightGreen)[0]);
                // The maker held in old, taken before SetContent, is restarted and painted
                // straight onto its own bitmap. After 700 ms that bitmap must show no LightGreen
                // marking.
                viewer.Assistant.SetContent("ef", "1", "1");
                old.MarkerStatus = MarkerStatus.Running;
                Ui.Pump(700);
                Bitmap bitmap = new Bitmap(300, 60);
                old.PaintPages(new GdiHandler(Graphics.FromImage(bitmap)));
                Assert.Equal(-1, Ui.Find(bitmap, 0, 60, c => c.ToArgb() == Color.LightGreen.ToArgb())[0]);
            });
        }

        [Fact]
        public void TimerCountsWithoutPausedTimeAndAfresh()
        {
            List<long> counts = new List<long>();
            // The expected counts take one interval of 1000 as 10,000,000 time units. The first
            // tick at 15,000,000 gives count 1. The span paused from 15,000,000 to 40,000,000 is
            // skipped, so at 45,000,000 the running time is 20,000,000, giving count 2. The tick
            // at 46,000,000 adds no new count. After DoStop, the new start at 50,000,000 counts
            // afresh, reaching 1 at 61,000,000.
            TimerItem item = new TimerItem(this, 1000, (assistant, times) => counts.Add(times), null);
            item.DoStart(0L);
            item.DoInnerTimer(15000000L);
            item.DoPause(15000000L);
            // This tick falls while the item is paused and must add no count.
            item.DoInnerTimer(40000000L);
            item.DoStart(40000000L);
            item.DoInnerTimer(45000000L);
            item.DoInnerTimer(46000000L);
            item.DoStop();
            item.DoStart(50000000L);
            item.DoInnerTimer(61000000L);
            Assert.Equal(new long[] { 1L, 2L, 1L }, counts);
        }

        [Fact]
        public void TheCircleClientTicksUntilPaused()
        {
            Ui.Run(() =>
            {
                StringWriter output = new StringWriter();
                TextWriter console = Console.Out;
                // Console output is captured while the Circle ticks every 100 for 450 ms. The text
                // read right after PauseTimer must already show the second tick.
                Console.SetOut(output);
                Circle circle = new Circle();
                circle.RegistTimer(100);
                circle.StartTimer();
                Ui.Pump(450);
                circle.PauseTimer();
                string ticked = output.ToString();
                Ui.Pump(300);
                circle.UnRegistTimer();
                // Console.Out is restored before any assertion, so a failing check leaves the
                // console as it was.
                Console.SetOut(console);
                Assert.Contains("times = 2 ", ticked);
                // The output must not grow during the 300 ms pumped after the pause, so a paused
                // timer makes no further callbacks.
                Assert.Equal(ticked, output.ToString());
                // A callback may unregister its own timer while the tick runs through the items.
                object sender = new object();
                List<long> counts = new List<long>();
                InnerTimer.Regist(sender, 100, (assistant, times) =>
                {
                    counts.Add(times);
                    InnerTimer.UnRegist(sender);
                }, null);
                InnerTimer.Start(sender);
                Ui.Pump(450);
                // The callback unregisters its sender on the first tick, so 450 ms of pumping must
                // record exactly one count.
                Assert.Single(counts);
            });
        }
    }
}
