/*
 * Enters answer sheets into the local result store through EnterDal from three sources: pages from
 * a TWAIN scanner, a folder of image files, or the files behind rows in the error grid. Scanner
 * pages are saved and grouped into sheets in TransferImage, then queued on scanBackgroundWorker,
 * which enters them one at a time on its own thread. Folder and re-read runs go through
 * StartEnterOrReEnter, which enters up to six sheets at once and ends in StopEnterOrReEnter.
 * FormEnter_Activated must have set paper, parameter and both folders before any run, and
 * ValidateState checks this. The fields total and watch feed the speed figure, while isReading and
 * isScanning decide how each run stops.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using log4net;
using Newtonsoft.Json;
using Scan.Core;
using Scan.Core.Control;
using Scan.DataAccess;
using Scan.Model;
using Scan.UI.Code;
using Scan.UI.Control;
using TwainDotNet;
using TwainDotNet.TwainNative;
using TwainDotNet.WinFroms;

namespace Scan.UI
{
    public partial class FormEnter : Form
    {
        /// <summary>
        /// Every DAL is built from this token; it also supplies the name, project id and subject id
        /// used for folders and the default subject, plus the student map used to filter server
        /// errors.
        /// </summary>
        readonly Token currentToken;
        /// <summary>
        /// Times the current run for the speed figure and the finish message: started at scan
        /// start, restarted by folder and re-read runs, then stopped and reset in
        /// StopEnterOrReEnter.
        /// </summary>
        private readonly Stopwatch watch = new Stopwatch();
        private readonly ILog log = LogManager.GetLogger(typeof(FormEnter));
        readonly TemplateDal tmpDal;
        readonly EnterDal enterDal;
        readonly ServerDal serverDal;
        readonly ParameterDal paramDal;
        readonly ServerDal service;

        /// <summary>
        /// Sent to the server with the student download in tsBtnStudent_Click.
        /// </summary>
        public string Version
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// The DALs are created before InitializeComponent, so all of them exist before any
        /// designer-wired handler can fire.
        /// </summary>
        public FormEnter(Token user)
        {
            currentToken = user;
            tmpDal = new TemplateDal(currentToken);
            enterDal = new EnterDal(currentToken);
            serverDal = new ServerDal(currentToken);
            paramDal = new ParameterDal(currentToken);
            service = new ServerDal(currentToken);
            InitializeComponent();
        }

        /// <summary>
        /// Deserialized from the template's Context in FormEnter_Activated, and null when there is
        /// no template or the Context is empty. paper.Length is the number of pages per sheet, and
        /// it sizes both the scan cache and the folder grouping.
        /// </summary>
        Paper paper;
        Parameter parameter;
        Twain twain;
        ScanSettings scanSettings;
        Template template;

        /// <summary>
        /// Upper bound for the Parallel.ForEach in StartEnterOrReEnter.
        /// </summary>
        private const int MaxDegreeOfParallelism = 6;//处理录入的并发度
        /// <summary>
        /// True while a folder or re-read run is active. Parallel workers read it before each
        /// sheet; the stop button and StopEnterOrReEnter clear it.
        /// </summary>
        private bool isReading;
        /// <summary>
        /// True from a scan start until the scanner reports completion; RunWorkerCompleted uses it
        /// to decide whether to restart the worker.
        /// </summary>
        private bool isScanning;
        const string SaveFormat = "png";//扫描结果保存格式
        /// <summary>
        /// Count of sheets entered in the current run. The parallel path increments it with
        /// Interlocked, and the scan worker increments it directly.
        /// </summary>
        private int total;
        /// <summary>
        /// Built in FormEnter_Activated, ending in a backslash so that file names can be appended
        /// directly.
        /// </summary>
        private string scanFilePath;//原始文件
        private string saveFilePath;//小图文件
        /// <summary>
        /// SQL fragment passed to both paging queries; null shows every row. tsBtnFind_Click sets
        /// it, and it stays set until tsBtnRefresh_Click clears it.
        /// </summary>
        private string where = null;//查询条件
        /// <summary>
        /// Chosen at each scan start and used for every page that TransferImage saves.
        /// </summary>
        private bool compressImage;

        #region 扫描

        /// <summary>
        /// Does nothing until FormEnter_Activated has loaded a template parameter.
        /// </summary>
        private void tsBtnParameter_Click(object sender, EventArgs e)
        {
            if (parameter != null)
            {
                FormParamterSettings f = new FormParamterSettings(parameter);
                f.ShowDialog();
            }
        }

        /// <summary>
        /// The delete and folder removal run inside the loading control. Only the small-image
        /// folder (saveFilePath) is removed; the original scans in scanFilePath are left in place.
        /// The grids are reloaded afterwards.
        /// </summary>
        private void tsBtnClear_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("是否清空扫描结果？", "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                LoadingControl control = new LoadingControl(() =>
                {
                    enterDal.Delete("");
                    if (Directory.Exists(saveFilePath)) Directory.Delete(saveFilePath, true);
                });
                control.Run("正在清除数据、文件 ... ...");
                LoadNormalAndErrorData();
            }
        }

        /// <summary>
        /// Deletes only the rows whose flag is negative, then reloads both grids.
        /// </summary>
        private void tsBtnClearError_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("是否清除异常信息？", "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                enterDal.Delete("flag<0");
                LoadNormalAndErrorData();
            }
        }

        /// <summary>
        /// Three gates, checked in order. Index 0 is the default entry that SubjectInfoWithDefault
        /// adds, so the test &lt;= 0 rejects both that entry and no selection (-1). A structure
        /// mismatch lets the user clear results through tsBtnClear_Click, which asks again, but the
        /// method returns false either way, so the user has to start the run again.
        /// </summary>
        private bool ValidateState()
        {
            if (tsComboxSubject.SelectedIndex <= 0)
            {
                MessageBox.Show("请选择有效的科目", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (paper == null)
            {

                MessageBox.Show("当前模板无有效信息", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (!enterDal.CheckTableByPaper(paper, Convert.ToInt32(tsComboxSubject.ComboBox.SelectedValue)))
            {
                if (MessageBox.Show("识别结果与[客观题]或[选做题]结构不匹配，是否清除录入结果？", "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    tsBtnClear_Click(null, null);
                }
                return false;
            }
            return true;
        }


        //LoadData计时器
        private void loadDataTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The designer sets a 1000 ms interval and uses the form as SynchronizingObject, so
            // this reload runs on the UI thread once a second while the timer is on.
            LoadNormalAndErrorData();
        }

        /// <summary>
        /// The Twain instance and its two event hooks are created only once; later clicks reuse
        /// them and just reopen the source picker.
        /// </summary>
        private void tsBtnSelect_Click(object sender, EventArgs e)
        {
            if (twain == null)
            {
                twain = new Twain(new WinFormsWindowMessageHook(this));
                twain.TransferImage += TransferImage;
                twain.ScanningComplete += ScanningComplete;
            }
            twain.SelectSource();
        }

        /// <summary>
        /// Needs a valid state, a selected scanner and an OK from the settings dialog. The two
        /// settings blocks differ only in that the custom one passes Brightness and hides the
        /// driver and progress UI, while the other shows both and omits Brightness. fr.Rotation is
        /// parsed both as a Rotation and as an Orientation name, and duplex is on whenever a sheet
        /// has more than one page.
        /// </summary>
        private void tsBtnStartOrContinue_Click(object sender, EventArgs e)
        {//开始扫描
            if (ValidateState())
            {
                if (twain == null)
                {
                    MessageBox.Show("请选择您要使用的扫描仪", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                var fr = FormScanerSetting.Instance();
                if (fr.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        if (twain != null)
                        {
                            if (!fr.ShowTwainUI)
                            {
                                scanSettings = new ScanSettings
                                {
                                    UseAutoFeeder = true,
                                    UseDocumentFeeder = true,
                                    Rotation = new RotationSettings
                                    {
                                        RotationDirection = (Rotation)Enum.Parse(typeof(Rotation), fr.Rotation),
                                        AutomaticBorderDetection = true,
                                        AutomaticRotate = false,
                                    },
                                    Page = new PageSettings
                                    {
                                        Size = PageType.None,
                                        Orientation = (TwainDotNet.TwainNative.Orientation)Enum.Parse(
                                                                    typeof(TwainDotNet.TwainNative.Orientation), fr.Rotation)
                                    },
                                    Brightness = fr.Brightness,
                                    ShowTwainUi = fr.ShowTwainUI,
                                    ShowProgressIndicatorUi = false,
                                    ShouldTransferAllPages = true,
                                    UseDuplex = paper.Length > 1,
                                    FilterRed = fr.FilteringRed,
                                    Resolution = new ResolutionSettings() { Dpi = fr.DPI, ColourSetting = fr.ColorSetting },

                                };
                            }
                            else//采用扫描仪自带设置 无法自定义 有些扫描仪设置无效
                            {
                                scanSettings = new ScanSettings
                                {
                                    UseAutoFeeder = true,
                                    UseDocumentFeeder = true,

                                    Rotation = new RotationSettings
                                    {
                                        RotationDirection = (Rotation)Enum.Parse(typeof(Rotation), fr.Rotation),
                                        AutomaticBorderDetection = true,
                                        AutomaticRotate = false,
                                    },
                                    Page = new PageSettings
                                    {
                                        Size = PageType.None,
                                        Orientation = (TwainDotNet.TwainNative.Orientation)Enum.Parse(
                                                                    typeof(TwainDotNet.TwainNative.Orientation), fr.Rotation)
                                    },

                                    ShowTwainUi = true,
                                    ShowProgressIndicatorUi = true,
                                    ShouldTransferAllPages = true,
                                    UseDuplex = paper.Length > 1,
                                    FilterRed = fr.FilteringRed,
                                    Resolution = new ResolutionSettings() { Dpi = fr.DPI, ColourSetting = fr.ColorSetting },

                                };
                            }
                            // The table is initialised and the cache allocated in the same
                            // handler, after StartScanning returns.
                            twain.StartScanning(scanSettings);
                            watch.Start();
                            enterDal.InitTable(paper);
                            // Compression is used only for black-and-white scans and is off on OS
                            // version 5.1 (Windows XP); for example, on version 6.1 with
                            // BlackAndWhite it is on.
                            compressImage = scanSettings.Resolution.ColourSetting == ColorSetting.BlackAndWhite
                                                && (Environment.OSVersion.Version.Major != 5 ||
                                                    Environment.OSVersion.Version.Minor != 1);
                            //输出原始文件文件夹
                            if (!Directory.Exists(scanFilePath)) Directory.CreateDirectory(scanFilePath);
                            // One slot per page of a sheet, filled by TransferImage in page order.
                            cacheImage = new PaperImage[paper.Length];//一次性扫描的pater列表
                            // Set to the number of pages per sheet for this scan.
                            scanBackgroundWorker.DoWorkCount = paper.Length;
                            // A worker still draining a previous run keeps that run's cancel flag:
                            // while this scan is on, RunWorkerCompleted starts it again.
                            isScanning = true;
                            if (!scanBackgroundWorker.IsBusy)
                            {
                                // A new run: its speed figure counts its own sheets, not an earlier
                                // run's.
                                total = 0;
                                scanBackgroundWorker.RunWorkerAsync();
                            }
                        }
                    }
                    catch (TwainException ex)
                    {
                        MessageBox.Show(ex.Message);
                        Enabled = true;
                    }
                }
            }
        }

        void ScanningComplete(object sender, ScanningCompleteEventArgs args)
        {
            // Cancelling only asks DoWork to finish once its queue is empty; the run ends
            // (StopEnterOrReEnter) when the worker has ended.
            isScanning = false;
            scanBackgroundWorker.CancelAsync();
        }

        PaperImage[] cacheImage;
        int cacheIndex = 0;

        /// <summary>
        /// Example with paper.Length 2: the first page is saved to slot 0 and cacheIndex becomes 1;
        /// the second page fills slot 1, which equals endIndex, so both files are queued in order
        /// and cacheIndex returns to 0. With paper.Length 1, endIndex is 0, so every page is queued
        /// at once and none is dropped.
        /// </summary>
        void TransferImage(object sender, TransferImageEventArgs args)
        {
            int count = paper.Length;
            int endIndex = count - 1;
            // A sheet is only queued once all paper.Length pages have arrived. If the scanner
            // reports its last page while the set is still incomplete, the pages gathered so far
            // are dropped by resetting the index, and this final image is disposed unsaved.
            if (!args.ContinueScanning && cacheIndex != endIndex)
            {//文件没有扫描满 丢弃
                cacheIndex = 0;
                args.Image.Dispose();
            }
            else
            {
                DateTime keyTime = DateTime.Now;
                // The key is the day of the month, hours, minutes, seconds and milliseconds of
                // arrival; it names the .tif file and is queued with it.
                string key = keyTime.ToString("ddHHmmssfff");
                string tmpFile = scanFilePath + key + ".tif";
                args.Image.SaveWithCompress(tmpFile, compressImage);
                args.Image.Dispose();
                cacheImage[cacheIndex] = new PaperImage() { Key = keyTime, File = tmpFile };

                if (cacheIndex == endIndex)
                {
                    for (int i = 0; i < cacheImage.Length; i++)
                    {
                        scanBackgroundWorker.Add(cacheImage[i].Key, cacheImage[i].File);
                    }
                    cacheIndex = 0;
                }
                else
                {
                    cacheIndex++;
                }
            }

            // Reloading and repainting after each page keeps the grids and the speed figure
            // current during the scan.
            LoadNormalAndErrorData();
            Refresh();
        }

        /// <summary>
        /// Only the parallel entry loop reads isReading; the scan worker is governed by isScanning
        /// and its cancel flag.
        /// </summary>
        private void tsBtnStop_Click(object sender, EventArgs e)
        {
            isReading = false;
        }

        /// <summary>
        /// The sender is the inner DataGridViewEx, and its parent pager's Name picks the viewer
        /// mode: 0 for dgvNormal, 1 for the other grid. Cell names are the grid name plus a suffix.
        /// After the viewer closes, the grids reload and the same row index is selected again
        /// through its first visible cell, if that row still exists.
        /// </summary>
        private void dgv_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex == -1) return;
            var dv = sender as DataGridViewEx;
            int type = dv.Parent.Name == "dgvNormal" ? 0 : 1;
            var id = dv.Rows[e.RowIndex].Cells[dv.Name + "Id"].Value.ToString();
            var file = dv.Rows[e.RowIndex].Cells[dv.Name + "文件"].Value.ToString();
            var name = dv.Rows[e.RowIndex].Cells[dv.Name + "姓名"].Value.ToString();
            int rowIndex = e.RowIndex;
            FormViewer f = new FormViewer(currentToken, id, name, file, paper, parameter, saveFilePath, SaveFormat, type);
            f.ShowDialog();

            LoadNormalAndErrorData();
            if (dv.Rows.Count > rowIndex)
            {
                var cell = dv.Rows[rowIndex].Cells.Cast<DataGridViewCell>().FirstOrDefault(x => x.Visible);
                if (cell != null) dv.CurrentCell = cell;
            }
        }

        /// <summary>
        /// The files are flattened out of Common's groups, files already entered are removed, and
        /// the rest are regrouped by FilterImageBag. For example, 6 files making 3 two-page sheets,
        /// with one sheet already entered, leave 4 files to regroup. When FileStrings returns
        /// false, this method returns without a message of its own.
        /// </summary>
        private void tsBtnFile_Click(object sender, EventArgs e)
        {
            if (ValidateState())
            {
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    Dictionary<string, List<string>> bag = new Dictionary<string, List<string>>();
                    //检查文件是否合法
                    if (!Common.FileStrings(dialog.SelectedPath, paper.Length, ref bag, true))
                    {
                        return;
                    }
                    List<string> files = new List<string>();
                    foreach (var fs in bag.Values)
                    {
                        files.AddRange(fs);
                    }
                    //已经录入的文件
                    List<string> existFiles = enterDal.GetCurrentFileString();
                    //过滤掉已经录入图片
                    if (existFiles != null)
                        files = (from x in files where !existFiles.Contains(x) select x).ToList();
                    if (files.Count == 0)
                    {
                        MessageBox.Show("此文件夹已录入", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                    var filtrBag = Common.FilterImageBag(files, paper.Length);
                    StartEnterOrReEnter(filtrBag);
                }
            }
        }

        /// <summary>
        /// The speed is sheets per minute: total / elapsed ms * 60000. For example, 30 sheets in
        /// 90000 ms gives 20. The test on elapsed time prevents a division by zero before any run
        /// has timed anything. Each LoadingData call pulls a page through the matching EventPaging
        /// handler.
        /// </summary>
        private void LoadNormalAndErrorData()
        {
            //刷新数据
            if (watch.ElapsedMilliseconds > 0)
            {
                var time = watch.ElapsedMilliseconds;
                int speed = Convert.ToInt32((Convert.ToDouble(total) / time) * 1000 * 60);
                lSpeed.Text = speed.ToString();
            }
            dgvNormal.LoadingData();
            dgvError.LoadingData();
        }

        #endregion

        #region 重新识别
        /// <summary>
        /// Takes the rows currently held by the error grid. Each Id is the dictionary key, and
        /// GetOrAdd keeps the first file list if an Id appears twice. The key is passed on to
        /// Enter, whereas scanned sheets pass 0.
        /// </summary>
        private void tsBtnReRead_Click(object sender, EventArgs e)
        {
            if (dgvError.GridView.Rows.Count == 0) return;
            if (ValidateState())
            {//文件处理逻辑
                ConcurrentDictionary<int, string[]> bag = new ConcurrentDictionary<int, string[]>();
                foreach (DataGridViewRow row in dgvError.GridView.Rows)
                {
                    int id = int.Parse(row.Cells[dgvError.GridView.Name + "Id"].Value.ToString());
                    string files = row.Cells[dgvError.GridView.Name + "文件"].Value.ToString();
                    bag.GetOrAdd(id, files.Split(';'));
                }
                StartEnterOrReEnter(bag);
            }
        }

        /// <summary>
        /// Runs on the UI thread: it disables the start buttons, starts the once-a-second reload
        /// and resets the counters and the progress bar, sized to the number of sheets. The
        /// parallel loop runs in a task off the UI thread. A sheet that throws is recorded through
        /// EnterError with its files joined by ';' and logged, and the loop goes on. The
        /// continuation always calls StopEnterOrReEnter, even when the task faulted.
        /// </summary>
        private void StartEnterOrReEnter(ConcurrentDictionary<int, string[]> bag)
        {
            tsBtnSelect.Enabled = false;
            tsBtnStart.Enabled = false;
            tsBtnReRead.Enabled = false;
            tsBtnFile.Enabled = false;
            tsBtnClear.Enabled = false;
            tslbMsg.Text = "正在录入......";
            loadDataTimer.Start();
            isReading = true;
            watch.Restart();
            enterDal.InitTable(paper);
            total = 0;
            tspbEnter.Maximum = bag.Count;
            tspbEnter.Value = 0;
            Task.Factory.StartNew(() =>
            {

                // The stop flag is read before each sheet. state.Stop keeps further sheets from
                // starting, and the sheet that saw the flag is not entered either. Each sheet
                // gets its own clone of paper because up to six run at once.
                Parallel.ForEach(bag, new ParallelOptions { MaxDegreeOfParallelism = MaxDegreeOfParallelism },
                                 (item, state) =>
                                 {
                                     try
                                     {
                                         if (!isReading)
                                         {
                                             state.Stop();
                                             return;
                                         }
                                         enterDal.Enter(paper.Clone(), parameter, item.Value, saveFilePath, item.Key);
                                         Interlocked.Increment(ref total);
                                         Invoke(new Action(() =>
                                         {
                                             // A scan's worker still entering its sheets adds to
                                             // total too: the bar stops at its end, or the sheet
                                             // would be marked unreadable.
                                             tspbEnter.Value = Math.Min(total, tspbEnter.Maximum);
                                         }));
                                     }
                                     catch (Exception ex)
                                     {
                                         // Files are joined back with ';', the same separator that
                                         // tsBtnReRead_Click splits on.
                                         enterDal.EnterError(string.Join(";", item.Value));
                                         log.Error(string.Format("Value:{0} \r\n Error:{1} \r\n", string.Join(";", item.Value), ex));
                                     }
                                 });
            }
               ).ContinueWith(task =>
               {
                   if (task.Exception != null) log.Error("TaskException：" + task.Exception.ToString());
                   StopEnterOrReEnter();
               });
        }

        /// <summary>
        /// Restores the buttons, clears isReading and stops both the watch and the timer before the
        /// message is built. The message shows whole seconds, so 125400 ms shows as 125.
        /// EnterEndFix runs before the last reload.
        /// </summary>
        private void StopEnterOrReEnter()
        {
            // This is called from worker threads and at the scan worker's end. Invoke throws once the
            // window handle is gone, so nothing is marshalled after the form has closed.
            if (IsHandleCreated)
            {
                Invoke(new Action(() =>
                                      {
                                          tsBtnSelect.Enabled = true;
                                          tsBtnStart.Enabled = true;
                                          tsBtnReRead.Enabled = true;
                                          tsBtnFile.Enabled = true;
                                          tsBtnClear.Enabled = true;
                                          isReading = false;
                                          watch.Stop();
                                          loadDataTimer.Stop();
                                          tslbMsg.Text = "完成耗时：" + (watch.ElapsedMilliseconds / 1000) + "秒";
                                          watch.Reset();
                                          enterDal.EnterEndFix();
                                          LoadNormalAndErrorData();
                                      }));
            }
        }
        #endregion

        #region 导出异常
        /// <summary>
        /// The file lists come from GetErrorExport and are zipped off the UI thread into the
        /// ImageError folder under the start-up path. When zipping succeeds, the button is
        /// re-enabled and the user picks where the archive is copied, overwriting any file there.
        /// If the dialog is cancelled, the zip stays in ImageError.
        /// </summary>
        private void tsBtnExport_Click(object sender, EventArgs e)
        {
            if (dgvError.GridView.Rows.Count == 0) return;
            tsBtnExport.Enabled = false;
            var files = enterDal.GetErrorExport().Rows.Cast<DataRow>().Select(x => x["文件"].ToString().Split(';')).ToList();//异常文件
            string savePath = Application.StartupPath + "\\ImageError\\";
            string zipName = "异常图片.zip";
            Task.Factory.StartNew(() =>
            {
                NPOIHelper.Zip(savePath, zipName, files);
            }
             ).ContinueWith(task =>
             {
                 if (task.IsFaulted)
                 {
                     Invoke(new Action(() =>
                     {
                         tsBtnExport.Enabled = true;
                         MessageBox.Show(task.Exception.ToString());
                     }));
                 }
                 else
                 {
                     Invoke(new Action(() =>
                     {
                         Invoke(new Action(() =>
                         {
                             tsBtnExport.Enabled = true;
                         }));
                         SaveFileDialog exportFile = new SaveFileDialog { Filter = "ZIP(*.zip)|*.zip", FileName = "异常图片" };
                         if (exportFile.ShowDialog() != DialogResult.OK) return;
                         //压缩文件

                         File.Copy(savePath + zipName, exportFile.FileName, true);
                         MessageBox.Show("导出完成", "结果", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                     }
                         ));
                 }
             });

        }
        #endregion

        #region 从Grid中删除记录

        /// <summary>
        /// cmsRight.Tag holds the pager that opened the menu, as set in cmsRight_Opening. The Ids
        /// of the selected rows go to DeleteSelected as one comma-joined list; with no rows
        /// selected, nothing is deleted.
        /// </summary>
        private void tsBtnDelete_Click(object sender, EventArgs e)
        {
            DataGridViewEx dgv = (cmsRight.Tag as GridViewPager).GridView;
            var rows = dgv.SelectedRows.Cast<DataGridViewRow>().Select(x => x.Cells[dgv.Name + "Id"].Value.ToString()).ToArray();
            if (rows.Length == 0) return;
            enterDal.DeleteSelected(string.Join(",", rows));
            LoadNormalAndErrorData();
        }

        /// <summary>
        /// Both grids share this menu, so the control that opened it is stored here for
        /// tsBtnDelete_Click.
        /// </summary>
        private void cmsRight_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ContextMenuStrip ms = sender as ContextMenuStrip;
            cmsRight.Tag = ms.SourceControl;
        }
        #endregion

        #region 远程文件
        /// <summary>
        /// The reload timer is started before the server load and stopped after Run returns.
        /// </summary>
        private void tsBtnDownload_Click(object sender, EventArgs e)
        {
            FormDownload f = new FormDownload(currentToken);
            if (f.ShowDialog() == DialogResult.OK)
            {
                int errorFlag = f.ErrorFlag;
                bool downloadImg = f.DownloadImg;
                loadDataTimer.Start();
                LoadingControl control = new LoadingControl(() =>
                {
                    serverDal.GetScanInfo(errorFlag, downloadImg);
                });
                control.Run("加载服务端数据 ... ...");
                loadDataTimer.Stop();
            }
        }
        #endregion

        #region 功能扩展按钮

        /// <summary>
        /// The filter matches the entered text anywhere in ExamCode or Name, and it applies to both
        /// grids until refresh.
        /// </summary>
        private void tsBtnFind_Click(object sender, EventArgs e)
        {
            //查询功能
            FormSearch f = new FormSearch();
            if (f.ShowDialog() == DialogResult.OK)
            {
                if (f.FieldName == "考号")
                {
                    where = " ExamCode LIKE '%" + EscapeSqlValue(f.FieldValue) + "%'";
                }
                else
                {
                    where = " `Name` LIKE '%" + EscapeSqlValue(f.FieldValue) + "%'";
                }
                LoadNormalAndErrorData();
            }
        }

        /// <summary>
        /// Removes backslashes and doubles single quotes, so a value like O'Ne\il becomes O''Neil.
        /// A null or empty value is returned unchanged.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            if (string.IsNullOrEmpty(value)) return value;
            return value.Replace("\\", "").Replace("'", "''");
        }

        /// <summary>
        /// DeleteRepeated does the removal in EnterDal; the prompt tells the user that the first
        /// record of each repeated exam code is kept.
        /// </summary>
        private void tsBtnDel_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("系统默认只保留重复考号信息中第一条，是否批量删除重复考号？", "自行核对考号", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                enterDal.DeleteRepeated();
                LoadNormalAndErrorData();
            }
        }

        #endregion

        /// <summary>
        /// Runs on every activation. It rebinds the subject list, selects the subject from the
        /// token and, unless the default entry (value 0) is selected, rebuilds both folder paths
        /// from the start-up path, token name, project id and subject text. It then reloads the
        /// template and parameter. When AutoStudentInfo is set, it also syncs with the server each
        /// time the form is activated.
        /// </summary>
        private void FormEnter_Activated(object sender, EventArgs e)
        {
            if (tsComboxSubject.ComboBox == null) return;
            tsComboxSubject.ComboBox.DisplayMember = "Name";
            tsComboxSubject.ComboBox.ValueMember = "Id";
            tsComboxSubject.ComboBox.DataSource = tmpDal.SubjectInfoWithDefault();

            //根据登录界面的科目值默认选择相应的科目
            tsComboxSubject.ComboBox.SelectedValue = currentToken.SubjectId;

            if (tsComboxSubject.ComboBox.SelectedValue.ToString() != "0")
            {
                scanFilePath = string.Format("{0}\\Picture_Scan\\{1}_{2}_{3}\\", Application.StartupPath, currentToken.Name, currentToken.ProjectId,
                                     tsComboxSubject.Text);
                saveFilePath = string.Format("{0}\\Picture_Save\\{1}_{2}_{3}\\", Application.StartupPath, currentToken.Name, currentToken.ProjectId, tsComboxSubject.Text);
                //加载模版信息
                template = tmpDal.GetModel();
                if (template == null) paper = null;
                else
                {
                    if (string.IsNullOrEmpty(template.Context)) paper = null;
                    else paper = JsonConvert.DeserializeObject<Paper>(template.Context);
                }
                parameter = tmpDal.GetTemplateParameter();
            }

            //同步获取一次异常
            if (paramDal.GetParameter().AutoStudentInfo)
            {
                LoadingControl control = new LoadingControl(() => { serverDal.LoadError(); });
                control.Run("正在同步学生、异常信息 ... ...");
            }

            LoadNormalAndErrorData();
        }

        /// <summary>
        /// Paging callback for the normal grid; it applies the current where filter.
        /// </summary>
        DataTable dgvNormal_EventPaging(int pageIndex, int pageSize, out int totalCount)
        {
            return enterDal.GetNormal(pageIndex, pageSize, out totalCount, where);
        }

        /// <summary>
        /// Same as the normal grid's callback, but reads the error rows.
        /// </summary>
        DataTable dgvError_EventPaging(int pageIndex, int pageSize, out int totalCount)
        {
            return enterDal.GetError(pageIndex, pageSize, out totalCount, where);
        }

        /// <summary>
        /// The server rows are kept only when their ExamCode is in the token's student map; with no
        /// match, Clone keeps the columns but no rows. InitTable runs before any row is loaded. The
        /// rows are then loaded one by one in a task, with the loader's counter updated through
        /// Invoke. The continuation closes the loader and reloads the grids whether or not a row
        /// failed.
        /// </summary>
        private void tsbtnError_Click(object sender, EventArgs e)
        {
            DataTable dataTable = new DataTable();
            //加载服务端异常数据
            LoadingControl control = new LoadingControl(() =>
                                                        {
                                                            dataTable = serverDal.GetError2();
                                                            if (dataTable.Rows.Count > 0)
                                                            {
                                                                //排除不同团区数据
                                                                var rows =
                                                                    dataTable.Rows.Cast<DataRow>().Where(
                                                                        x =>
                                                                        currentToken.Students.ContainsKey(
                                                                            x["ExamCode"].ToString())).ToList();
                                                                dataTable = rows.Count > 0 ? rows.CopyToDataTable() : dataTable.Clone();
                                                            }
                                                        });
            control.Run("正在加载异常数据... ...");
            //加载文件和学生数据
            if (dataTable.Rows.Count > 0)
            {
                enterDal.InitTable(paper);
                int times = 0;
                var load = new LoadingControl(null);
                load.Msg(string.Format("正在加载异常数据 {0}/{1} ... ...", times, dataTable.Rows.Count));
                load.Show();
                Task.Factory.StartNew(() =>
                                      {
                                          foreach (DataRow item in dataTable.Rows)
                                          {
                                              serverDal.LoadErrorData(item, template.Path);
                                              times++;
                                              Invoke(new Action(() =>
                                                              {
                                                                  load.Msg(string.Format("正在加载异常数据 {0}/{1} ... ...", times, dataTable.Rows.Count));
                                                              }));
                                          }
                                      }).ContinueWith(task => Invoke(
                                                                  new Action(() =>
                                                                             {
                                                                                 load.Close();
                                                                                 load.Dispose();
                                                                                 LoadNormalAndErrorData();
                                                                                 // A row that failed to load ends the loading: say so.
                                                                                 if (task.IsFaulted) MessageBox.Show(task.Exception.ToString());
                                                                             })));
            }
        }

        /// <summary>
        /// Clears the search filter so that both grids show every row again.
        /// </summary>
        private void tsBtnRefresh_Click(object sender, EventArgs e)
        {
            where = null;
            LoadNormalAndErrorData();
        }

        /// <summary>
        /// Downloads students first, then errors, both inside one loading control.
        /// </summary>
        private void tsBtnStudent_Click(object sender, EventArgs e)
        {//获取服务端学生信息
            LoadingControl control = new LoadingControl(() =>
                                                        {
                                                            serverDal.LoadStudent(Version);
                                                            serverDal.LoadError();
                                                        });//加载服务端特殊学生信息
            control.Run("正在同步学生、异常信息 ... ...");
        }

        #region 扫描处理逻辑

        /// <summary>
        /// Keeps looping after cancellation until the queue is empty, so sheets that are already
        /// queued are still entered. The shared paper is used without cloning because this worker
        /// enters one sheet at a time. A null result means no sheet is ready yet, and the loop
        /// checks again.
        /// </summary>
        private void scanBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            while (!scanBackgroundWorker.CancellationPending || scanBackgroundWorker.HasFile)
            {
                string[] files = scanBackgroundWorker.GetPaperFiles();
                if (files != null)
                {
                    try
                    {
                        enterDal.Enter(paper, parameter, files, saveFilePath, 0);
                        total++;
                    }
                    catch (Exception ex)
                    {
                        enterDal.EnterError(string.Join(";", files));
                        log.Error(string.Format("Scan-File:{0} \r\n Scan-Excption:{1} \r\n",
                                                string.Join(";", files), ex));
                    }
                }
            }
        }

        /// <summary>
        /// RunWorkerAsync is allowed here because the worker is no longer busy when this event is
        /// raised. A restart with the scan over is cancelled at once, so the worker drains its
        /// queue and ends. Once nothing remains, the method only reloads if a folder run is active
        /// or the watch is not running; otherwise it ends the run.
        /// </summary>
        private void scanBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A worker that ended while a scan is on (it kept the last scan's cancel flag), or before
            // the last sheets reached its queue, runs again, so that every scanned sheet is entered
            // before the run ends.
            if (isScanning || scanBackgroundWorker.HasFile)
            {
                scanBackgroundWorker.RunWorkerAsync();
                if (!isScanning) scanBackgroundWorker.CancelAsync();
                return;
            }
            // A folder run started meanwhile ends the run itself (its end stops the watch).
            if (isReading || !watch.IsRunning) Invoke(new Action(LoadNormalAndErrorData));
            else StopEnterOrReEnter();
        }

        #endregion
    }
}
