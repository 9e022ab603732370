/*
 * Runs an action once after a delay on a timer thread, disposing the timer before the action runs.
 */
using System;
using System.Timers;

namespace CSystemLib.TimersSelf
{
    public class TimerSelf
    {
        public static void SetTimeOut(double intervalMS, Action action)
        {
            System.Timers.Timer timer = new System.Timers.Timer(intervalMS);
            timer.Elapsed += (sender, e) =>
            {
                timer.Enabled = false;
                timer.Dispose();
                action();
            };
            // Set before enabling so the timer fires once; intervalMS must be positive or the
            // constructor throws.
            timer.AutoReset = false;
            timer.Enabled = true;
        }
    }

}
