using System.Timers;

namespace Scan.Core.Control
{
    /// <summary>Timer raising ProcedureElapsed on each tick.</summary>
    public class ProcedureTimer : Timer
    {
        public event ElapsedEventHandler ProcedureElapsed;
    }
}
