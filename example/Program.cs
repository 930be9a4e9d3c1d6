namespace MarkerExample
{
    using MarkerCore;
    using MarkerCore.GUI;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// A short host: one form with the book viewer wrapper docked to fill, showing the text file
    /// named by the first argument, and writing each Selected and TriggerHot event to the console.
    /// Start it from its output folder: the factory loads MarkerCore.DLL from there.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Form form = new Form();
            form.Text = "MarkerCore";
            form.ClientSize = new Size(640, 480);
            IBookViewerWrapper wrapper = MarkerFactory.GetBookViewerWrapper();
            ((Control) wrapper).Dock = DockStyle.Fill;
            form.Controls.Add((Control) wrapper);
            IBookViewer viewer = wrapper.Assistant.ThisBV;
            viewer.Selected += (sender, e) => Console.WriteLine("Selected: " + e.Selection);
            viewer.TriggerHot += (sender, e) => Console.WriteLine("TriggerHot: " + e.Active + " | " + e.Args + " | " + e.LightenedKeyWord);
            string text = File.ReadAllText(args[0], Encoding.UTF8);
            form.Shown += (sender, e) => wrapper.Assistant.SetContent(text, "1", "1");
            Application.Run(form);
        }
    }
}
