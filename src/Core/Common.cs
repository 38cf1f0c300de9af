/*
 * Collects a folder's image files in file-name order and splits them into sheets for folder entry.
 * FileStrings checks the folder, then stores its sorted file list in the caller's dictionary under
 * the folder path. FilterImageBag then cuts such a list into consecutive groups of pagesPerSheet
 * files. Each failure goes through Fail, which shows a message box only when asked and returns
 * false.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Scan.Core
{
    /// <summary>File helpers for folder entry.</summary>
    public static class Common
    {
        /// <summary>Image file extensions that entry reads.</summary>
        private static readonly string[] ImageExtensions = { ".tif", ".tiff", ".png", ".jpg", ".jpeg" };

        /// <summary>
        /// 读取文件夹中的图片（按文件名即扫描顺序）放入 bag，键为文件夹；
        /// 没有图片或图片数不是每份页数的整数倍时返回 false，showMessage 为 true 时提示
        /// </summary>
        public static bool FileStrings(this string folder, int pagesPerSheet, ref Dictionary<string, List<string>> bag, bool showMessage)
        {
            if (bag == null) bag = new Dictionary<string, List<string>>();
            if (!Directory.Exists(folder))
            {
                return Fail("文件夹不存在：" + folder, showMessage);
            }
            // Extensions are compared lower-cased, so .TIF counts. The sort is ordinal and ignores
            // case, so page10.tif comes before page2.tif in the scan order.
            var files = Directory.GetFiles(folder)
                .Where(x => ImageExtensions.Contains(Path.GetExtension(x).ToLowerInvariant()))
                .OrderBy(x => x, StringComparer.OrdinalIgnoreCase)
                .ToList();
            if (files.Count == 0)
            {
                return Fail("文件夹中没有图片文件（tif、png、jpg）", showMessage);
            }
            if (files.Count % pagesPerSheet != 0)
            {
                return Fail(string.Format("文件夹中有 {0} 张图片，不是每份 {1} 页的整数倍", files.Count, pagesPerSheet), showMessage);
            }
            bag[folder] = files;
            return true;
        }

        /// <summary>
        /// 按顺序每 pagesPerSheet 个文件分为一份；键为 -1、-2 ...（小于等于 0 表示新记录）
        /// </summary>
        public static ConcurrentDictionary<int, string[]> FilterImageBag(this List<string> files, int pagesPerSheet)
        {
            var bag = new ConcurrentDictionary<int, string[]>();
            // Keys count down from -1, so 6 files at 3 pages give sheet -1 with files 0–2 and
            // sheet -2 with files 3–5. A trailing partial group would be kept as a shorter sheet.
            for (var i = 0; i * pagesPerSheet < files.Count; i++)
            {
                bag[-(i + 1)] = files.Skip(i * pagesPerSheet).Take(pagesPerSheet).ToArray();
            }
            return bag;
        }

        private static bool Fail(string message, bool showMessage)
        {
            if (showMessage)
            {
                MessageBox.Show(message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            return false;
        }
    }
}
