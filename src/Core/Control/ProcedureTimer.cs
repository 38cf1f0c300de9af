using System.Timers;

namespace Scan.Core.Control
{
    /// <summary>Timer raising ProcedureElapsed on each tick.</summary>
    public class ProcedureTimer : Timer
    {
        public event ElapsedEventHandler ProcedureElapsed;

        public ProcedureTimer()
        {
            // Elapsed already runs on SynchronizingObject's thread when one is set.
            Elapsed += (sender, e) => ProcedureElapsed?.Invoke(this, e);
        }
    }
}
