/*
 * A minimal timer client that registers itself with InnerTimer, keyed by the instance. Its
 * callback prints the tick count and the time to the console, and it passes no assistant. Start,
 * Pause and Stop do nothing until RegistTimer has been called.
 */
namespace MarkerCore.TimerHandle
{
    using MarkerCore.GUI;
    using System;

    public class Circle
    {
        public void DoTimer(IAssistant assistant, long times)
        {
            Console.WriteLine("times = " + times.ToString() + " " + DateTime.Now.ToLongTimeString());
        }

        public void RegistTimer(int interval)
        {
            InnerTimer.Regist(this, interval, new RunTimerHandler(this.DoTimer), null);
        }

        public void StartTimer()
        {
            InnerTimer.Start(this);
        }

        public void PauseTimer()
        {
            InnerTimer.Pause(this);
        }

        public void StopTimer()
        {
            InnerTimer.Stop(this);
        }

        public void UnRegistTimer()
        {
            InnerTimer.UnRegist(this);
        }
    }
}
