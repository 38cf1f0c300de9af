using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace Scan.UI.Control
{
    /// <summary>Queues scanned page files by scan time and hands them out one sheet at a time.</summary>
    public class ScanBackgroundWorker : BackgroundWorker
    {
        private readonly List<KeyValuePair<DateTime, string>> files = new List<KeyValuePair<DateTime, string>>();
        private readonly object sync = new object();

        /// <summary>Files per sheet.</summary>
        public int DoWorkCount { get; set; }

        /// <summary>Any file still queued.</summary>
        public bool HasFile
        {
            get
            {
                lock (sync)
                {
                    return files.Count > 0;
                }
            }
        }

        /// <summary>
        /// Queues a scanned file; files are kept in scan-time order, equal times in the order added.
        /// </summary>
        public void Add(DateTime key, string file)
        {
            lock (sync)
            {
                var index = files.Count;
                while (index > 0 && files[index - 1].Key > key) index--;
                files.Insert(index, new KeyValuePair<DateTime, string>(key, file));
            }
        }

        /// <summary>
        /// The oldest DoWorkCount files (removed from the queue), or null after a short wait when
        /// fewer are queued.
        /// </summary>
        public string[] GetPaperFiles()
        {
            lock (sync)
            {
                var count = DoWorkCount;
                if (count > 0 && files.Count >= count)
                {
                    var sheet = new string[count];
                    for (var i = 0; i < count; i++) sheet[i] = files[i].Value;
                    files.RemoveRange(0, count);
                    return sheet;
                }
            }
            Thread.Sleep(50);
            return null;
        }
    }
}
