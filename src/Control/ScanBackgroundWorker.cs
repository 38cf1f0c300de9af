using System;
using System.ComponentModel;

namespace Scan.UI.Control
{
    /// <summary>Queues scanned page files by scan time and hands them out one sheet at a time.</summary>
    public class ScanBackgroundWorker : BackgroundWorker
    {
        /// <summary>Files per sheet.</summary>
        public int DoWorkCount { get; set; }

        public bool HasFile => throw new NotImplementedException();

        public void Add(DateTime key, string file)
        {
            throw new NotImplementedException();
        }

        public string[] GetPaperFiles()
        {
            throw new NotImplementedException();
        }
    }
}
