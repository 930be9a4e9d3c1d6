/*
 * Runs many logical timers from one shared 100 ms WinForms timer. A TimerItem turns elapsed time,
 * minus paused spans, into an event count and calls its handler when that count grows. InnerTimer
 * keeps one item per sender and forwards Start, Pause and Stop to it. Items begin paused, so
 * Regist must be followed by Start.
 */
namespace MarkerCore.TimerHandle
{
    using MarkerCore.GUI;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class TimerItem
    {
        private long EventCounter = -1L;
        public IAssistant Assistant;
        public RunTimerHandler RunTimer;
        public int Interval;
        public bool Pause = true;
        private long PauseStartTick = -1L;
        private long PauseTickCount = 0L;
        public object Sender;
        private long StartTick = -1L;

        public TimerItem(object sender, int interval, RunTimerHandler runTimer, IAssistant assistant)
        {
            this.Sender = sender;
            this.RunTimer = runTimer;
            this.Interval = interval;
            this.Assistant = assistant;
        }

        public void DoInnerTimer(long ticksNow)
        {
            if (this.Pause)
            {
                return;
            }
            // Interval must be positive, because zero would divide by zero. With Interval 500 and
            // 1300 ms running, the count is 2. Missed counts are skipped and one call carries the
            // latest: with interval 50, each 100 ms tick advances the count by about 2 but calls
            // the handler once.
            long count = (((ticksNow - this.StartTick) - this.PauseTickCount) / TimeSpan.TicksPerMillisecond) / this.Interval;
            if (count > this.EventCounter)
            {
                this.EventCounter = count;
                if (this.RunTimer != null)
                {
                    this.RunTimer(this.Assistant, count);
                }
            }
        }

        public void DoPause(long ticksNow)
        {
            if (!this.Pause)
            {
                this.Pause = true;
                this.PauseStartTick = ticksNow;
            }
        }

        public void DoStart(long ticksNow)
        {
            if (this.Pause)
            {
                this.Pause = false;
                // Only the first start after construction or DoStop sets the start tick, so the
                // first event fires with count 1 after one interval.
                if (this.EventCounter == -1L)
                {
                    this.EventCounter = 0L;
                    this.StartTick = ticksNow;
                }
                // Paused time is added back: pausing at 1 s and resuming at 3 s adds 2 s, so
                // counting resumes where it stopped.
                if (this.PauseStartTick != -1L)
                {
                    this.PauseTickCount += ticksNow - this.PauseStartTick;
                }
            }
        }

        /// <summary>
        /// Returns the item to its initial state, so the next start counts from zero.
        /// </summary>
        public void DoStop()
        {
            this.Pause = true;
            this.PauseStartTick = -1L;
            this.PauseTickCount = 0L;
            this.StartTick = -1L;
            this.EventCounter = -1L;
        }
    }

    /// <summary>
    /// One WinForms timer ticking every 100 ms drives every registered item, so events can fire up
    /// to one tick late. Items are keyed by the sender.
    /// </summary>
    public class InnerTimer
    {
        public const int MINI_INTERVAL = 100;
        private static Dictionary<object, TimerItem> DictTimerItem;
        private static System.Windows.Forms.Timer _Timer;
        private static long _Ticks;

        /// <summary>
        /// Runs on first use of the class, so the shared timer starts then and raises Tick on that
        /// thread's message loop.
        /// </summary>
        static InnerTimer()
        {
            InnerTimer._Ticks = 0L;
            DictTimerItem = new Dictionary<object, TimerItem>();
            _Timer = new System.Windows.Forms.Timer();
            _Timer.Interval = MINI_INTERVAL;
            _Timer.Tick += new EventHandler(InnerTimer.timer_Tick);
            _Timer.Start();
            _Ticks = DateTime.Now.Ticks;
        }

        /// <summary>
        /// Pause, Start and Stop ignore unknown senders, and UnRegist of an unknown sender does
        /// nothing.
        /// </summary>
        public static void Pause(object sender)
        {
            if (DictTimerItem.ContainsKey(sender))
            {
                DictTimerItem[sender].DoPause(DateTime.Now.Ticks);
            }
        }

        public static void Regist(object sender, int interval, RunTimerHandler runTimer, IAssistant assistant)
        {
            // Registering the same sender again replaces its item and discards its counting state.
            DictTimerItem.Remove(sender);
            TimerItem item = new TimerItem(sender, interval, runTimer, assistant);
            DictTimerItem.Add(sender, item);
        }

        public static void Start(object sender)
        {
            if (DictTimerItem.ContainsKey(sender))
            {
                DictTimerItem[sender].DoStart(DateTime.Now.Ticks);
            }
        }

        public static void Stop(object sender)
        {
            if (DictTimerItem.ContainsKey(sender))
            {
                DictTimerItem[sender].DoStop();
            }
        }

        private static void timer_Tick(object sender, EventArgs e)
        {
            // A copy, so that a callback may register or unregister a timer during the tick.
            foreach (TimerItem item in new List<TimerItem>(DictTimerItem.Values))
            {
                item.DoInnerTimer(DateTime.Now.Ticks);
            }
        }

        public static void UnRegist(object sender)
        {
            DictTimerItem.Remove(sender);
        }
    }
}
