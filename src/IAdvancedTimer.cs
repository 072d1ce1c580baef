/*
 * Platform timer contract, configured with an interval, a handler and an auto-reset flag, then
 * started or stopped.
 */
using System;

namespace CalraNex
{
    public interface IAdvancedTimer
    {
        void InitTimer(int interval, EventHandler e, bool autoReset);
        void StartTimer();
        void StopTimer();
        bool IsTimerEnabled { get; }
        int Interval { get; set; }
    }
}
