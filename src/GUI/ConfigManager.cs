/*
 * Resolves the folders and file under the application's Config directory and keeps the user's
 * current back, style and font choices in static fields. The static constructor reads these
 * choices from Bok.dat on first use of the class. The path helpers combine the roots with those
 * choices, the IsCurrent methods compare names against them, and SaveConfig writes them back in
 * the same key=value form.
 */
namespace MarkerCore.GUI
{
    using MarkerCore.Config;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    public class ConfigManager
    {
        public static string CFG_BACK;
        public static string CFG_FONT;
        public static string CFG_STYLE;
        private static string FILE_CONFIG;
        private static string ROOT_CONFIG;
        private static string ROOT_IMAGES;
        public static string ROOT_BACKS;
        public static string ROOT_FONTS;
        public static string ROOT_STYLES;

        /// <summary>
        /// If Bok.dat cannot be opened, this constructor throws, and the type cannot be used for
        /// the rest of the application domain.
        /// </summary>
        static ConfigManager()
        {
            ROOT_CONFIG = Application.StartupPath + @"\Config\";
            ROOT_BACKS = ROOT_CONFIG + @"Backs\";
            ROOT_STYLES = ROOT_CONFIG + @"Styles\";
            ROOT_FONTS = ROOT_CONFIG + @"Fonts\";
            ROOT_IMAGES = ROOT_CONFIG + @"Images\";
            FILE_CONFIG = ROOT_CONFIG + @"Bok.dat";
            CFG_BACK = "";
            CFG_STYLE = "";
            CFG_FONT = "";
            StreamReader reader = new StreamReader(FILE_CONFIG, Encoding.UTF8);
            string line;
            // Keys match case-insensitively, but the value after the prefix keeps its case and
            // spaces: "Back=Blue.bmp" sets CFG_BACK to "Blue.bmp". A later line for the same key
            // overrides an earlier one, and all other lines are ignored.
            while ((line = reader.ReadLine()) != null)
            {
                if (line.ToLower().StartsWith("back="))
                {
                    CFG_BACK = line.Substring(5);
                }
                else if (line.ToLower().StartsWith("style="))
                {
                    CFG_STYLE = line.Substring(6);
                }
                else if (line.ToLower().StartsWith("font="))
                {
                    CFG_FONT = line.Substring(5);
                }
            }
            // An absent or empty entry falls back to a fixed default name.
            if (CFG_BACK.Length < 1)
            {
                CFG_BACK = "标准.BMP";
            }
            if (CFG_STYLE.Length < 1)
            {
                CFG_STYLE = "标准";
            }
            if (CFG_FONT.Length < 1)
            {
                CFG_FONT = "标准.def";
            }
            reader.Close();
        }

        public static Image GetImage(ImageFace img)
        {
            return GetImage(img.Uri);
        }

        public static Image GetImage(string file)
        {
            // Unlike GetImagePath, this converts backslashes to the platform separator before
            // loading. Image.FromFile throws if the file is missing.
            return Image.FromFile((ROOT_CONFIG + file).Replace('\\', Path.DirectorySeparatorChar));
        }

        public static string GetImagePath(ImageFace img)
        {
            return GetImagePath(img.Uri);
        }

        public static string GetImagePath(string file)
        {
            return (ROOT_CONFIG + file);
        }

        public static bool IsCurrentBack(string filename)
        {
            return filename.Equals(CFG_BACK);
        }

        public static bool IsCurrentFont(string filename)
        {
            return filename.Equals(CFG_FONT);
        }

        public static bool IsCurrentStyle(string pathname)
        {
            return pathname.Equals(CFG_STYLE);
        }

        public static string GetStylePathFile(string imagefilename)
        {
            return (ROOT_STYLES + CFG_STYLE + @"\" + imagefilename);
        }

        /// <summary>
        /// Creates the caller's style object when it is null, then fills it from the currently
        /// selected font file.
        /// </summary>
        public static void ReadInConfigStyle(ref ConfigStyle configstyle)
        {
            if (configstyle == null)
            {
                configstyle = new ConfigStyle();
            }
            configstyle.ReadIn(ROOT_FONTS + CFG_FONT);
        }

        public static void SaveConfig()
        {
            // Overwrites the whole file with exactly three lines, which the static constructor
            // reads back.
            StreamWriter writer = new StreamWriter(FILE_CONFIG, false, Encoding.UTF8);
            writer.WriteLine("back=" + CFG_BACK);
            writer.WriteLine("style=" + CFG_STYLE);
            writer.WriteLine("font=" + CFG_FONT);
            writer.Close();
        }

        public static string PATH_STYLE
        {
            get
            {
                return (ROOT_STYLES + CFG_STYLE);
            }
        }

        public static string PATHFILE_BACK
        {
            get
            {
                return (ROOT_BACKS + CFG_BACK);
            }
        }

        public static string PATHFILE_FONT
        {
            get
            {
                return (ROOT_FONTS + CFG_FONT);
            }
        }
    }
}
