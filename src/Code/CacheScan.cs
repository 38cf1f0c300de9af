/*
 * Holds scan file paths as values, names new files by time and count, and either drains the paths
 * sorted or deletes the files.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Scan.UI.Code
{
    public class CacheScan : Dictionary<string, string>
    {
        private readonly ILog log = log4net.LogManager.GetLogger(typeof(CacheScan));
        public string CreateFileName(string scanDir)
        {
            var dt = DateTime.Now;
            // Three entries at 14:30:12.345 on the 5th give 05143012-345-03.
            return System.IO.Path.Combine(scanDir, string.Format("{0}-{1}", dt.ToString("ddHHmmss-fff"), Count.ToString().PadLeft(2, '0')));
        }
        public string[] Popup()
        {
            var values = Values.OrderBy(x => x).ToArray();
            // Values is copied by ToArray first, so clearing keeps the files.
            base.Clear();
            return values;
        }
        public void Clear(string reason = "")
        {
            foreach (var item in this)
            {
                System.IO.File.Delete(item.Value);
                log.Error("reason:" + reason + ",del:" + item.Value);
            }
            base.Clear();
        }
        /// <summary>
        /// True when the entry count is odd.
        /// </summary>
        public bool IsFront => Convert.ToBoolean(this.Count() & 1);
    }
}
