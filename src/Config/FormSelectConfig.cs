/*
 * Shows a fixed-size dialog with three lists, for backgrounds, styles and fonts, each filled from
 * ConfigManager root folders with the entry ConfigManager reports as current preselected. On OK
 * the three chosen names are compared with the stored CFG values to set the change flags, written
 * into ConfigManager, saved with SaveConfig, and the dialog closes with OK. Cancel closes the
 * dialog without touching ConfigManager. ChangeBack, ChangeFont and Changed hold the result of the
 * last OK for the caller to read after the dialog returns.
 */
namespace MarkerCore.Config
{
    using MarkerCore.GUI;
    using MarkerCore.Properties;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// The user config dialog: lists the backs, styles and fonts with the current ones selected.
    /// OK stores the choices and saves them to Bok.dat; Cancel changes nothing.
    /// </summary>
    public class FormSelectConfig : Form
    {
        private ListBox _listBack;
        private ListBox _listStyle;
        private ListBox _listFont;
        private bool _changeBack;
        private bool _changeFont;
        private bool _changed;

        public FormSelectConfig()
        {
            this.Text = "用户设置";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ClientSize = new Size(480, 260);
            this.BackgroundImage = Resources.back_purple;
            // Backs come from every file in ROOT_BACKS, styles from the subfolders of ROOT_STYLES,
            // and fonts only from *.def files in ROOT_FONTS; the three lists sit side by side at x
            // 10, 165 and 320.
            this._listBack = this.AddList("背景", 10, Directory.GetFiles(ConfigManager.ROOT_BACKS), ConfigManager.IsCurrentBack);
            this._listStyle = this.AddList("风格", 165, Directory.GetDirectories(ConfigManager.ROOT_STYLES), ConfigManager.IsCurrentStyle);
            this._listFont = this.AddList("字体", 320, Directory.GetFiles(ConfigManager.ROOT_FONTS, "*.def"), ConfigManager.IsCurrentFont);
            Button ok = new Button();
            ok.Text = "确定";
            ok.SetBounds(300, 225, 80, 25);
            ok.Click += new EventHandler(this.OnOK);
            Button cancel = new Button();
            cancel.Text = "取消";
            cancel.SetBounds(390, 225, 80, 25);
            // Because the button carries DialogResult.Cancel, a click closes the dialog with no
            // handler, so none of the CFG values change.
            cancel.DialogResult = DialogResult.Cancel;
            this.Controls.Add(ok);
            this.Controls.Add(cancel);
            this.AcceptButton = ok;
            this.CancelButton = cancel;
        }

        /// <summary>
        /// Sorts the paths in place before listing them and shows only the file or folder name.
        /// When isCurrent matches several names the last match stays selected, and when none
        /// matches the list has no selection.
        /// </summary>
        private ListBox AddList(string caption, int left, string[] paths, Predicate<string> isCurrent)
        {
            Label label = new Label();
            label.Text = caption;
            label.BackColor = Color.Transparent;
            label.SetBounds(left, 10, 150, 20);
            ListBox list = new ListBox();
            list.SetBounds(left, 32, 150, 180);
            Array.Sort(paths);
            foreach (string path in paths)
            {
                string name = Path.GetFileName(path);
                list.Items.Add(name);
                if (isCurrent(name))
                {
                    list.SelectedIndex = list.Items.Count - 1;
                }
            }
            this.Controls.Add(label);
            this.Controls.Add(list);
            return list;
        }

        /// <summary>
        /// A list with no selection falls back to the stored value, so pressing OK with nothing
        /// chosen leaves that setting as it was.
        /// </summary>
        private static string Choice(ListBox list, string current)
        {
            return (list.SelectedItem == null) ? current : ((string) list.SelectedItem);
        }

        private void OnOK(object sender, EventArgs e)
        {
            string back = Choice(this._listBack, ConfigManager.CFG_BACK);
            string style = Choice(this._listStyle, ConfigManager.CFG_STYLE);
            string font = Choice(this._listFont, ConfigManager.CFG_FONT);
            // The flags are computed before the CFG fields are overwritten, because they compare
            // against the old values. The comparison is ordinal and case-sensitive. Changed also
            // covers a style change, which has no flag of its own.
            this._changeBack = !back.Equals(ConfigManager.CFG_BACK);
            this._changeFont = !font.Equals(ConfigManager.CFG_FONT);
            this._changed = (this._changeBack || this._changeFont) || !style.Equals(ConfigManager.CFG_STYLE);
            ConfigManager.CFG_BACK = back;
            ConfigManager.CFG_STYLE = style;
            ConfigManager.CFG_FONT = font;
            ConfigManager.SaveConfig();
            // Setting DialogResult closes the modally shown dialog with OK after the save.
            this.DialogResult = DialogResult.OK;
        }

        public bool ChangeBack
        {
            get
            {
                return this._changeBack;
            }
        }

        public bool ChangeFont
        {
            get
            {
                return this._changeFont;
            }
        }

        public bool Changed
        {
            get
            {
                return this._changed;
            }
        }
    }
}
