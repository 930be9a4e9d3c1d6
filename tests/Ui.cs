namespace MarkerCore.Tests
{
    using MarkerCore.GUI;
    using System;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Runs test bodies on one thread with a message loop, as a WinForms host does, so InnerTimer
    /// ticks and controls paint there. Helpers show a viewer on a form and read its painting.
    /// </summary>
    internal static class Ui
    {
        private static Control _host;

        static Ui()
        {
            // The thread touches no static of this class, which is still being initialized.
            ManualResetEvent ready = new ManualResetEvent(false);
            Control host = null;
            Thread thread = new Thread(() =>
            {
                host = new Control();
                host.CreateControl();
                ready.Set();
                Application.Run();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            _host = host;
        }

        public static void Run(Action body)
        {
            Exception error = null;
            _host.Invoke(new MethodInvoker(() =>
            {
                try
                {
                    body();
                }
                catch (Exception e)
                {
                    error = e;
                }
            }));
            if (error != null)
            {
                throw new Exception("failed on the UI thread", error);
            }
        }

        public static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// A viewer from the factory on a shown form, given the content and painted once.
        /// </summary>
        public static IBookViewer Show(string text, int width)
        {
            Form form = new Form();
            form.ClientSize = new Size(width, 400);
            IBookViewer viewer = MarkerFactory.GetBookViewer();
            ((Control) viewer).Width = width;
            form.Controls.Add((Control) viewer);
            form.Show();
            viewer.Assistant.SetContent(text, "1", "1");
            Pump(200);
            return viewer;
        }

        /// <summary>
        /// Paints the viewer's content as its Paint event does, on a white bitmap.
        /// </summary>
        public static Bitmap Paint(IBookViewer viewer)
        {
            Bitmap bitmap = new Bitmap((int) viewer.IWidth, 400);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                viewer.Assistant.OnPaint(graphics);
            }
            return bitmap;
        }

        /// <summary>
        /// Leftmost and rightmost x of pixels matching the test between rows top and bottom, or
        /// (-1, -1) when none does.
        /// </summary>
        public static int[] Find(Bitmap bitmap, int top, int bottom, Func<Color, bool> match)
        {
            int[] found = new int[] { -1, -1 };
            for (int x = 0; x < bitmap.Width; x++)
            {
                for (int y = Math.Max(top, 0); y < Math.Min(bottom, bitmap.Height); y++)
                {
                    if (match(bitmap.GetPixel(x, y)))
                    {
                        found[0] = (found[0] < 0) ? x : found[0];
                        found[1] = x;
                    }
                }
            }
            return found;
        }

        public static bool Ink(Color color)
        {
            return color.GetBrightness() < 0.8f;
        }

        public static bool Red(Color c)
        {
            return (c.R > 200) && (c.G < 90) && (c.B < 90);
        }
    }
}
