/*
 * Base for viewer assistants that connect an IBookViewer and optional wrapper to a Maker, which
 * formats, paints and hit-tests content. SetContent builds a new Maker, formats the text and sets
 * _formatted, which gates mouse-down, mouse-move and painting. Mouse input runs as a small state
 * machine: a left press picks one of three modes (pressing a hot element, pressing a pause
 * control, or dragging a selection), moves update that mode, and release acts on it and then
 * clears all three. Derived classes supply drawing surfaces, refreshing and child placement.
 */
namespace MarkerCore.GUI
{
    using MarkerCore.Config;
    using MarkerCore.Dom;
    using MarkerCore.TimerHandle;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Text;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    public abstract class IAssistant
    {
        public Maker _maker;
        protected bool _formatted;
        public IBookViewer _bv;
        public IBookViewerWrapper _bvw;
        private PointFace _current;
        private PointFace _end;
        private bool _needCheckFirst;
        /// <summary>
        /// -2 paints nothing; -1 (set by SetContent) paints every page; 0 or more paints only that
        /// page.
        /// </summary>
        private int _pageNo = -2;
        private PointFace _start;
        private bool _selectext;
        public object _userBackColor;
        /// <summary>
        /// A negative value makes SetContent use the InitContext overload without a paragraph
        /// indent.
        /// </summary>
        public float parindent = -1f;
        private bool _downhot;
        private bool _downpause;

        /// <summary>
        /// Registers itself as the assistant of the viewer and, when one is given, of the wrapper;
        /// bv must not be null.
        /// </summary>
        public IAssistant(IBookViewer bv, IBookViewerWrapper bvw)
        {
            this._bv = bv;
            this._bvw = bvw;
            this._bv.Assistant = this;
            if (bvw != null)
            {
                this._bvw.Assistant = this;
            }
            this.PageNo = -2;
        }

        /// <summary>
        /// Shows the configuration dialog modally and applies only what it reports as changed. A
        /// new back calls SetBack. A new font rebuilds the style and flags the first check box for
        /// evaluation on the next paint. Any change triggers a refresh.
        /// </summary>
        public void CallUserConfig()
        {
            FormSelectConfig config = new FormSelectConfig();
            config.ShowDialog();
            if (config.ChangeBack)
            {
                this.SetBack();
            }
            if (config.ChangeFont)
            {
                ConfigStyle style = new ConfigStyle();
                style.ReadIn(ConfigManager.ROOT_FONTS + @"\" + ConfigManager.CFG_FONT);
                this.ThisBV.ClearControls();
                this._needCheckFirst = true;
                this._maker.SetStyle(style, this.GetGdiHandler());
            }
            if (config.Changed)
            {
                this.RefreshView();
            }
        }

        /// <summary>
        /// Does nothing unless the Maker has a first check box; otherwise it passes that box's tag,
        /// its info and the box itself.
        /// </summary>
        public void CheckFirstBoxCK()
        {
            BoxCheck firstCheck = this._maker.GetFirstCheck();
            if (firstCheck != null)
            {
                this._maker.CheckViewer(firstCheck.Tag.ToString(), firstCheck.Info, this, firstCheck);
            }
        }

        public void FindSelect(string src, int times)
        {
            this._maker.FindSelect(src, times, this);
        }

        public float GetCurLineSpace()
        {
            return this._maker.MarkerContext._linespace;
        }

        public float GetCurParIndent()
        {
            return this._maker.MarkerContext._parindent;
        }

        public float GetCurParSpace()
        {
            return this._maker.MarkerContext._parspace;
        }

        public ArrayList GetAttachFiles()
        {
            return this._maker.GetAttachFiles();
        }

        public List<string> GetBlanks()
        {
            return this._maker.GetBlanks();
        }

        /// <summary>
        /// A drag counts only after moving more than 5 units on either axis: from (10, 10), a move
        /// to (14, 15) is not valid, but a move to (10, 16) is.
        /// </summary>
        private bool IsValidMoving(PointFace start, PointFace end)
        {
            return ((Math.Abs(end.Y - start.Y) > 5.0) || (Math.Abs(end.X - start.X) > 5.0));
        }

        public void LightenKey(string key)
        {
            this._maker.LightenKey(key, this);
        }

        /// <summary>
        /// Reached by double-clicking inside the inclusive 0 to 10 square at the top-left. After
        /// the optional style load, it writes the current raw text to a new temporary file whether
        /// or not a file was chosen. Any failure ends in a message box.
        /// </summary>
        private void LoadConfig()
        {
            try
            {
                ConfigStyle configstyle = new ConfigStyle();
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = "模板定义文件(*.def)|*.def";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    configstyle.ReadIn(dialog.FileName);
                    this.ThisBV.ClearControls();
                    this._maker.SetStyle(configstyle, this.GetGdiHandler());
                    this.RefreshView();
                }
                StreamWriter writer = new StreamWriter(Path.GetTempFileName(), false, Encoding.UTF8);
                writer.Write(this._maker.RawText);
                writer.Close();
            }
            catch (Exception exception)
            {
                MessageBox.Show("装载时出现错误。" + exception.ToString());
            }
        }

        public void OnMouseDoubleClick(object sender, PointFace point)
        {
            if (((point.X <= 10.0) && (point.Y <= 10.0)) && ((point.X >= 0.0) && (point.Y >= 0.0)))
            {
                this.LoadConfig();
            }
        }

        /// <summary>
        /// Only the left button acts, and only after formatting. A hot element takes priority over
        /// a pause control. A selection starts only on empty space, and the previous selection is
        /// cleared first.
        /// </summary>
        public void OnMouseDown(object sender, PointFace point, bool LeftButton, bool RightButton)
        {
            if (this._formatted)
            {
                if (LeftButton)
                {
                    if (this._maker.IsHot(point.X, point.Y, HotStates.MouseDown))
                    {
                        this._downhot = true;
                    }
                    else if (this._maker.IsPause(point.X, point.Y))
                    {
                        this._downpause = true;
                    }
                    else
                    {
                        this._maker.UnSelectOld(this);
                        this._selectext = true;
                        this._start = point.Clone();
                        this._end = point.Clone();
                    }
                    this.RefreshView();
                }
            }
        }

        public void OnMouseMove(object sender, PointFace point)
        {
            if (this._formatted)
            {
                if (this._selectext)
                {
                    if (this._current == null)
                    {
                        this._current = point.Clone();
                    }
                    // _current holds the last pointer position. The span from it to the new
                    // position is deselected, then the span from start to the new position is
                    // selected, so the selection shrinks when the pointer moves back.
                    PointFace previous = this._current.Clone();
                    this._current = point.Clone();
                    if (this.IsValidMoving(this._start, this._current))
                    {
                        this.ShowSelected(previous, this._current, false);
                        this.ShowSelected(this._start, this._current, true);
                    }
                }
                else if (this._maker.IsHot(point.X, point.Y, HotStates.MouseHover) || this._maker.IsPause(point.X, point.Y))
                {
                    // Hovering a hot element or pause control refreshes on every move. Elsewhere,
                    // a refresh happens only when ClearHotOrPause reports that something was
                    // cleared.
                    this.ThisBV.SetCursorHand();
                    this.RefreshView();
                }
                else
                {
                    if (this._maker.ClearHotOrPause())
                    {
                        this.RefreshView();
                    }
                    this.ThisBV.SetCursorDefault();
                }
            }
        }

        /// <summary>
        /// Unlike press and move, release is not gated by _formatted.
        /// </summary>
        public void OnMouseUp(object sender, PointFace point)
        {
            string key = "";
            string info = "";
            if (this._selectext)
            {
                // The selection is cleared and then rebuilt from start to the release point; a
                // drag too short to be valid leaves nothing selected.
                this._maker.SelectedAll(false, this, true);
                this._selectext = false;
                this._end = point.Clone();
                if (this.IsValidMoving(this._start, this._end))
                {
                    this.ShowSelected(this._start, this._end, true);
                    this.ThisBV.SelectedMethod(this._maker.SelectedText);
                }
            }
            else if (this._downpause)
            {
                // A pause click counts only when the release is still over a pause control.
                if (this._maker.IsPause(point.X, point.Y))
                {
                    this._maker.ClickPause();
                    this.RefreshView();
                }
            }
            else if (this._downhot)
            {
                BaseElement element;
                // The hot element is looked up again at the release position and dispatched by its
                // type.
                if (this._maker.GetHot(point.X, point.Y, out element))
                {
                    if (element is BoxCheck)
                    {
                        info = ((BoxCheck) element).Info;
                        string tag = ((BoxCheck) element).Tag;
                        this._maker.CheckViewer(tag, info, this, (BoxCheck) element);
                    }
                    else if (element is BoxNote)
                    {
                        info = ((BoxNote) element).Info;
                        // For CommentType "A" and Key "x", the key becomes "[A]x".
                        key = "[" + ((BoxNote) element).CommentType + "]" + ((BoxNote) element).Key;
                        this.ThisBV.TriggerHotMethod(key, info, this._maker.LightenedKeyWord);
                    }
                    else if (element is BoxSwitch)
                    {
                        this._maker.ConvertSwitch((BoxSwitch) element);
                        this.RefreshView();
                    }
                    else if (element is BoxButton)
                    {
                        element.SetHotStatus(HotStates.Enalbed);
                        if (((BoxButton) element).Tag.Equals("Config"))
                        {
                            this.CallUserConfig();
                        }
                    }
                    else
                    {
                        // Other hot element types trigger with an empty key and empty info.
                        this.ThisBV.TriggerHotMethod(key, info, this._maker.LightenedKeyWord);
                    }
                }
            }
            // All three modes reset here whichever branch ran, so each press starts fresh.
            this._selectext = false;
            this._downpause = false;
            this._downhot = false;
        }

        public abstract void RefreshView();
        public abstract void RefreshView(Region region);

        public void ReleaseResource()
        {
            if (this._maker != null)
            {
                this._maker.ReleaseResource();
            }
        }

        public void ResetSize(Page page)
        {
            if (this._maker != null)
            {
                // step records the last stage reached, so the message shows where a failure
                // happened: an exception inside Maker.ResetSize reports "2".
                string step = "0";
                try
                {
                    this.ThisBV.ClearControls();
                    step = "1";
                    this._maker.ReleaseResource();
                    step = "2";
                    this._maker.ResetSize(page, this.GetGdiHandler());
                    step = "3";
                    if (this._maker.HaveContent)
                    {
                        this.ThisBV.InvalidateAll();
                    }
                    step = "4";
                }
                catch (Exception exception)
                {
                    MessageBox.Show("出现异常" + step + ":" + exception.ToString());
                }
            }
        }

        /// <summary>
        /// Same sequence as the Page overload but with no step tracking or catch, so exceptions
        /// reach the caller.
        /// </summary>
        public void ResetSize(int width, float height)
        {
            if (this._maker != null)
            {
                this.ThisBV.ClearControls();
                this._maker.ReleaseResource();
                this._maker.ResetSize(width, height, this.GetGdiHandler());
                if (this._maker.HaveContent)
                {
                    this.ThisBV.InvalidateAll();
                }
            }
        }

        public void SelectedMethod(string text)
        {
            this._maker.SelectedText = text;
            this.ThisBV.SelectedMethod(text);
        }

        public void SetBack()
        {
            if (this._bv != null)
            {
                this._bv.SetBack();
            }
        }

        public void SetContent(string text, string contentID, string columnID)
        {
            this.SetContent(text, contentID, columnID, false);
        }

        public void SetContent(string text, string contentID, string columnID, bool IsEnbedded)
        {
            ThisBV.ClearControls();
            // The page is 24 narrower than the viewer.
            Page page = new Page(ThisBV.IWidth - 24f, 0f, new Margin(10f, 15f, 10f, 15f));
            ThisBV.IHeight = 1f;
            // The previous Maker's timer is released before that Maker is replaced.
            Maker.ReleaseTimer(_maker);
            this._maker = new Maker(this, GetGdiHandler(), page, IsEnbedded);
            this._pageNo = -1;
            this._maker._isEnbedded = IsEnbedded;
            if (this.parindent >= 0f)
            {
                this._maker.InitContext(contentID, columnID, this.parindent);
            }
            else
            {
                this._maker.InitContext(contentID, columnID);
            }
            ThisBV.ClearControls();
            this._maker.FormatMain(GetGdiHandler(), text);
            // The viewer height is shrunk to 1 before formatting and then set to the formatted
            // page height plus 1.
            ThisBV.IHeight = (int) this._maker.PageHeightReal + 1;
            // _formatted is set only after FormatMain, so mouse and paint handling act on content
            // only once it has been formatted.
            this._formatted = true;
            this._needCheckFirst = true;
            this._maker.SetAssistant(this);
            this.RefreshView();
        }

        public abstract void SetLocation(double x, double y, IBookViewerWrapper vw);

        public void SetUserBackColor(Color color)
        {
            this._userBackColor = color;
        }

        private void ShowSelected(PointFace start, PointFace end, bool selected)
        {
            this._maker.SelectedThem(start, end, selected, this);
        }

        public abstract void AddChild(object player, double x, double y, double width, double height, string MediaFileCanBeNull);
        public abstract IBookViewerWrapper CreateNewBookViewerWrapper();
        public abstract IGdiHandler GetGdiHandler();
        public abstract IGdiHandler GetGdiHandler(object obj);
        public void OnPaint(object obj)
        {
            if (this._formatted)
            {
                // ITop is saved before painting and restored afterwards, so the height changes
                // below leave it as it was.
                int iTop = (int) this.ThisBV.ITop;
                if (this._pageNo == -1)
                {
                    this._maker.PaintPages(this.GetGdiHandler(obj));
                    // The height only ever grows here. The page height is truncated before
                    // multiplying, so with PageHeightReal 800.7 and 3 pages it becomes at least
                    // 2400.
                    if (this.ThisBV.IHeight < (((int) this._maker.PageHeightReal) * this._maker.PageCount))
                    {
                        this.ThisBV.IHeight = ((int) this._maker.PageHeightReal) * this._maker.PageCount;
                    }
                }
                else if (this._pageNo >= 0)
                {
                    this._maker.PaintPage(this.GetGdiHandler(), this._pageNo);
                    if (this.ThisBV.IHeight < ((int) this._maker.PageHeightReal))
                    {
                        this.ThisBV.IHeight = (int) this._maker.PageHeightReal;
                    }
                }
                this.ThisBV.ITop = iTop;
            }
            // The first check box is evaluated once, on the paint after SetContent or after a font
            // change.
            if (this._needCheckFirst)
            {
                this._needCheckFirst = false;
                this.CheckFirstBoxCK();
            }
        }

        public abstract IBookViewerWrapper ThisBVW { get; }
        public abstract IBookViewer ThisBV { get; }

        /// <summary>
        /// These pass straight through to _maker, so they throw until a Maker exists.
        /// </summary>
        public string LightenedKeyWord
        {
            get
            {
                return this._maker.LightenedKeyWord;
            }
        }

        public MarkerStatus MarkerStatus
        {
            get
            {
                return this._maker.MarkerStatus;
            }
            set
            {
                this._maker.MarkerStatus = value;
            }
        }

        public int PageNo
        {
            get
            {
                return this._pageNo;
            }
            set
            {
                this._pageNo = value;
            }
        }

        public string SelectedText
        {
            get
            {
                return this._maker.SelectedText;
            }
        }
    }
}
