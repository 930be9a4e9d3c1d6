/*
 * Tests run against the shipped Config folder beside the test binaries and its saved Bok.dat file,
 * so they change shared files and static ConfigManager settings; parallel runs are disabled for
 * the assembly. Dialog tests arm a timer before the click that opens a modal form, because
 * ShowDialog blocks until the timer's callback closes it.
 */
namespace MarkerCore.Tests
{
    using MarkerCore.Config;
    using MarkerCore.GUI;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using Xunit;

    public class ConfigTests
    {
        /// <summary>
        /// A path under the Config folder beside the tests, the one ConfigManager reads.
        /// </summary>
        private static string InConfig(string name)
        {
            return Path.Combine(Path.Combine(Application.StartupPath, "Config"), name);
        }

        /// <summary>
        /// Runs act on the first modal form that opens on the UI thread.
        /// </summary>
        private static void WhenDialogOpens(Action<Form> act)
        {
            // A Windows Forms timer ticks on the UI thread, so it still fires while ShowDialog
            // runs its own message loop.
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += (sender, e) =>
            {
                // The first open form that reports Modal is taken. The timer stops before act, so
                // act runs once even if it is slow.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog != null)
                {
                    timer.Stop();
                    act(dialog);
                }
            };
            timer.Start();
        }

        [Fact]
        public void ShippedConfigIsReadAndSavedBack()
        {
            Assert.Equal("标准.BMP", ConfigManager.CFG_BACK);
            Assert.True(ConfigManager.IsCurrentBack("标准.BMP"));
            // Back names compare case-sensitively: the upper-case extension matches and the
            // lower-case one does not.
            Assert.False(ConfigManager.IsCurrentBack("标准.bmp"));
            Assert.True(ConfigManager.IsCurrentStyle("标准"));
            Assert.True(ConfigManager.IsCurrentFont("标准.def"));
            Assert.NotNull(ConfigManager.GetImage(new ImageFace(@"Styles\标准\blank.bmp")));
            Assert.True(File.Exists(ConfigManager.GetImagePath(@"Backs\标准.BMP")));
            ConfigStyle style = null;
            ConfigManager.ReadInConfigStyle(ref style);
            Assert.NotNull(style);
            ConfigManager.SaveConfig();
            // Saving writes three key=value lines in UTF-8, in the order back, style, font.
            Assert.Equal(new string[] { "back=标准.BMP", "style=标准", "font=标准.def" }, File.ReadAllLines(InConfig("Bok.dat"), Encoding.UTF8));
        }

        [Fact]
        public void FontDefinitionKeysIgnoreCaseRepeatAndDefault()
        {
            Ui.Run(() =>
            {
                IBookViewer viewer = Ui.Show("abc", 300);
                float height = viewer.Assistant._maker.PageHeightReal;
                string file = Path.GetTempFileName();
                // Keys match regardless of case, and a repeated key keeps its last value
                // (linespace 6, not 1). A line without '=' is ignored, and keys never set read as
                // 0.
                File.WriteAllText(file, "SIZE=20\nColor=Red\nlinespace=1\nlinespace=6\nnot a key\n", Encoding.UTF8);
                ConfigStyle style = new ConfigStyle();
                style.ReadIn(file);
                viewer.Assistant._maker.SetStyle(style, viewer.Assistant.GetGdiHandler());
                Assert.Equal(6f, viewer.Assistant.GetCurLineSpace());
                Assert.Equal(0f, viewer.Assistant.GetCurParIndent());
                Assert.Equal(0f, viewer.Assistant.GetCurParSpace());
                // The larger font and line space make the same text taller by more than 5.
                Assert.True(viewer.Assistant._maker.PageHeightReal > height + 5f);
                Assert.InRange(Ui.Find(Ui.Paint(viewer), 0, 60, Ui.Red)[0], 10, 13);
            });
        }

        [Fact]
        public void TheBackIsTheConfiguredImageOrTheUserColour()
        {
            Ui.Run(() =>
            {
                IBookViewer viewer = Ui.Show("", 100);
                Bitmap bitmap = new Bitmap(100, 20);
                ((Control) viewer).DrawToBitmap(bitmap, new Rectangle(0, 0, 100, 20));
                // Before a user colour is set, the pixel at (5, 5) matches the configured back
                // image.
                Assert.Equal(((Bitmap) ConfigManager.GetImage(@"Backs\" + ConfigManager.CFG_BACK)).GetPixel(5, 5), bitmap.GetPixel(5, 5));
                viewer.Assistant.SetUserBackColor(Color.Green);
                ((Control) viewer).DrawToBitmap(bitmap, new Rectangle(0, 0, 100, 20));
                Assert.Equal(Color.Green.ToArgb(), bitmap.GetPixel(5, 5).ToArgb());
            });
        }

        [Fact]
        public void TheConfigButtonsDialogSavesChoicesOnOkAndNothingOnCancel()
        {
            string bigger = InConfig(Path.Combine("Fonts", "大.def"));
            // A temporary font definition in the Fonts folder gives the dialog a second choice to
            // select.
            File.WriteAllText(bigger, "size=20\nlinespace=9\n", Encoding.UTF8);
            try
            {
                Ui.Run(() =>
                {
                    IBookViewer viewer = Ui.Show("[button:Config:Settings]", 300);
                    WhenDialogOpens(dialog => ((Button) dialog.CancelButton).PerformClick());
                    // Pressing and releasing at the same point clicks the button. The dialog is
                    // cancelled, so the font setting stays.
                    viewer.Assistant.OnMouseDown(null, new PointFace(40.0, 24.0), true, false);
                    viewer.Assistant.OnMouseUp(null, new PointFace(40.0, 24.0));
                    Assert.Equal("标准.def", ConfigManager.CFG_FONT);
                    object current = null;
                    WhenDialogOpens(dialog =>
                    {
                        // The fonts list is taken to be the last ListBox on the dialog.
                        ListBox fonts = dialog.Controls.OfType<ListBox>().Last();
                        current = fonts.SelectedItem;
                        fonts.SelectedItem = "大.def";
                        ((Button) dialog.AcceptButton).PerformClick();
                    });
                    viewer.Assistant.OnMouseDown(null, new PointFace(40.0, 24.0), true, false);
                    viewer.Assistant.OnMouseUp(null, new PointFace(40.0, 24.0));
                    // The dialog opened with the current font preselected.
                    Assert.Equal("标准.def", current);
                    Assert.Equal("大.def", ConfigManager.CFG_FONT);
                    Assert.Contains("font=大.def", File.ReadAllText(InConfig("Bok.dat"), Encoding.UTF8));
                    // Accepting applies the new definition at once, so the line space read back is
                    // the 9 from the file.
                    Assert.Equal(9f, viewer.Assistant.GetCurLineSpace());
                });
            }
            finally
            {
                // Restores and saves the shipped font even when an assertion fails, so later tests
                // see the original Bok.dat.
                ConfigManager.CFG_FONT = "标准.def";
                ConfigManager.SaveConfig();
                File.Delete(bigger);
            }
        }

        [Fact]
        public void ACornerDoubleClickOpensTheDefinitionDialogAndCancelKeepsTheStyle()
        {
            Ui.Run(() =>
            {
                IBookViewer viewer = Ui.Show("raw text", 300);
                bool opened = false;
                WhenDialogOpens(dialog =>
                {
                    opened = true;
                    dialog.DialogResult = DialogResult.Cancel;
                });
                // A double-click at (11, 5) opens no dialog, while one at (10, 10) does.
                viewer.Assistant.OnMouseDoubleClick(null, new PointFace(11.0, 5.0));
                Ui.Pump(400);
                Assert.False(opened);
                // The start time is set a second early to allow for coarse file timestamps.
                DateTime start = DateTime.Now.AddSeconds(-1.0);
                viewer.Assistant.OnMouseDoubleClick(null, new PointFace(10.0, 10.0));
                Assert.True(opened);
                // Cancelling keeps the line space at 4.
                Assert.Equal(4f, viewer.Assistant.GetCurLineSpace());
                // The raw text was written to a file in the temp folder during the double-click.
                Assert.Contains(new DirectoryInfo(Path.GetTempPath()).GetFiles().Where(f => f.LastWriteTime >= start), f => File.ReadAllText(f.FullName) == "raw text");
            });
        }

        [Fact]
        public void StyleLettersBecomeGdiFontsAndColourNamesColours()
        {
            FontFace face = new FontFace("Arial", 11f, "RI");
            face.Bold = true;
            // Setting Bold drops the R and yields "IB". Clearing both flags leaves an empty
            // string, which does not read as Regular.
            Assert.Equal("IB", face.StyleInfo);
            face.Italic = false;
            face.Bold = false;
            Assert.Equal("", face.StyleInfo);
            Assert.False(face.Regular);
            face.StyleInfo = "B";
            face.Regular = true;
            // Regular can be set alongside Bold without clearing it.
            Assert.True(face.Bold && face.Regular);
            // Bold text darkens more pixels than regular text, and red text is found by its colour
            // test.
            Assert.True(Draw("R", "Black") < Draw("B", "Black"));
            Assert.True(Draw("R", "Red") > 0);
        }

        /// <summary>
        /// How many pixels of "WWW" in that style are dark, or red when the colour is red.
        /// </summary>
        private static int Draw(string styleInfo, string color)
        {
            Bitmap bitmap = new Bitmap(120, 40);
            using (IGdiHandler handler = new GdiHandler(Graphics.FromImage(bitmap)))
            {
                handler.DrawString("WWW", "Arial", 14f, styleInfo, color, 2, 2);
            }
            int count = 0;
            for (int x = 0; x < 120; x++)
            {
                for (int y = 0; y < 40; y++)
                {
                    Color c = bitmap.GetPixel(x, y);
                    // A pixel counts when it is mostly opaque and, for red, strongly red with
                    // little green; for other colours it counts when its red part is low.
                    count += ((c.A > 128) && ((color == "Red") ? ((c.R > 200) && (c.G < 60)) : (c.R < 60))) ? 1 : 0;
                }
            }
            return count;
        }
    }
}
