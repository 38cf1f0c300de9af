/*
 * A Windows Forms screen that enters answer-sheet images into local storage, either from a TWAIN
 * scanner or from a chosen folder, and shows the results in a normal grid and an error grid. A
 * scan runs in three steps: TransferImage saves each page, groups paper.Length pages into one
 * sheet and queues the sheet; scanBackgroundWorker enters queued sheets one at a time;
 * ScanningComplete and RunWorkerCompleted end the run once the queue is drained. Folder and
 * re-read runs instead go through StartEnterOrReEnter, which enters sheets in parallel and ends
 * through StopEnterOrReEnter. Both paths share total, watch and the isReading and isScanning
 * flags, which drive the speed label and decide which path ends a run. The subject, template,
 * paper layout and image folders are loaded again each time the form is activated.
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
using TwainDotNet.WinFroms;

namespace Scan.UI
{
    public partial class FormEnter2 : Form
    {
        /// <summary>
        /// Token of the signed-in user; every data-access object below is built from it, and its
        /// name, project and subject name the image folders.
        /// </summary>
        private readonly Token currentToken;
        private readonly TemplateDal tmpDal;
        private readonly EnterDal enterDal;
        private readonly ServerDal serverDal;
        private readonly ParameterDal paramDal;
        private readonly ServerDal service;
        /// <summary>
        /// Page layout deserialized from the template's JSON in FormEnter2_Activated; null when
        /// there is no template or its context is empty, which ValidateState rejects.
        /// </summary>
        private Paper paper;
        /// <summary>
        /// Recognition parameters for the template, loaded on activation and passed to every Enter
        /// call and to the viewer and settings dialogs.
        /// </summary>
        private Parameter parameter;
        /// <summary>
        /// Created on the first scanner selection and kept, so its TransferImage and
        /// ScanningComplete handlers are attached only once.
        /// </summary>
        private Twain twain;
        private ScanSettings scanSettings;
        private Template template;
        /// <summary>
        /// Upper bound on how many sheets a folder or re-read run enters at the same time.
        /// </summary>
        private const int MaxDegreeOfParallelism = 6;
        /// <summary>
        /// Times the current run for the speed label and the end message: a scan starts it, a
        /// folder or re-read run restarts it, and StopEnterOrReEnter stops and resets it.
        /// </summary>
        private Stopwatch watch = new Stopwatch();
        /// <summary>
        /// True while a folder or re-read run is going; the Stop button and StopEnterOrReEnter
        /// clear it, and the parallel loop checks it before each sheet.
        /// </summary>
        private bool isReading = false;
        /// <summary>
        /// True from the start of a scan until the scanner reports completion; RunWorkerCompleted
        /// uses it to decide whether the worker must run again.
        /// </summary>
        private bool isScanning = false;
        private readonly ILog log = LogManager.GetLogger(typeof(FormEnter));
        private const string SaveFormat = "png";
        /// <summary>
        /// Number of sheets entered in the current run; speed is this count divided by the watch's
        /// time.
        /// </summary>
        private int total = 0;

        /// <summary>
        /// Folder where scanned pages are written as TIFF files before they are entered.
        /// </summary>
        private string scanFilePath; // 扫描文件保存目录  
        /// <summary>
        /// Folder handed to Enter and to the viewer for saved images; the clear action deletes it
        /// with all contents.
        /// </summary>
        private string saveFilePath;
        /// <summary>
        /// Search filter passed to both paging queries; null lists every row.
        /// </summary>
        private string where;

        /// <summary>
        /// Set per scan: pages are saved compressed only for black-and-white scans and not on
        /// Windows version 5.1.
        /// </summary>
        private bool compressImage = false;

        /// <summary>
        /// Version of the running assembly, sent to the server when students are loaded by hand.
        /// </summary>
        public string Version => Assembly.GetExecutingAssembly().GetName().Version.ToString();

        public FormEnter2(Token user)
        {
            // The data-access objects are built before InitializeComponent, so they already exist
            // when designer-wired events fire.
            currentToken = user;
            tmpDal = new TemplateDal(this.currentToken);
            enterDal = new EnterDal(this.currentToken);
            serverDal = new ServerDal(this.currentToken);
            paramDal = new ParameterDal(this.currentToken);
            service = new ServerDal(this.currentToken);
            InitializeComponent();
        }

        private void tsBtnParameter_Click(object sender, EventArgs e)
        {
            // The parameter is loaded only on activation with a valid subject, so before that the
            // button does nothing.
            if (parameter != null)
            {
                var form = new FormParamterSettings(parameter);
                form.ShowDialog();
            }
        }

        private void tsBtnClear_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(@"是否清空扫描结果？", @"询问", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The deletion runs inside a LoadingControl; the grids are reloaded only after Run
                // returns.
                var waitProgressBox = new LoadingControl(() =>
                {
                    this.enterDal.Delete("");
                    if (Directory.Exists(this.saveFilePath))
                    {
                        // Recursive delete: every saved image of this user, project and subject is
                        // removed, not just the folder.
                        Directory.Delete(this.saveFilePath,true);
                    }
                });
                waitProgressBox.Run("正在清除数据、文件 ... ...");
                this.LoadNormalAndErrorData();
            }
        }

        private void tsBtnClearError_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(@"是否清除异常信息？", @"询问", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Removes only rows whose flag is below zero, leaving the other entered rows in
                // place.
                this.enterDal.Delete("flag<0");
                this.LoadNormalAndErrorData();
            }
        }

        /// <summary>
        /// Gate for scanning, folder entry and re-reading: returns true only when a real subject, a
        /// paper layout and a matching result table are present, and shows a message on each
        /// failure.
        /// </summary>
        private bool ValidateState()
        {
            // Index 0 is the default entry that SubjectInfoWithDefault adds, so it counts as no
            // subject.
            if (this.tsComboxSubject.SelectedIndex <= 0)
            {
                MessageBox.Show(@"请选择有效的科目", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            if (this.paper == null)
            {
                MessageBox.Show(@"当前模板无有效信息", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // When the stored result table does not fit the current paper, the user may clear the
            // results, but the run is refused either way and must be started again.
            if (!this.enterDal.CheckTableByPaper(this.paper, Convert.ToInt32(this.tsComboxSubject.ComboBox.SelectedValue)))
            {
                if (MessageBox.Show(@"识别结果与[客观题]或[选做题]结构不匹配，是否清除录入结果？", "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    tsBtnClear_Click(null, null);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// The timer's SynchronizingObject is this form, so this runs on the UI thread once a
        /// second while a run or download is active.
        /// </summary>
        private void loadDataTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            LoadNormalAndErrorData();
        }

        private void tsBtnSelect_Click(object sender, EventArgs e)
        {
            if (twain == null)
            {
                twain = new Twain(new WinFormsWindowMessageHook(this));
                this.twain.TransferImage += TransferImage;
                this.twain.ScanningComplete += ScanningComplete;
            }
            // Opens the source picker every click; the chosen source is kept by the Twain instance
            // for StartScanning.
            this.twain.SelectSource();
        }

        /// <summary>
        /// Starts a scanner run after validation and the settings dialog; the images then arrive
        /// through TransferImage on the UI thread.
        /// </summary>
        private void tsBtnStartOrContinue_Click(object sender, EventArgs e)
        {
            if (this.ValidateState())
            {
                if (this.twain == null)
                {
                    MessageBox.Show(@"请选择您要使用的扫描仪", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                var settingForm = FormScanerSetting.Instance();
                if (settingForm.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        if (this.twain != null)
                        {
                            // The two settings blocks differ only in Brightness, which is set only
                            // when the TWAIN dialog is hidden, and in whether the progress
                            // indicator is shown.
                            if (!settingForm.ShowTwainUI)
                            {
                                // Duplex is asked for whenever a sheet has more than one page;
                                // both rotation and page orientation are parsed from the same
                                // setting string, so it must name a member of both enums.
                                this.scanSettings = new ScanSettings
                                {
                                    UseAutoFeeder = true,
                                    UseDocumentFeeder = true,
                                    Rotation = new RotationSettings
                                    {
                                        RotationDirection = (Rotation)Enum.Parse(typeof(Rotation), settingForm.Rotation),
                                        AutomaticBorderDetection = true,
                                        AutomaticRotate = false
                                    },
                                    Page = new PageSettings
                                    {
                                        Size = TwainDotNet.TwainNative.PageType.None,
                                        Orientation = (TwainDotNet.TwainNative.Orientation)Enum.Parse(typeof(TwainDotNet.TwainNative.Orientation), settingForm.Rotation)
                                    },
                                    Brightness = settingForm.Brightness,
                                    ShowTwainUi = settingForm.ShowTwainUI,
                                    ShowProgressIndicatorUi = false,
                                    ShouldTransferAllPages = true,
                                    UseDuplex = this.paper.Length > 1,
                                    FilterRed = settingForm.FilteringRed,
                                    Resolution = new ResolutionSettings
                                    {
                                        Dpi = settingForm.DPI,
                                        ColourSetting = settingForm.ColorSetting
                                    }
                                };
                            }
                            else
                            {
                                this.scanSettings = new ScanSettings
                                {
                                    UseAutoFeeder = true,
                                    UseDocumentFeeder = true,
                                    Rotation = new RotationSettings
                                    {
                                        RotationDirection = (Rotation)Enum.Parse(typeof(Rotation), settingForm.Rotation),
                                        AutomaticBorderDetection = true,
                                        AutomaticRotate = false
                                    },
                                    Page = new PageSettings
                                    {
                                        Size = TwainDotNet.TwainNative.PageType.None,
                                        Orientation = (TwainDotNet.TwainNative.Orientation)Enum.Parse(typeof(TwainDotNet.TwainNative.Orientation), settingForm.Rotation)
                                    },
                                    ShowTwainUi = true,
                                    ShowProgressIndicatorUi = true,
                                    ShouldTransferAllPages = true,
                                    UseDuplex = this.paper.Length > 1,
                                    FilterRed = settingForm.FilteringRed,
                                    Resolution = new ResolutionSettings
                                    {
                                        Dpi = settingForm.DPI,
                                        ColourSetting = settingForm.ColorSetting
                                    }
                                };
                            }
                             
                            this.twain.StartScanning(this.scanSettings);

                            // Start, not Restart: time adds to any elapsed time not yet reset by
                            // StopEnterOrReEnter.
                            this.watch.Start();

                            // Prepares the result table for this paper before any queued sheet is
                            // entered by the worker.
                            this.enterDal.InitTable(this.paper);

                            this.compressImage = this.scanSettings.Resolution.ColourSetting == ColorSetting.BlackAndWhite &&
                                                 !(Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor == 1);

                            // Pages are saved into this folder by TransferImage, so it has to
                            // exist before the first page arrives.
                            if (!Directory.Exists(this.scanFilePath))
                            {
                                Directory.CreateDirectory(this.scanFilePath);
                            }
                            // A fresh buffer of one slot per page of the sheet; the worker is told
                            // how many files make up one sheet.
                            cacheImage = new PaperImage[paper.Length];
                            scanBackgroundWorker.DoWorkCount = paper.Length;
                            // RunWorkerAsync throws if the worker is already running. A worker still
                            // draining a previous run keeps that run's cancel flag: while this scan is
                            // on, RunWorkerCompleted starts it again.
                            this.isScanning = true;
                            if (!scanBackgroundWorker.IsBusy)
                            {
                                // A new run: its speed figure counts its own sheets, not an earlier
                                // run's.
                                this.total = 0;
                                scanBackgroundWorker.RunWorkerAsync();
                            }
                        }
                    }
                    catch (TwainException exception)
                    {
                        // A TWAIN failure only shows its message; no flags have been set when
                        // StartScanning throws.
                        MessageBox.Show(exception.Message);
                        this.Enabled = true;
                    }
                }
            }
        }
        /// <summary>
        /// Raised by the Twain instance once the source has no more pages or the scan is stopped.
        /// </summary>
        private void ScanningComplete(object sender, ScanningCompleteEventArgs args)
        {
            // CancelAsync only requests a stop; the DoWork loop drains the queue first, and the run
            // ends (StopEnterOrReEnter) when the worker has ended.
            this.isScanning = false;
            scanBackgroundWorker.CancelAsync();
        }

        /// <summary>
        /// Pages of the sheet being scanned, one slot per page, filled in scanner order.
        /// </summary>
        private PaperImage[] cacheImage;
        /// <summary>
        /// Slot for the next page; returns to 0 after each full sheet and after a dropped partial
        /// sheet.
        /// </summary>
        private int cacheIndex = 0;
        /// <summary>
        /// Saves each page, fills the sheet buffer and queues a complete sheet. With a two-page
        /// paper, len is 1: the first page goes to slot 0 and cacheIndex becomes 1; the second
        /// fills slot 1, both files are queued in slot order, and cacheIndex returns to 0.
        /// </summary>
        private void TransferImage(object sender, TransferImageEventArgs args)
        {
            var len = paper.Length-1;
            // When the source reports no further pages and this image would not be the last page
            // of a sheet, the image is disposed unsaved and the buffer restarts at slot 0. Pages of
            // an unfinished sheet are never queued.
            if (!args.ContinueScanning && cacheIndex != len)
            {
                cacheIndex = 0;
                args.Image.Dispose();
            }
            else
            {
                var dt = DateTime.Now;
                // The file name is the day, time and milliseconds of arrival, written into
                // scanFilePath.
                var key = dt.ToString("ddHHmmssfff");
                var file = scanFilePath + key + ".tif";
                // The image is disposed right after saving; only the file path is kept for the
                // worker.
                args.Image.SaveWithCompress(file, compressImage);
                args.Image.Dispose();
                cacheImage[cacheIndex] = new PaperImage()
                {
                    Key = dt,
                    File = file
                };
                if (cacheIndex == len)
                {
                    // Queued in slot order, so the worker gets the sheet's pages in the order they
                    // were scanned.
                    for (int i = 0; i < cacheImage.Length; i++)
                    {
                        scanBackgroundWorker.Add(cacheImage[i].Key,cacheImage[i].File);
                    }
                    cacheIndex = 0;
                }
                else
                {
                    cacheIndex++;
                }
            }
            // Refreshes grids and speed after every page so progress shows during the scan.
            this.LoadNormalAndErrorData();
            this.Refresh();
        }

        /// <summary>
        /// Only stops a folder or re-read run; sheets already started finish, and a scan is not
        /// affected.
        /// </summary>
        private void tsBtnStop_Click(object sender, EventArgs e)
        {
            this.isReading = false;
        }

        /// <summary>
        /// Opens the viewer for the double-clicked row, then reloads and reselects the same row
        /// position.
        /// </summary>
        private void dgv_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Row index -1 is the column header.
            if (e.RowIndex == -1)
            {
                return;
            }
            var current = sender as DataGridViewEx;
            // The sender is the grid inside a pager, so the pager's name tells whether the row
            // came from the normal or the error list.
            ImageStyle imageStyle = current.Parent.Name == "dgvNormal" ? ImageStyle.Normal : ImageStyle.Error;
            // Column names are prefixed with the grid's own name, so the same code reads from
            // either grid.
            var id = current.Rows[e.RowIndex].Cells[current.Name + "Id"].Value.ToString();
            var file = current.Rows[e.RowIndex].Cells[current.Name + "文件"].Value.ToString();
            var name = current.Rows[e.RowIndex].Cells[current.Name + "姓名"].Value.ToString();
            int row = e.RowIndex;
            var viewer = new FormViewer(currentToken, id, name, file, paper, parameter, saveFilePath, SaveFormat, (int)imageStyle);
            viewer.ShowDialog();
            LoadNormalAndErrorData();
            // After reloading the row may be gone, so the old index is reselected only if it still
            // exists, on its first visible cell.
            if (current.Rows.Count > row)
            {
                var cell = current.Rows[row].Cells.Cast<DataGridViewCell>().FirstOrDefault(x => x.Visible);
                if (cell != null)
                {
                    current.CurrentCell = cell;
                }
            }
        }

        /// <summary>
        /// Enters every not-yet-entered image sheet from a chosen folder through the parallel path.
        /// </summary>
        private void tsBtnFile_Click(object sender, EventArgs e)
        {
            if (this.ValidateState())
            {
                var folderBrower = new FolderBrowserDialog();
                if (folderBrower.ShowDialog() == DialogResult.OK)
                {
                    var dicFile = new Dictionary<string, List<string>>();
                    // Groups the folder's files into sheets of paper.Length files; returns false
                    // to abort.
                    if (!folderBrower.SelectedPath.FileStrings(this.paper.Length, ref dicFile, true))
                    {
                        return;
                    }
                    var fileList = new List<string>();
                    foreach (var list in dicFile.Values)
                    {
                        fileList.AddRange(list);
                    }
                    var currentString = this.enterDal.GetCurrentFileString();
                    if (currentString != null)
                    {
                        // Any file found in the stored file string is dropped, so entering the
                        // same folder twice adds nothing new.
                        fileList = fileList.Where(x => !currentString.Contains(x)).ToList();
                    }
                    if (fileList.Count == 0)
                    {
                        MessageBox.Show(@"此文件夹已录入", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                    // The remaining files are grouped again into sheets keyed for the parallel
                    // run.
                    var imageBag = fileList.FilterImageBag(paper.Length);
                    this.StartEnterOrReEnter(imageBag);
                }
            }
        }

        /// <summary>
        /// Updates the speed label and reloads the current page of both grids through their paging
        /// handlers.
        /// </summary>
        private void LoadNormalAndErrorData()
        {
            if (this.watch.ElapsedMilliseconds > 0)
            {
                var time = this.watch.ElapsedMilliseconds;
                // Sheets per minute: total divided by milliseconds, times 60000. With 30 sheets in
                // 90000 ms this gives 30 / 90000 * 60000 = 20.
                var speed = Convert.ToInt32((Convert.ToDouble(this.total) / time) * 1000 * 60);
                this.lSpeed.Text = speed.ToString();
            }
            this.dgvNormal.LoadingData();
            this.dgvError.LoadingData();
        }

        /// <summary>
        /// Re-enters the sheets listed in the error grid, keeping each row's id as the key.
        /// </summary>
        private void tsBtnReRead_Click(object sender, EventArgs e)
        {
            if (this.dgvError.GridView.Rows.Count == 0)
            {
                return;
            }
            if (this.ValidateState())
            {
                var bag = new ConcurrentDictionary<int, string[]>();
                // Only the rows the error grid holds now are taken, that is, its current page
                // under the current filter.
                foreach (DataGridViewRow row in this.dgvError.GridView.Rows)
                {
                    var key = int.Parse(row.Cells[this.dgvError.GridView.Name + "Id"].Value.ToString());
                    var values = row.Cells[this.dgvError.GridView.Name + "文件"].Value.ToString();
                    // Files of one sheet are stored joined by semicolons; GetOrAdd keeps the first
                    // row if an id repeats.
                    bag.GetOrAdd(key, values.Split(';'));
                }

                this.StartEnterOrReEnter(bag);
            }
        }

        /// <summary>
        /// Runs a parallel entry over the given sheets: buttons that start or change runs are
        /// locked, the timer refreshes the grids each second, and the loop works on a pool thread
        /// until every sheet is done or Stop is pressed.
        /// </summary>
        private void StartEnterOrReEnter(ConcurrentDictionary<int, string[]> bag)
        {
            this.tsBtnSelect.Enabled = false;
            this.tsBtnStart.Enabled = false;
            this.tsBtnReRead.Enabled = false;
            this.tsBtnFile.Enabled = false;
            this.tsBtnClear.Enabled = false;
            this.tslbMsg.Text = @"正在录入......";
            this.loadDataTimer.Start();
            this.isReading = true;
            this.watch.Restart();
            // Result table is prepared, and the count and bar reset, before any sheet is entered.
            this.enterDal.InitTable(this.paper);
            this.total = 0;
            this.tspbEnter.Maximum = bag.Count;
            this.tspbEnter.Value = 0;
            Task.Factory.StartNew(() =>
            {
                var parallelOptions = new ParallelOptions
                {
                    MaxDegreeOfParallelism = MaxDegreeOfParallelism,
                };
                Parallel.ForEach(bag, parallelOptions, (item, state) =>
                {
                    try
                    {
                        // The Stop button clears isReading. Once state.Stop is called no new
                        // sheets are started, and the sheet that saw the flag is not entered,
                        // while sheets already running finish.
                        if (!this.isReading)
                        {
                            state.Stop();
                            return;
                        }
                        // Each sheet gets its own copy of the paper, since up to six sheets are
                        // entered at once.
                        this.enterDal.Enter(this.paper.Clone(), this.parameter, item.Value, this.saveFilePath, item.Key);

                        // Interlocked because several loop bodies add to total at the same time.
                        Interlocked.Increment(ref this.total);
                        // The bar is a UI control, so the update is marshalled to the UI thread.
                        this.Invoke(new Action(() =>
                        {
                            // A scan's worker still entering its sheets adds to
                            // total too: the bar stops at its end, or the sheet
                            // would be marked unreadable.
                            this.tspbEnter.Value = Math.Min(total, this.tspbEnter.Maximum);
                        }));
                    }
                    catch (Exception ex)
                    {
                        // A failing sheet is stored as an error with its files joined by
                        // semicolons, so it appears in the error grid and can be re-read.
                        this.enterDal.EnterError(string.Join(";",item.Value));
                        this.log.Error($"Value:{string.Join(";",item.Value)} \r\n Error:{ex} \r\n");
                    }
                });
            }).ContinueWith(task =>
            {
                if (task.Exception != null)
                {
                    this.log.Error("TaskException：" +task.Exception);
                }
                // The continuation runs whether the loop ended normally, by Stop or by an
                // exception, so the UI is always unlocked.
                this.StopEnterOrReEnter();
            });
        }

        /// <summary>
        /// Ends any run: unlocks the buttons, stops the timer and watch, shows the elapsed time and
        /// reloads the grids.
        /// </summary>
        private void StopEnterOrReEnter()
        {
            // Invoke throws when the window has no handle. This is reached at the scan worker's end
            // and from task continuations.
            if (this.IsHandleCreated)
            {
                this.Invoke(new Action(() =>
                {
                      this.tsBtnSelect.Enabled = true;
                    this.tsBtnStart.Enabled = true;
                    this.tsBtnReRead.Enabled = true;
                    this.tsBtnFile.Enabled = true;
                    this.tsBtnClear.Enabled = true;
                    this.isReading = false;
                    this.watch.Stop();
                    this.loadDataTimer.Stop();
                    // Whole seconds by integer division: 125400 ms shows as 125; the watch is read
                    // before it is reset.
                    this.tslbMsg.Text = $@"完成耗时：{this.watch.ElapsedMilliseconds/1000}秒";
                    this.watch.Reset();
                    // Called once per run, after every sheet has been entered.
                    this.enterDal.EnterEndFix();
                    this.LoadNormalAndErrorData();
                }));
            }
        }

        /// <summary>
        /// Zips the image files of all error rows on a pool thread, then lets the user save a copy
        /// of the zip.
        /// </summary>
        private void tsBtnExport_Click(object sender, EventArgs e)
        {
            if (this.dgvError.GridView.Rows.Count == 0)
            {
                return;
            }
            this.tsBtnExport.Enabled = false;
            // Reads every error row from the data layer, not just the grid's page, and splits each
            // row's files on semicolons.
            var files =  this.enterDal.GetErrorExport().Rows.Cast<DataRow>().Select(x => x["文件"].ToString().Split(';')).ToList();
            var savePath = Application.StartupPath + @"\ImageError\";
            var zipName = @"异常图片.zip";
            Task.Factory.StartNew(() =>
            {
                NPOIHelper.Zip(savePath, zipName, files);
            }).ContinueWith(task =>
            {
                // On failure the button is re-enabled and the exception shown; the save dialog is
                // not opened.
                if (task.IsFaulted)
                {
                    this.Invoke(new Action(() =>
                    {
                        this.tsBtnExport.Enabled = true;
                        MessageBox.Show(task.Exception.ToString());
                    }));
                    return;
                }
                this.Invoke(new Action(() =>
                {
                    this.Invoke(new Action(() =>
                    {
                        this.tsBtnExport.Enabled = true;
                    }));
                    var svd = new SaveFileDialog { Filter = @"ZIP(*.zip)|*.zip", FileName = @"异常图片" };
                    if (svd.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    // The zip is built under the startup folder and then copied, overwriting any
                    // file of the chosen name.
                    File.Copy(savePath + zipName, svd.FileName, true);
                    MessageBox.Show(@"导出完成", "结果", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }));
            });
        }

        private void tsBtnDelete_Click(object sender, EventArgs e) 
        {
            // The menu's Tag holds the pager it was opened over, set in cmsRight_Opening, so
            // deletion acts on that grid's selection.
            var dgv = ((GridViewPager)cmsRight.Tag).GridView;
            var ids = (from DataGridViewRow row in dgv.SelectedRows select row.Cells[dgv.Name + "Id"].Value.ToString()).ToArray();
            if (ids.Length == 0)
            {
                return;
            }
            // The selected ids are passed as one comma-separated list.
            this.enterDal.DeleteSelected(string.Join(",", ids));
            this.LoadNormalAndErrorData();
        }

        /// <summary>
        /// Both grids share this menu, so the control that opened it is remembered for
        /// tsBtnDelete_Click.
        /// </summary>
        private void cmsRight_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var menu = sender as ContextMenuStrip;
            this.cmsRight.Tag = menu.SourceControl;
        }

        private void tsBtnDownload_Click(object sender, EventArgs e)
        {
            var form = new FormDownload (currentToken);
            if (form.ShowDialog() == DialogResult.OK)
            {
                var error = form.ErrorFlag;
                var needImage = form.DownloadImg;
                // The timer runs while server data is loaded so the grids refresh during the load.
                this.loadDataTimer.Start();
                var waitProgressBox = new LoadingControl(() =>
                {
                    this.serverDal.GetScanInfo(error,needImage);
                });
                waitProgressBox.Run("加载服务端数据 ... ...");
                this.loadDataTimer.Stop();
            }
        }

        /// <summary>
        /// Builds the search filter from the dialog and reloads both grids with it.
        /// </summary>
        private void tsBtnFind_Click(object sender, EventArgs e)
        {
            var form = new FormSearch();
            if (form.ShowDialog() == DialogResult.OK)
            {
                // Single quotes are doubled so the typed text stays inside the quoted LIKE
                // pattern.
                var fieldValue = (form.FieldValue ?? string.Empty).Replace("'", "''");
                // Searching by exam number filters ExamCode; any other field filters Name.
                if (form.FieldName == @"考号")
                {
                    this.where = $@" ExamCode LIKE '%{fieldValue}%'";
                }
                else
                {
                    this.where = $@" `Name` LIKE '%{fieldValue}%'";
                }
                this.LoadNormalAndErrorData();
            }
        }

        private void tsBtnDel_Click(object sender, EventArgs e)
        {
            var dialog = MessageBox.Show(@"系统默认只保留重复考号信息中第一条，是否批量删除重复考号？", @"自行核对考号", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            if (dialog == DialogResult.OK)
            {
                this.enterDal.DeleteRepeated();
                this.LoadNormalAndErrorData();
            }
        }

        /// <summary>
        /// Runs on every activation, so subject, folders, template and parameter are reloaded each
        /// time the window comes to the front.
        /// </summary>
        private void FormEnter2_Activated(object sender, EventArgs e)
        {
            if (this.tsComboxSubject.ComboBox == null)
            {
                return;
            }
            this.tsComboxSubject.ComboBox.DisplayMember = "Name";
            this.tsComboxSubject.ComboBox.ValueMember = "Id";
            this.tsComboxSubject.ComboBox.DataSource = tmpDal.SubjectInfoWithDefault();
            // The token's subject is preselected; the subject combo is disabled in the designer,
            // so the user cannot change it.
            this.tsComboxSubject.ComboBox.SelectedValue = this.currentToken.SubjectId;
            // Value 0 is the default entry; in that case folders, paper and parameter keep their
            // earlier values.
            if (this.tsComboxSubject.ComboBox.SelectedValue.ToString() != @"0")
            {
                // Both folders are named from user, project and subject text, so each subject
                // keeps its own images.
                this.scanFilePath =
                    $@"{Application.StartupPath}\Picture_Scan\{currentToken.Name}_{currentToken.ProjectId}_{tsComboxSubject.Text}\";
                this.saveFilePath = $@"{Application.StartupPath}\Picture_Save\{currentToken.Name}_{currentToken.ProjectId}_{tsComboxSubject.Text}\";
                this.template = tmpDal.GetModel();
                if (this.template == null)
                {
                    this.paper = null;
                }
                else
                {
                    if (string.IsNullOrEmpty(template.Context))
                    {
                        this.paper = null;
                    }
                    else
                    {
                        this.paper = JsonConvert.DeserializeObject<Paper>(this.template.Context);
                    }
                }
                this.parameter = this.tmpDal.GetTemplateParameter();
            }
            // Students and errors are synced from the server on activation only when the stored
            // parameter asks for it.
            if (this.paramDal.GetParameter().AutoStudentInfo)
            {
                var loadbox = new LoadingControl(() =>
                {
                    this.serverDal.LoadError();
                });
                loadbox.Run("正在同步学生、异常信息 ... ...");
            }
            this.LoadNormalAndErrorData();
        }

        /// <summary>
        /// Paging handler for the normal grid: one page of rows under the current filter, with the
        /// total count for the pager.
        /// </summary>
        private DataTable dgvNormal_EventPaging(int pageIndex, int pageSize, out int totalCount)
        {
            return this.enterDal.GetNormal(pageIndex, pageSize, out totalCount, this.where);
        }

        /// <summary>
        /// Paging handler for the error grid, using the same filter as the normal grid.
        /// </summary>
        private DataTable dgvError_EventPaging(int pageIndex, int pageSize, out int totalCount)
        {
            return this.enterDal.GetError(pageIndex, pageSize, out totalCount, this.where);
        }

        /// <summary>
        /// Downloads error rows from the server, keeps those of this token's students, and loads
        /// them one by one with a progress message.
        /// </summary>
        private void tsbtnError_Click(object sender, EventArgs e)
        {
            var data= new DataTable();
            var waitProgressBox = new LoadingControl(() =>
            {
                data= this.serverDal.GetError2();
                if (data.Rows.Count > 0)
                {
                    // Only errors whose ExamCode is in the token's student list are loaded.
                    // CopyToDataTable throws on no rows, so an empty clone keeps the schema then.
                    var rows = data.Rows.Cast<DataRow>().Where(x => this.currentToken.Students.ContainsKey(x["ExamCode"].ToString())).ToList();
                    data = rows.Count > 0 ? rows.CopyToDataTable() : data.Clone();
                }
            });
            waitProgressBox.Run("正在加载异常数据... ..."); 
            // With no matching rows the local table is left untouched.
            if (data.Rows.Count > 0)
            {
                // Table is prepared for the current paper before server rows are written into it.
                this.enterDal.InitTable(this.paper);
                int index = 0;
                var load = new LoadingControl(null);
                load.Msg($"正在加载异常数据 {index}/{data.Rows.Count} ... ...");
                load.Show();
                Task.Factory.StartNew(() =>
                {
                    foreach (DataRow dataRow in data.Rows)
                    {
                        // Each row is loaded with the template's path; rows are handled one at a
                        // time on a pool thread.
                        this.serverDal.LoadErrorData(dataRow,template.Path);
                        index++;
                        this.Invoke(new Action(() =>
                        {
                            load.Msg($"正在加载异常数据 {index}/{data.Rows.Count} ... ...");
                        }));
                    }
                }).ContinueWith(task =>
                {
                    // Progress window is closed and grids reloaded on the UI thread whether or not
                    // loading failed.
                    this.Invoke(new Action(() =>
                    {
                        load.Close();
                        load.Dispose();
                        this.LoadNormalAndErrorData();
                        // A row that failed to load ends the loading: say so.
                        if (task.IsFaulted)
                        {
                            MessageBox.Show(task.Exception.ToString());
                        }
                    }));
                });
            }
        }

        /// <summary>
        /// Clears the search filter and shows every row again.
        /// </summary>
        private void tsBtnRefresh_Click(object sender, EventArgs e)
        {
            this.where = null;
            this.LoadNormalAndErrorData();
        }

        /// <summary>
        /// Loads the student list, then the error information, one after the other inside a loading
        /// box.
        /// </summary>
        private void tsBtnStudent_Click(object sender, EventArgs e)
        {
            var waitProgressBox = new LoadingControl(() =>
            {
                this.serverDal.LoadStudent(this.Version);
                this.serverDal.LoadError();
            });
            waitProgressBox.Run("正在同步学生、异常信息 ... ...");
        }

        /// <summary>
        /// Enters scanned sheets one at a time until cancellation has been requested and the queue
        /// is empty, so cancelling never drops sheets already queued.
        /// </summary>
        private void scanBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            while (!scanBackgroundWorker.CancellationPending || scanBackgroundWorker.HasFile)
            {
                var files = scanBackgroundWorker.GetPaperFiles();
                if (files != null)
                {
                    try
                    {
                        // Scanned sheets are entered with key 0 and the shared paper, since only
                        // this worker enters them.
                        this.enterDal.Enter(paper, parameter, files, saveFilePath, 0);
                        
                        this.total++;
                    }
                    catch (Exception ex)
                    {
                        // A failing sheet is stored as an error with its files joined by
                        // semicolons and logged, and the loop goes on.
                        this.enterDal.EnterError(string.Join(";", files));
                        this.log.Error($"Scan-File:{ string.Join(";", files)} \r\n Scan-Excption:{ex} \r\n");
                    }
                }
            }
        }

        /// <summary>
        /// Decides, when the worker ends, whether to run it again, only refresh, or end the scan
        /// run.
        /// </summary>
        private void scanBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A worker that ended while a scan is on (it kept the last scan's cancel flag), or before
            // the last sheets reached its queue, runs again, so that every scanned sheet is entered
            // before the run ends.
            if (this.isScanning || scanBackgroundWorker.HasFile)
            {
                scanBackgroundWorker.RunWorkerAsync();
                if (!this.isScanning)
                {
                    // Restarting clears the cancel flag, so it is set again at once when the scan
                    // is over; the worker then drains the queue and ends.
                    scanBackgroundWorker.CancelAsync();
                }
                return;
            }
            // A folder run started meanwhile ends the run itself (its end stops the watch).
            if (this.isReading || !this.watch.IsRunning)
            {
                this.Invoke(new Action(this.LoadNormalAndErrorData));
            }
            else
            {
                this.StopEnterOrReEnter();
            }
        }
    }
}
