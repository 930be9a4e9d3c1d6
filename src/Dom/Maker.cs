/*
 * Parses bracketed markup into a flat list of boxes, lays them into lines and pages inside the
 * page margins, and paints them either as one tall strip or one page at a time. FormatMain,
 * SetStyle, ResetSize and ConvertSwitch all end in Layout, which measures every box with the kept
 * handler and the context, so InitContext must run before any of them. Selection, keyword
 * lightening, hot tracking and the marker all work on the same box list, and their hit tests use
 * the HotRectangleF values recorded by the last paint. The marker advances through InnerTimer
 * calling DoTimer, and MarkerStatus starts, pauses or stops that timer.
 */
namespace MarkerCore.Dom
{
    using MarkerCore.Config;
    using MarkerCore.GUI;
    using MarkerCore.TimerHandle;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Text;

    /// <summary>
    /// Turns the markup into boxes, lays them out in lines and pages, paints them, and keeps the
    /// selection, the lightened keyword, the hot elements and the marker. The last handler given
    /// for layout is kept for later layouts until ReleaseResource.
    /// </summary>
    public class Maker
    {
        /// <summary>
        /// Interval handed to InnerTimer.Regist when the marker timer is registered.
        /// </summary>
        private const int MARKER_INTERVAL = 300;
        public bool _isEnbedded;
        private IAssistant _assistant;
        private IGdiHandler _handler;
        private Page _page;
        private MakerContext _context;
        private string _rawText = "";
        private List<BoxElement> _boxes = new List<BoxElement>();
        private List<Line> _lines = new List<Line>();
        /// <summary>
        /// Params of the [attach] commands in the order they appear; cleared on each FormatMain.
        /// </summary>
        private ArrayList _attachFiles = new ArrayList();
        /// <summary>
        /// Text of each closed blank, in order; a blank still open when the text ends is not added.
        /// </summary>
        private List<string> _blanks = new List<string>();
        /// <summary>
        /// Number of pages; reset to 1 by Layout and raised in EndLine each time a line moves to a
        /// new page.
        /// </summary>
        private int _pageCount = 1;
        /// <summary>
        /// Height used to stack pages in PaintPages: the page's own height, or, when the page has
        /// no positive height, the content's last bottom plus the bottom margin.
        /// </summary>
        private float _pageHeightReal;
        private string _selectedText = "";
        private string _lightenedKeyWord = "";
        private MarkerStatus _markerStatus = MarkerStatus.Stopped;

        public Maker(IAssistant assistant, IGdiHandler handler, Page page, bool isEnbedded)
        {
            this._assistant = assistant;
            this._handler = handler;
            this._page = page;
            this._isEnbedded = isEnbedded;
        }

        public void InitContext(string contentID, string columnID)
        {
            ConfigStyle style = null;
            // ReadInConfigStyle fills style through the ref argument, and ApplyTo copies its font,
            // colour and spacings into a new context that replaces any earlier one.
            ConfigManager.ReadInConfigStyle(ref style);
            this._context = new MakerContext(contentID, columnID);
            style.ApplyTo(this._context);
        }

        public void InitContext(string contentID, string columnID, float parindent)
        {
            this.InitContext(contentID, columnID);
            // The given indent overrides the one from the style file until the next InitContext or
            // SetStyle, which apply the file's value again.
            this._context._parindent = parindent;
        }

        /// <summary>
        /// Reads the markup into boxes and lays them out. A command is [key] or [key:param];
        /// unknown keys make no box, and \r is dropped.
        /// </summary>
        public void FormatMain(IGdiHandler handler, string text)
        {
            this._rawText = text;
            this._boxes.Clear();
            this._attachFiles.Clear();
            this._blanks.Clear();
            // Collects the text of an open [blank] so it can be stored at [/blank]; null while
            // outside a blank.
            StringBuilder blank = null;
            int index = 0;
            while (index < text.Length)
            {
                // A '[' starts a command only when a ']' follows somewhere after it; otherwise it
                // is kept as an ordinary character. "[]" gives an empty key, which makes no box.
                int end = (text[index] == '[') ? text.IndexOf(']', index) : -1;
                if (end > index)
                {
                    string command = text.Substring(index + 1, (end - index) - 1);
                    int colon = command.IndexOf(':');
                    // Only the first colon splits the key from the param, leaving the rest for
                    // SplitParam; for example "note:t:k:i" gives key note and param "t:k:i".
                    CmdElement cmd = (colon < 0) ? new CmdElement(command, "") : new CmdElement(command.Substring(0, colon), command.Substring(colon + 1));
                    blank = this.AddCommand(cmd, blank);
                    index = end + 1;
                    continue;
                }
                // Carriage returns are dropped, so "\r\n" yields one newline box, which Layout
                // treats as a paragraph end. Every other character becomes a BoxChar, flagged as
                // inside a blank while one is open.
                if (text[index] != '\r')
                {
                    this._boxes.Add(new BoxChar(text[index], blank != null));
                    if (blank != null)
                    {
                        blank.Append(text[index]);
                    }
                }
                index++;
            }
            // The handler is kept before Layout so that layout measures with it.
            this.KeepHandler(handler);
            this.Layout();
        }

        /// <summary>
        /// Adds the box of a command and returns the text of the blank that is open after it, or
        /// null.
        /// </summary>
        private StringBuilder AddCommand(CmdElement cmd, StringBuilder blank)
        {
            switch (cmd.CmdKey)
            {
                case "blank":
                    // Starts new text for the blank, so the characters that follow are collected
                    // and flagged as inside it.
                    this._boxes.Add(new BoxBlankStart(cmd, this._context));
                    return new StringBuilder();

                // [/blank] makes no box. It stores the collected text only when a blank is open,
                // so a [/blank] without a matching [blank] has no effect.
                case "/blank":
                    if (blank != null)
                    {
                        this._blanks.Add(blank.ToString());
                    }
                    return null;

                case "check":
                    this._boxes.Add(new BoxCheck(cmd));
                    break;

                case "note":
                    this._boxes.Add(new BoxNote(cmd));
                    break;

                case "switch":
                    this._boxes.Add(new BoxSwitch(cmd));
                    break;

                case "button":
                    this._boxes.Add(new BoxButton(cmd));
                    break;

                case "pause":
                    this._boxes.Add(new BoxPause(cmd));
                    break;

                // [attach] makes no box; its whole param, colons included, is recorded.
                case "attach":
                    this._attachFiles.Add(cmd.Param);
                    break;
            }
            // Every other key, known or unknown, leaves the blank state as it was.
            return blank;
        }

        /// <summary>
        /// Disposes the previous handler when a different one arrives, so Maker holds a single
        /// handler; passing the same handler again keeps it. Passing null disposes the old handler
        /// and leaves none, and Layout then fetches a new one from the assistant.
        /// </summary>
        private void KeepHandler(IGdiHandler handler)
        {
            if ((this._handler != null) && (this._handler != handler))
            {
                this._handler.Dispose();
            }
            this._handler = handler;
        }

        /// <summary>
        /// Places the boxes in lines from margin left to page width less margin right. A
        /// paragraph's first line is indented, a box that does not fit starts a new line, and
        /// with a page height a line that would cross the bottom margin starts a new page.
        /// </summary>
        private void Layout()
        {
            if (this._handler == null)
            {
                this._handler = this._assistant.GetGdiHandler();
            }
            Margin margin = this._page.Margin;
            // Right edge for boxes; a box wraps when its right side would pass this edge.
            float right = this._page.Width - margin.Right;
            this._lines.Clear();
            this._pageCount = 1;
            float bottom = margin.Top;
            float y = margin.Top;
            // The first line of the text is indented like the first line of any paragraph.
            float x = margin.Left + this._context._parindent;
            Line line = new Line();
            foreach (BoxElement box in this._boxes)
            {
                box.MeasureMe(this._handler, this._context);
                // A box that does not fit wraps only when the line already holds a box, so an
                // over-wide box sits alone on its own line instead of leaving an empty one.
                // Example: with right 600, x 590 and a box 20 wide, the line ends and the box
                // starts at margin.Left.
                if (((x + box.Width) > right) && (line.Boxes.Count > 0))
                {
                    bottom = this.EndLine(line, y);
                    // Wrapped lines are separated by linespace only, and they start at margin.Left
                    // without the paragraph indent.
                    y = bottom + this._context._linespace;
                    line = new Line();
                    x = margin.Left;
                }
                box.Left = x;
                x += box.Width;
                line.Boxes.Add(box);
                // The newline box is added to the line before that line ends, so each paragraph's
                // last line holds its zero-width newline. The next line adds parspace to the gap
                // and starts indented.
                if ((box is BoxChar) && (((BoxChar) box).Char == '\n'))
                {
                    bottom = this.EndLine(line, y);
                    y = (bottom + this._context._linespace) + this._context._parspace;
                    line = new Line();
                    x = margin.Left + this._context._parindent;
                }
            }
            // Closes the last line when the text does not end with a newline.
            if (line.Boxes.Count > 0)
            {
                bottom = this.EndLine(line, y);
            }
            // With no page height the content is a single page as tall as the last bottom plus the
            // bottom margin; for example, bottom 700 and a bottom margin of 20 give 720. Empty
            // text leaves bottom at margin.Top.
            this._pageHeightReal = (this._page.Height > 0f) ? this._page.Height : (bottom + margin.Bottom);
        }

        /// <summary>
        /// Gives the line the height of its tallest box, moves it to a new page when it would
        /// cross the bottom margin, and returns its bottom.
        /// </summary>
        private float EndLine(Line line, float y)
        {
            // The new Line starts with height 0, so it ends up as tall as its tallest box.
            foreach (BoxElement box in line.Boxes)
            {
                line.Height = Math.Max(line.Height, box.Height);
            }
            Margin margin = this._page.Margin;
            if (((this._page.Height > 0f) && ((y + line.Height) > (this._page.Height - margin.Bottom))) && (y > margin.Top))
            {
                this._pageCount++;
                y = margin.Top;
            }
            foreach (BoxElement box in line.Boxes)
            {
                // Sets each box's Top within the line from the line height, using Far alignment.
                box.CalcTopByHeight(line.Height, StringAlignment.Far);
            }
            // PageIndex is zero-based, while _pageCount counts pages from 1.
            line.PageIndex = this._pageCount - 1;
            line.Top = y;
            this._lines.Add(line);
            // Returns the bottom on the line's own page, so after a break the following lines
            // continue from the new page.
            return (y + line.Height);
        }

        /// <summary>
        /// Paints all pages as one strip, shifting each line by its page index times
        /// PageHeightReal; for example, a line on the second page (index 1) with Top 40 and a page
        /// height of 800 draws at y 840.
        /// </summary>
        public void PaintPages(IGdiHandler handler)
        {
            foreach (Line line in this._lines)
            {
                this.PaintLine(handler, line, line.PageIndex * this._pageHeightReal);
            }
        }

        /// <summary>
        /// pageNo is zero-based to match Line.PageIndex, and lines are drawn at their Top on that
        /// page.
        /// </summary>
        public void PaintPage(IGdiHandler handler, int pageNo)
        {
            foreach (Line line in this._lines)
            {
                if (line.PageIndex == pageNo)
                {
                    this.PaintLine(handler, line, 0f);
                }
            }
        }

        private void PaintLine(IGdiHandler handler, Line line, float offy)
        {
            foreach (BoxElement box in line.Boxes)
            {
                // Boxes already carry their x in Left, so only the y offset is passed; DrawMe
                // records it, and that recorded offset is what hit tests later use.
                box.DrawMe(handler, this._context, 0f, offy + line.Top);
            }
        }

        public void SetStyle(ConfigStyle style, IGdiHandler handler)
        {
            // Restyles the existing boxes without parsing the markup again; the style's indent
            // replaces any indent given to InitContext.
            style.ApplyTo(this._context);
            this.KeepHandler(handler);
            this.Layout();
        }

        public void ResetSize(Page page, IGdiHandler handler)
        {
            this._page = page;
            this.KeepHandler(handler);
            this.Layout();
        }

        /// <summary>
        /// Keeps the margin.
        /// </summary>
        public void ResetSize(float width, float height, IGdiHandler handler)
        {
            // Builds a new Page from the given size and the current margin, then lays out again
            // through the other ResetSize.
            this.ResetSize(new Page(width, height, this._page.Margin), handler);
        }

        public void ConvertSwitch(BoxSwitch box)
        {
            box.ShowSecond = !box.ShowSecond;
            // Layout runs again because the other text may have a different width, which moves
            // every box after it.
            this.Layout();
        }

        public void ReleaseResource()
        {
            if (this._handler != null)
            {
                // After this, the next Layout fetches a new handler from the assistant.
                this._handler.Dispose();
                this._handler = null;
            }
        }

        /// <summary>
        /// Sets Selected on the boxes from the one at, or nearest to, start to the one at end, in
        /// either order.
        /// </summary>
        public void SelectedThem(PointFace start, PointFace end, bool selected, IAssistant assistant)
        {
            // IndexNear returns -1 only when there are no boxes; the loop's i >= 0 test then skips
            // the loop.
            int from = this.IndexNear(start.X, start.Y);
            int to = this.IndexNear(end.X, end.Y);
            // The range follows list order, which is text order, not screen geometry; boxes
            // outside the range keep their earlier state.
            for (int i = Math.Min(from, to); (i >= 0) && (i <= Math.Max(from, to)); i++)
            {
                this._boxes[i].Selected = selected;
            }
            // The cached text holds only characters, so selected command boxes add nothing to it.
            this._selectedText = this.GetSelectedText();
            assistant.RefreshView();
        }

        /// <summary>
        /// The box whose hit box holds the point, else the nearest one, nearer lines first; -1
        /// when there are no boxes.
        /// </summary>
        private int IndexNear(double x, double y)
        {
            int found = -1;
            double best = double.MaxValue;
            for (int i = 0; i < this._boxes.Count; i++)
            {
                RectangleF rect = this._boxes[i].HotRectangleF;
                double dx = Math.Max(Math.Max(rect.Left - x, x - rect.Right), 0.0);
                double dy = Math.Max(Math.Max(rect.Top - y, y - rect.Bottom), 0.0);
                if (((dy * 100000.0) + dx) < best)
                {
                    best = (dy * 100000.0) + dx;
                    found = i;
                }
            }
            return found;
        }

        private string GetSelectedText()
        {
            StringBuilder text = new StringBuilder();
            foreach (BoxElement box in this._boxes)
            {
                if (box.Selected && (box is BoxChar))
                {
                    text.Append(((BoxChar) box).Char);
                }
            }
            return text.ToString();
        }

        public void SelectedAll(bool selected, IAssistant assistant, bool refresh)
        {
            foreach (BoxElement box in this._boxes)
            {
                box.Selected = selected;
            }
            this._selectedText = this.GetSelectedText();
            if (refresh)
            {
                assistant.RefreshView();
            }
        }

        public void UnSelectOld(IAssistant assistant)
        {
            this.SelectedAll(false, assistant, true);
        }

        /// <summary>
        /// Selects the times-th occurrence of src, counting from 1; nothing when there is none.
        /// </summary>
        public void FindSelect(string src, int times, IAssistant assistant)
        {
            // Occurrences are found before clearing. The clear does not refresh, so only one
            // RefreshView happens, at the end.
            List<BoxChar[]> found = this.FindOccurrences(src);
            this.SelectedAll(false, assistant, false);
            // A times value outside 1 to the count leaves nothing selected; for example, times 3
            // with two occurrences.
            if ((times >= 1) && (times <= found.Count))
            {
                foreach (BoxChar box in found[times - 1])
                {
                    box.Selected = true;
                }
            }
            this._selectedText = this.GetSelectedText();
            assistant.RefreshView();
        }

        public void LightenKey(string key, IAssistant assistant)
        {
            // Every character's flag is cleared first, so the previous keyword's highlight goes
            // away; an empty key leaves nothing lit.
            this._lightenedKeyWord = key;
            foreach (BoxElement box in this._boxes)
            {
                if (box is BoxChar)
                {
                    ((BoxChar) box).Lightened = false;
                }
            }
            foreach (BoxChar[] occurrence in this.FindOccurrences(key))
            {
                foreach (BoxChar box in occurrence)
                {
                    box.Lightened = true;
                }
            }
            assistant.RefreshView();
        }

        /// <summary>
        /// The characters of each occurrence of key in the text, not overlapping; none for an
        /// empty key.
        /// </summary>
        private List<BoxChar[]> FindOccurrences(string key)
        {
            // Matching runs on the character boxes only, so a command between characters does not
            // break a match; for example, "ab[pause]c" still matches "abc".
            List<BoxChar> chars = new List<BoxChar>();
            StringBuilder builder = new StringBuilder();
            foreach (BoxElement box in this._boxes)
            {
                if (box is BoxChar)
                {
                    chars.Add((BoxChar) box);
                    builder.Append(((BoxChar) box).Char);
                }
            }
            string text = builder.ToString();
            List<BoxChar[]> found = new List<BoxChar[]>();
            // The search is ordinal. Indices in text and in chars line up, because each character
            // box adds exactly one character.
            int index = string.IsNullOrEmpty(key) ? -1 : text.IndexOf(key, StringComparison.Ordinal);
            while (index >= 0)
            {
                found.Add(chars.GetRange(index, key.Length).ToArray());
                // Searching resumes after the end of the match, so "aa" is found once in "aaa".
                index = text.IndexOf(key, index + key.Length, StringComparison.Ordinal);
            }
            return found;
        }

        /// <summary>
        /// The hot element (check, note, switch, button), or with pause set the pause mark, whose
        /// hit box holds the point; null when there is none.
        /// </summary>
        private BoxElement HotAt(double x, double y, bool pause)
        {
            foreach (BoxElement box in this._boxes)
            {
                // With pause set only pause marks count; otherwise only check, note, switch and
                // button count. The first such box in list order whose hit box holds the point is
                // returned.
                bool hot = pause ? (box is BoxPause) : ((((box is BoxCheck) || (box is BoxNote)) || (box is BoxSwitch)) || (box is BoxButton));
                if (hot && box.HotRectangleF.Contains((float) x, (float) y))
                {
                    return box;
                }
            }
            return null;
        }

        public bool IsHot(double x, double y, HotStates state)
        {
            BoxElement box = this.HotAt(x, y, false);
            if (box != null)
            {
                // Clears every hot state before setting the new one, so at most one box is hot
                // after a hit; on a miss the states stay as they were.
                this.ClearHotOrPause();
                box.SetHotStatus(state);
            }
            return (box != null);
        }

        public bool IsPause(double x, double y)
        {
            BoxElement box = this.HotAt(x, y, true);
            if (box != null)
            {
                this.ClearHotOrPause();
                // A pause mark under the point is always set to MouseHover, whatever state the
                // pointer is in.
                box.SetHotStatus(HotStates.MouseHover);
            }
            return (box != null);
        }

        public bool GetHot(double x, double y, out BaseElement element)
        {
            // Finds the same element as IsHot but changes no hot state.
            element = this.HotAt(x, y, false);
            return (element != null);
        }

        /// <summary>
        /// Puts every box back to Enalbed and tells whether any changed.
        /// </summary>
        public bool ClearHotOrPause()
        {
            // Returns false when no box was hot, which means no state changed.
            bool changed = false;
            foreach (BoxElement box in this._boxes)
            {
                if (box.HotState != HotStates.Enalbed)
                {
                    box.SetHotStatus(HotStates.Enalbed);
                    changed = true;
                }
            }
            return changed;
        }

        public BoxCheck GetFirstCheck()
        {
            foreach (BoxElement box in this._boxes)
            {
                if (box is BoxCheck)
                {
                    return (BoxCheck) box;
                }
            }
            return null;
        }

        /// <summary>
        /// Toggles the check box. A check with tag blank hides the text of the blanks while it is
        /// checked.
        /// </summary>
        public void CheckViewer(string tag, string info, IAssistant assistant, BoxCheck box)
        {
            // The tag argument, not box.Tag, decides whether the context's blank hiding follows
            // the new checked state.
            box.Checked = !box.Checked;
            if (tag == "blank")
            {
                this._context._hideBlank = box.Checked;
            }
            assistant.RefreshView();
        }

        public void SetAssistant(IAssistant assistant)
        {
            // Registers DoTimer with InnerTimer under this Maker, the same key that ReleaseTimer
            // unregisters.
            InnerTimer.Regist(this, MARKER_INTERVAL, new RunTimerHandler(this.DoTimer), assistant);
        }

        /// <summary>
        /// Marks the first times boxes; the marker pauses when the box just reached is a pause
        /// mark.
        /// </summary>
        public void DoTimer(IAssistant assistant, long times)
        {
            // Recomputes every box's mark from times, so a given count always gives the same
            // marks; for example, times 3 marks boxes 0 to 2 and unmarks the rest.
            for (int i = 0; i < this._boxes.Count; i++)
            {
                this._boxes[i].Marked = i < times;
            }
            // Pauses only when the box at index times - 1, the last one marked, is a pause mark;
            // times 0 or a value past the end of the list never pauses.
            if (((times >= 1L) && (times <= this._boxes.Count)) && (this._boxes[(int) (times - 1L)] is BoxPause))
            {
                this.MarkerStatus = MarkerStatus.Paused;
            }
            assistant.RefreshView();
        }

        public void ClickPause()
        {
            // Stopped and Paused both go to Running; only Running goes to Paused.
            this.MarkerStatus = (this._markerStatus == MarkerStatus.Running) ? MarkerStatus.Paused : MarkerStatus.Running;
        }

        public static void ReleaseTimer(Maker maker)
        {
            // A null maker is ignored.
            if (maker != null)
            {
                InnerTimer.UnRegist(maker);
            }
        }

        public ArrayList GetAttachFiles()
        {
            // Returns the list field itself, which the next FormatMain clears and fills again.
            return this._attachFiles;
        }

        public List<string> GetBlanks()
        {
            return this._blanks;
        }

        public MarkerStatus MarkerStatus
        {
            get
            {
                return this._markerStatus;
            }
            set
            {
                // Running starts the timer and Paused pauses it. Any other value stops the timer,
                // clears every mark and refreshes through the assistant given to the constructor.
                this._markerStatus = value;
                if (value == MarkerStatus.Running)
                {
                    InnerTimer.Start(this);
                }
                else if (value == MarkerStatus.Paused)
                {
                    InnerTimer.Pause(this);
                }
                else
                {
                    InnerTimer.Stop(this);
                    foreach (BoxElement box in this._boxes)
                    {
                        box.Marked = false;
                    }
                    this._assistant.RefreshView();
                }
            }
        }

        public string RawText
        {
            get
            {
                return this._rawText;
            }
        }

        public float PageHeightReal
        {
            get
            {
                return this._pageHeightReal;
            }
        }

        public int PageCount
        {
            get
            {
                return this._pageCount;
            }
        }

        public bool HaveContent
        {
            get
            {
                // True once the markup produced any box, including command boxes without text.
                return (this._boxes.Count > 0);
            }
        }

        public MakerContext MarkerContext
        {
            get
            {
                return this._context;
            }
        }

        public string SelectedText
        {
            get
            {
                return this._selectedText;
            }
            set
            {
                this._selectedText = value;
            }
        }

        public string LightenedKeyWord
        {
            get
            {
                return this._lightenedKeyWord;
            }
        }

        /// <summary>
        /// One laid-out line: its page, its top on that page, its height and its boxes.
        /// </summary>
        private class Line
        {
            /// <summary>
            /// Zero-based index of the page this line sits on.
            /// </summary>
            public int PageIndex;
            /// <summary>
            /// Top of the line on its page, measured from the page top, so the top margin is
            /// included.
            /// </summary>
            public float Top;
            public float Height;
            public List<BoxElement> Boxes = new List<BoxElement>();
        }
    }
}
