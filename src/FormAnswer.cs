/*
 * Captures an answer key for the token's subject: one sheet's page images come from a TWAIN
 * scanner, a chosen folder or the stored key, are read by the PaintTab against the subject's
 * template, can be corrected in the question grid, and are then saved locally and uploaded to the
 * server. Activation loads the template (paper) and its parameter, and these drive both scanning
 * (page count, duplex) and recognition. The shared state is path, a semicolon-joined list of page
 * files indexed in step with the tab pages by every image action. fileQueue gathers scanned or
 * listed pages until path can be built. TabInit fills the text boxes and grid, and btnSave_Click
 * validates the grid back into tab.Result before saving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using System.Windows.Forms;
using Emgu.CV;
using Emgu.CV.Structure;
using Microsoft.VisualBasic.Devices;
using Newtonsoft.Json;
using Scan.Core;
using Scan.Core.Control;
using Scan.DataAccess;
using Scan.Model;
using Scan.UI.Code;
using TwainDotNet;
using TwainDotNet.TwainNative;
using TwainDotNet.WinFroms;

using Control = System.Windows.Forms.Control;
using Exception = System.Exception;
using MessageBox = System.Windows.Forms.MessageBox;
using Timer = System.Windows.Forms.Timer;


namespace Scan.UI
{
    public  class FormAnswer : Form
    {
        private readonly ProjectDal proDal;

        private readonly EnterDal enterDal;
        private readonly CheckDal checkDal;
        private readonly StudentDal studentDal;
        /// <summary>
        /// Every data access object is built with this token, and savePath is derived from its
        /// Name, ProjectId and SubjectId.
        /// </summary>
        private readonly Token currentToken;
        /// <summary>
        /// Semicolon-joined page image files of the shown sheet, where entry i belongs to tab page
        /// i; an empty string means no sheet is shown.
        /// </summary>
        private string path = "";
        private readonly TemplateDal tmpDal;
        private Parameter parameter;
        /// <summary>
        /// Created on the first scanner selection and reused afterwards.
        /// </summary>
        private Twain twain;
        /// <summary>
        /// Template deserialized from the stored template's JSON; null while the subject has no
        /// template, and most actions return early in that case.
        /// </summary>
        private Paper paper;
        private ScanSettings scanSettings;
        /// <summary>
        /// Read by TransferImage for every saved page; set in tsBtnStart_Click.
        /// </summary>
        private bool compressImage;
        private readonly string savePath = "";
        /// <summary>
        /// Collects page files until a full sheet is reached, then is joined into path and cleared.
        /// </summary>
        private readonly Queue<string> fileQueue = new Queue<string>();
        private readonly ServerDal serverDal;
        /// <summary>
        /// Keeps the missing-template warning to one showing per form instance.
        /// </summary>
        private bool noTemplateShown;

        private IContainer components;
        private PaintTab tab;
        private Panel panel2;
        private Button btnView;
        private Button btnSave;
        private TextBox tbxExamcode;
        private Button btnOK;
        private TextBox tbxABType;
        private TextBox tbxErroMsg;
        private TextBox tbxName;
        private Label label6;
        private Label label4;
        private Label label3;
        private Label label2;
        private DataGridViewEx dgvQuestion;
        private ToolStrip tsTop;
        private ToolStripLabel toolStripLabel3;
        private ToolStripButton tsBtnSelect;
        private ToolStripButton tsBtnStart;
        private ToolStrip tsTool;
        private ToolStripButton tsBtnZoomIn;
        private ToolStripButton tsBtnZoomOut;
        private ToolStripButton tsBtnSize;
        private ToolStripButton tsBtnFlip180;
        private ToolStripButton tsBtnChange;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tsBtnBlack;
        private ToolStripButton tsBtnWhite;
        private ToolStripButton tsBtnSave;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton tsBtnParameter;
        private ToolStripButton tsBtnFileOpen;
        private ToolStripLabel toolStripLabel2;
        private ToolStripComboBox tsComboxSubject;
        private DataGridViewTextBoxColumn ColumnIndex;
        private DataGridViewTextBoxColumn ColumnSM;
        private DataGridViewTextBoxColumn ColumnAnswer;
        private ToolStripButton tsBtnFile;

        /// <summary>
        /// All fields are set before InitializeComponent, so handlers wired there can rely on the
        /// data access objects.
        /// </summary>
        public FormAnswer( Token user)
        {
            currentToken = user;
            checkDal = new CheckDal(currentToken);
            proDal = new ProjectDal(currentToken);
            studentDal = new StudentDal(currentToken);
            enterDal = new EnterDal(currentToken);
            tmpDal = new TemplateDal(currentToken);
            serverDal = new ServerDal(currentToken);
            savePath = string.Format(Application.StartupPath +
                                     string.Format("\\Picture_Scan\\{0}_{1}_{2}_Answer\\", currentToken.Name,
                                                   currentToken.ProjectId, currentToken.SubjectId));
            InitializeComponent();
        }

        /// <summary>
        /// Runs on every activation, so the combo is rebound each time; it is disabled in
        /// InitializeComponent, so it only displays the token's subject.
        /// </summary>
        private void FormAnswer_Activated(object sender, EventArgs e)
        {
            if (tsComboxSubject.ComboBox == null) return;
            tsComboxSubject.ComboBox.DisplayMember = "Name";
            tsComboxSubject.ComboBox.ValueMember = "Id";
            tsComboxSubject.ComboBox.DataSource = tmpDal.SubjectInfoWithDefault();
            tsComboxSubject.ComboBox.SelectedValue = currentToken.SubjectId;

            // Once a sheet is shown (scanned, chosen from a folder or the stored key), activation
            // keeps it, with the template and parameter it was read with and the grid's edits.
            if (!string.IsNullOrEmpty(path)) return;

            // With subject "0" the template is not reloaded, and paper and parameter keep their
            // previous values, which are null on first activation.
            if (tsComboxSubject.ComboBox.SelectedValue.ToString() != "0")
            {
                var template = tmpDal.GetModel();
                if (template == null) paper = null;
                else if (string.IsNullOrEmpty(template.Context))
                    paper = null;
                else paper = JsonConvert.DeserializeObject<Paper>(template.Context);

                parameter = tmpDal.GetTemplateParameter();
 

            }


            // The stored-key lookup runs on a thread-pool thread through the delegate's
            // BeginInvoke; TabInit marshals back to the tab itself.
            new Action(() =>
            {


                // The message only informs the operator, once: closing it activates the form again.
                // Loading of a stored key still runs, and TabInit returns at once while paper is null.
                if (paper == null && !noTemplateShown)

                {
                        noTemplateShown = true;
                        MessageBox.Show("当前科目未制作模板，请先制作模板");
                  
                }


                // Only the first row's Path gives the images, while the whole table is passed on
                // so TabInit can overlay each stored answer by question number.
                var dbanswer = enterDal.GetAnswer();
                if (dbanswer != null && dbanswer.Rows.Count > 0)
                {
                    path = dbanswer.Rows[0]["Path"].ToString();
                    TabInit(dbanswer);
                }
            }).BeginInvoke(result =>
            {
                // A failed load of the stored key is shown, not dropped.
                try { ((Action)((AsyncResult)result).AsyncDelegate).EndInvoke(result); }
                catch (Exception ex) { MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error); }
            }, null);
        }

        /// <summary>
        /// The view buttons act only on the selected page's paint box and do nothing while no page
        /// is shown.
        /// </summary>
        private void tsBtnZoomIn_Click(object sender, EventArgs e)
        {

            if(tab.SelectedPaintBox == null) return;
        
            tab.SelectedPaintBox.ZoomIn();
        }

        private void tsBtnZoomOut_Click(object sender, EventArgs e)
        {

            if (tab.SelectedPaintBox == null) return;
        
            tab.SelectedPaintBox.ZoomOut();
        }

        private void tsBtnSize_Click(object sender, EventArgs e)
        {
            if (tab.SelectedPaintBox == null) return;

            tab.SelectedPaintBox.InitSize();
        }

        private void tsBtnFlip180_Click(object sender, EventArgs e)
        {
            // Page i is saved over path entry i, then recognition is run again, so the grid is
            // rebuilt from the rotated images and earlier grid edits are replaced.
            var paths = path.Split(';');

            for (var i = 0; i < tab.TabPages.Count; i++)
            {
                var paintBox = ((PaintPage) tab.TabPages[i]).PaintBox;
                paintBox.RotateFlip180();
                paintBox.OriginalImage.Bitmap.Save(paths[i]);
            }
            

            btnOK_Click(sender, e);
        }

        private void tsBtnBlack_Click(object sender, EventArgs e)
        {
            if (tab.SelectedPaintBox == null) return;
        
            // The Tag is "Black" or "White" from InitializeComponent; a null Tag sets an empty
            // GraphType.
            tab.SelectedPaintBox.GraphType = (((ToolStripItem)sender).Tag??"").ToString();
        }

        private void tsBtnWhite_Click(object sender, EventArgs e)
        {
            if (tab.SelectedPaintBox == null) return;
        
            tab.SelectedPaintBox.GraphType = (((ToolStripItem)sender).Tag ?? "").ToString();
        }

        private void tsBtnSave_Click(object sender, EventArgs e)
        {
            if (tab.SelectedPaintBox == null) return;

            tab.SelectedPaintBox.Save();
        }

        private void tsBtnChange_Click(object sender, EventArgs e)
        {
            if (tab.SelectedPaintBox == null) return;

            // Swapping front and back is offered only for two-page sheets; any other length shows
            // a notice.
            if (paper.Length == 2)
            {
                var computer = new Computer();
                var f1 =path.Split(';')[0];
                var f2 = path.Split(';')[1];
                var f1info = new FileInfo(f1);
                var f2info = new FileInfo(f2);

                var name1 = f1info.Name;
                var name2 = f2info.Name;
                // Three renames through a temporary name swap the files: with a.tif and b.tif,
                // a.tif becomes AJQK==.tif, b.tif becomes a.tif, then AJQK==.tif becomes b.tif.
                computer.FileSystem.RenameFile(f1info.FullName, "AJQK==.tif");
                computer.FileSystem.RenameFile(f2info.FullName, name1);
                computer.FileSystem.RenameFile((f1info.DirectoryName) + "\\AJQK==.tif", name2);

                // path itself is unchanged, so re-initializing loads the swapped contents, and tab
                // page 0 now shows the former second page.
                tab.BeginInvoke(new Action(() => 
                {
                    tab.Init(paper, parameter, path.Split(';'));

                    tbxExamcode.Text = tab.Result.Code;
                    tbxErroMsg.Text = tab.Result.ResultMsg;
                    tbxABType.Text = tab.Result.AB;

                    var dt = new DataTable();
                    dt.Columns.Add("Index");
                    dt.Columns.Add("Sm");
                    dt.Columns.Add("Answer");

                    foreach (var item in tab.Result.ObjectQuestion.Values)
                    {
                        var row = dt.NewRow();
                        row["Index"] = item.Index;
                        row["Sm"] = item.DanDuoXuan == 0 ? "单选" : "多选";
                        row["Answer"] = item.Result;
                        dt.Rows.Add(row);
                    }
                    dgvQuestion.DataSource = dt;
                }));
                }
                else
                    if (paper.Length != 2)
                        MessageBox.Show("当前试卷页数不支持正反对调", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void tsBtnParameter_Click(object sender, EventArgs e)
        {
            if (parameter == null) return;
            // The dialog receives the same parameter object that later Init and Distinguish calls
            // use.
            var form = new FormParamterSettings(parameter);
            form.ShowDialog();
            form.Dispose();
        }

        private void tsBtnFileOpen_Click(object sender, EventArgs e)
        {
            if(tab.SelectedPaintBox ==null)return;

            // SelectedIndex indexes path, and Explorer opens with that page's file highlighted.
            var file = path.Split(';')[tab.SelectedIndex];
            Process.Start("Explorer", "/select," + file);
        }
        
        private void tsBtnSelect_Click(object sender, EventArgs e)
        {
            if(paper == null) return;
            // Handlers are attached only when the Twain object is created, so repeated selections
            // do not subscribe them twice.
            if (twain == null)
            {
                twain = new Twain(new WinFormsWindowMessageHook(this));
                twain.TransferImage += TransferImage;
                twain.ScanningComplete += ScanningComplete;
            }
            twain.SelectSource();
        }

        private void tsBtnStart_Click(object sender, EventArgs e)
        {
            // Scanning needs a template for its page count and a scanner chosen beforehand through
            // tsBtnSelect_Click.
            if(paper == null) return;
            if (twain == null)
            {
                MessageBox.Show("请选择您要使用的扫描仪", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            var form = FormScanerSetting.Instance();
            if (form.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    if (twain != null)
                    {
                        // Without the driver's own UI, the settings come from the dialog;
                        // form.Rotation is parsed as a member name of both the Rotation and the
                        // Orientation enums, so it must name a member of each.
                        if (!form.ShowTwainUI)
                        {
                            scanSettings = new ScanSettings
                                               {
                                                   UseAutoFeeder = true,
                                                   UseDocumentFeeder = true,
                                                   Rotation = new RotationSettings
                                                       {
                                                           RotationDirection =
                                                               (Rotation)
                                                               Enum.Parse(typeof (Rotation), form.Rotation),
                                                           AutomaticBorderDetection = true,
                                                           AutomaticRotate = false
                                                       },
                                                   Page = new PageSettings
                                                              {
                                                                  Size = PageType.None,
                                                                  Orientation = (TwainDotNet.TwainNative.Orientation)
                                                                                Enum.Parse(
                                                                                    typeof (TwainDotNet.TwainNative.Orientation),
                                                                                    form.Rotation)
                                                              },
                                                   Brightness = form.Brightness,
                                                   ShowTwainUi = form.ShowTwainUI,
                                                   ShowProgressIndicatorUi = true,
                                                   ShouldTransferAllPages = true,
                                                   UseDuplex = (paper.Length >1 ),
                                                   FilterRed = form.FilteringRed,
                                                   Resolution = new ResolutionSettings
                                                                    {
                                                                        Dpi = form.DPI,
                                                                        ColourSetting = form.ColorSetting
                                                                    }
                                               };
                        }
                        else
                        {
                            // With the driver's UI, only the feeder, duplex, red filter and
                            // resolution are set; everything else comes from the driver dialog.
                            scanSettings = new ScanSettings
                                               {
                                                   UseAutoFeeder = true,
                                                   UseDocumentFeeder = true,
                                                   ShowTwainUi = true,
                                                   ShowProgressIndicatorUi = true,
                                                   ShouldTransferAllPages = true,
                                                   UseDuplex = (paper.Length > 1),
                                                   FilterRed = form.FilteringRed,
                                                   Resolution = new ResolutionSettings
                                                   {
                                                       Dpi = form.DPI,
                                                       ColourSetting = form.ColorSetting
                                                   }
                                               };
                        }
                        // Pages left over from a scan that stopped within a sheet are not joined
                        // with the new scan's pages.
                        fileQueue.Clear();
                        twain.StartScanning(scanSettings);
                        enterDal.InitTable(paper);
                        // Compression is used only for black-and-white scans on any OS version
                        // other than 5.1; for example BlackAndWhite on version 6.1 gives true, and
                        // on 5.1 gives false.
                        compressImage = scanSettings.Resolution.ColourSetting ==
                                        ColorSetting.BlackAndWhite &&
                                        (Environment.OSVersion.Version.Major != 5 ||
                                         Environment.OSVersion.Version.Minor != 1);
                        if (!Directory.Exists(savePath)) Directory.CreateDirectory(savePath);
                    }
                }
                catch (TwainException ex)
                {
                    // Only TwainException is handled here; its message is shown and the form is
                    // re-enabled.
                    MessageBox.Show(ex.Message);
                    Enabled = true;
                }
            }
        }

        /// <summary>
        /// 选项卡初始化
        /// </summary>
        private void TabInit(DataTable set = null)
        {
            // Does nothing without a template or page files, including when activation finds no
            // stored key.
            if (paper == null || string.IsNullOrEmpty(path)) return;


            // BeginInvoke runs the body on the tab's UI thread and returns before the tab is
            // filled, so callers cannot read tab.Result right after this call.
            tab.BeginInvoke(new Action(() =>
            {


                tab.Init(paper, parameter, path.Split(';'));

                tbxExamcode.Text = tab.Result.Code;
                tbxErroMsg.Text = tab.Result.ResultMsg;
                tbxABType.Text = tab.Result.AB;

                var dt = new DataTable();
                dt.Columns.Add("Index");
                dt.Columns.Add("Sm");
                dt.Columns.Add("Answer");

                // One grid row per objective question; a DanDuoXuan of 0 is shown as single choice
                // and any other value as multiple choice.
                foreach (var item in tab.Result.ObjectQuestion.Values)
                {
                    var row = dt.NewRow();
                    row["Index"] = item.Index;
                    row["Sm"] = item.DanDuoXuan == 0 ? "单选" : "多选";
                    row["Answer"] = item.Result;
                    dt.Rows.Add(row);
                }




                dgvQuestion.DataSource = dt;

                // Stored rows match a grid row when their "timu" text equals its Index, and their
                // Key replaces the recognized answer; for example Index "12" with stored timu "12"
                // and Key "BD" shows "BD". Unmatched grid rows keep the recognized answer, and
                // unmatched stored rows are ignored.
                if (set != null)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        var setrow = set.Rows.Cast<DataRow>().FirstOrDefault(x => x["timu"].ToString() == row["Index"].ToString());
                        {
                            if (setrow != null)
                            {
                                row["Answer"] = setrow["Key"];
                            }
                        }
                    }
                }
             
            }));

            

        }

        #region Scaning

        /// <summary>
        /// Subscribed in tsBtnSelect_Click; no work is done here because TransferImage completes
        /// the sheet.
        /// </summary>
        private void ScanningComplete(object sender, ScanningCompleteEventArgs args)
        {
        }

        private void TransferImage(object sender, TransferImageEventArgs args)
        {
            // The name is the day of month plus the time down to milliseconds, e.g. day 5 at
            // 14:03:07.042 gives 05140307042.tif.
            var fileName = (savePath + DateTime.Now.ToString("ddHHmmssfff") + ".tif");
            args.Image.SaveWithCompress(fileName, compressImage);
            args.Image.Dispose();
            fileQueue.Enqueue(fileName);
            // A sheet is complete after paper.Length pages; with Length 2 the second page stops
            // the feeder, so each scan yields one sheet.
            if (fileQueue.Count == paper.Length)
            {
                args.ContinueScanning = false;
                path = string.Join(";", fileQueue.ToArray());
                fileQueue.Clear();

                TabInit();
            }
        }

        #endregion


        private void tsBtnUpload_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Recognition runs again with the current parameter, and the grid is rebuilt from
        /// tab.Result, which replaces manual edits and any stored-key overlay.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            tab.Distinguish(parameter);
            tbxExamcode.Text = tab.Result.Code;
            tbxErroMsg.Text = tab.Result.ResultMsg;
            tbxABType.Text = tab.Result.AB;
            var dt = new DataTable();
            dt.Columns.Add("Index");
            dt.Columns.Add("Sm");
            dt.Columns.Add("Answer");
            
            foreach (var item in tab.Result.ObjectQuestion.Values)
            {
                var row = dt.NewRow();
                row["Index"] = item.Index;
                row["Sm"] = item.DanDuoXuan == 0 ? "单选" : "多选";
                row["Answer"] = item.Result;
                dt.Rows.Add(row);
            }
            dgvQuestion.DataSource = dt;
        }

        /// <summary>
        /// Each path entry is reloaded from disk as a grayscale image into the paint box of the tab
        /// page with the same index.
        /// </summary>
        private void btnView_Click(object sender, EventArgs e)
        {
            if (paper == null || string.IsNullOrEmpty(path)) return;
            for(int i = 0 ;i < path.Split(';').Length;i++)
            {
                var file = path.Split(';')[i];
                ((PaintPage)tab.TabPages[i]).PaintBox.LoadImage(new Image<Gray, byte>(file));
            }
        }

        /// <summary>
        /// Each grid row is validated and written back into tab.Result.ObjectQuestion; the first
        /// invalid row stops the loop with a message, after the rows before it have already been
        /// written back.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {

            //保存答案信息到结果中
            var abc = "ABCDEFG";

            if(tab.SelectedPaintBox == null)return;

            foreach (DataRow row in (dgvQuestion.DataSource as DataTable).Rows)
            {
                // ObjectQuestion is keyed by question number, so each grid Index must be one of
                // its keys.
                var index = Convert.ToInt32(row["Index"]);
                var answer = (row["Answer"]).ToString();
                var question = tab.Result.ObjectQuestion[index];
                var sm = (row["Sm"]).ToString();
                // Repeated letters are rejected: "AAB" has length 3 but only 2 distinct letters.
                // An empty answer passes every check and clears that question's options.
                if (answer.Length != answer.GroupBy(x => x.ToString()).Count())
                {
                    MessageBox.Show("题号：" + index + ",答案重复", "失败", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                foreach (var item in answer)
                {
                    // Only letters A to G are accepted; the editing control uppercases typed input
                    // and the column allows at most 7 characters.
                    if (!abc.Contains(item))
                    {
                        MessageBox.Show("题号：" + index + ",答案错误", "失败", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                // Letters are sorted, so "DB" is stored as "BD".
                answer = string.Join("", answer.OrderBy(x => x.ToString()));

                // A single-choice question may hold at most one letter.
                if (answer.Length > 1 && sm == "单选")
                {
                    MessageBox.Show("题号：" + index + ",单多选错误", "失败", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }


                // Each chosen letter is stored as an option with value 255, replacing the
                // recognized options.
                question.OptionResult.Clear();
                foreach(var item in answer)
                {
                    question.OptionResult.Add(item.ToString(), 255);
                }


               

            }




            // The server upload is tried only after the local save succeeds, and a positive count
            // from it means success.
            if (enterDal.SaveAnswer(tab.Result, path))
            {
                MessageBox.Show("保存完成", "成功", MessageBoxButtons.OK, MessageBoxIcon.Information);

                if (serverDal.SaveAnswer() > 0)
                {
                    MessageBox.Show("上传服务器成功", "成功", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show("上传服务器失败", "失败", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
            else
            {
                MessageBox.Show("保存失败，请确认扫描正确且每题都有答案！", "失败", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        

        /// <summary>
        /// Colors the whole row from its Answer: "#" gives light blue, more than one letter on a
        /// single-choice question gives plum, and anything else gives white.
        /// </summary>
        private void dgvQuestion_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var sm = dgvQuestion.Rows[e.RowIndex].Cells[ColumnSM.Name].Value.ToString();
            var da = dgvQuestion.Rows[e.RowIndex].Cells[ColumnAnswer.Name].Value.ToString();
            if (da == "#")
            {
                dgvQuestion.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.LightSkyBlue;
                return;
            }
            if( sm == "单选" && da.Length > 1)
            {
                dgvQuestion.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.Plum;
                
            }
            else
            {
                dgvQuestion.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.White;
            }


        }

        /// <summary>
        /// Uppercasing lets lowercase typing pass the A to G check in btnSave_Click.
        /// </summary>
        private void dgvQuestion_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is DataGridViewTextBoxEditingControl)
            {
               ((DataGridViewTextBoxEditingControl) e.Control).CharacterCasing = CharacterCasing.Upper;
            }
        }

        private void tsBtnFile_Click(object sender, EventArgs e)
        {
            // Loading from a folder needs the template, which sets how many files make up a sheet.
            if (paper == null) return;
            var dialog = new FolderBrowserDialog();
            if(dialog.ShowDialog() == DialogResult.OK)
            {
                // Leftover scanned pages are cleared so they are not mixed with the listed files.
                fileQueue.Clear();
                var files = Directory.GetFiles(dialog.SelectedPath);
                // At least Length times Count files are needed, and fewer returns silently; for
                // example Length 2 and Count 1 takes the first 2 of 5 files, in the order
                // Directory.GetFiles returns them, which is not guaranteed to be sorted.
                if(files.Length < paper.Length*paper.Count)
                {
                    return;
                }
                foreach (var item in files.Take(paper.Length * paper.Count)) 
                { 
                    fileQueue.Enqueue(item);
                }

                path = string.Join(";", fileQueue.ToArray());
                fileQueue.Clear();

                TabInit();
            }
        }

        /// <summary>
        /// Disposes the designer container together with the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires every click, grid and Activated handler. The Black and White
        /// tags feed GraphType, the answer column's 7-character limit matches the seven letters
        /// accepted on save, and the tab runs in Answer mode.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            panel2 = new Panel();
            btnView = new Button();
            btnSave = new Button();
            tbxExamcode = new TextBox();
            btnOK = new Button();
            tbxABType = new TextBox();
            tbxErroMsg = new TextBox();
            tbxName = new TextBox();
            label6 = new Label();
            label4 = new Label();
            label3 = new Label();
            label2 = new Label();
            tsTop = new ToolStrip();
            toolStripLabel2 = new ToolStripLabel();
            tsComboxSubject = new ToolStripComboBox();
            toolStripLabel3 = new ToolStripLabel();
            tsBtnSelect = new ToolStripButton();
            tsBtnStart = new ToolStripButton();
            tsTool = new ToolStrip();
            tsBtnZoomIn = new ToolStripButton();
            tsBtnZoomOut = new ToolStripButton();
            tsBtnSize = new ToolStripButton();
            tsBtnFlip180 = new ToolStripButton();
            tsBtnChange = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            tsBtnBlack = new ToolStripButton();
            tsBtnWhite = new ToolStripButton();
            tsBtnSave = new ToolStripButton();
            toolStripSeparator2 = new ToolStripSeparator();
            tsBtnParameter = new ToolStripButton();
            tsBtnFileOpen = new ToolStripButton();
            tab = new PaintTab();
            dgvQuestion = new DataGridViewEx();
            ColumnIndex = new DataGridViewTextBoxColumn();
            ColumnSM = new DataGridViewTextBoxColumn();
            ColumnAnswer = new DataGridViewTextBoxColumn();
            tsBtnFile = new ToolStripButton();
            panel2.SuspendLayout();
            tsTop.SuspendLayout();
            tsTool.SuspendLayout();
            ((ISupportInitialize)dgvQuestion).BeginInit();
            SuspendLayout();
            // 
            // panel2
            // 
            panel2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panel2.Controls.Add(btnView);
            panel2.Controls.Add(btnSave);
            panel2.Controls.Add(tbxExamcode);
            panel2.Controls.Add(btnOK);
            panel2.Controls.Add(tbxABType);
            panel2.Controls.Add(tbxErroMsg);
            panel2.Controls.Add(tbxName);
            panel2.Controls.Add(label6);
            panel2.Controls.Add(label4);
            panel2.Controls.Add(label3);
            panel2.Controls.Add(label2);
            panel2.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            panel2.Location = new Point(5, 84);
            panel2.Name = "panel2";
            panel2.Size = new Size(1276, 74);
            panel2.TabIndex = 2;
            // 
            // btnView
            // 
            btnView.Image = Properties.Resources.ShowComments_32x32;
            btnView.ImageAlign = ContentAlignment.MiddleLeft;
            btnView.Location = new Point(577, 27);
            btnView.Name = "btnView";
            btnView.Size = new Size(105, 37);
            btnView.TabIndex = 84;
            btnView.Text = "查看原图";
            btnView.TextAlign = ContentAlignment.MiddleRight;
            btnView.UseVisualStyleBackColor = true;
            btnView.Click += btnView_Click;
            // 
            // btnSave
            // 
            btnSave.BackColor = SystemColors.ControlLight;
            btnSave.Image = Properties.Resources.CheckBox_32x32;
            btnSave.ImageAlign = ContentAlignment.MiddleLeft;
            btnSave.Location = new Point(816, 27);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(85, 37);
            btnSave.TabIndex = 81;
            btnSave.Text = "保存&S";
            btnSave.TextAlign = ContentAlignment.MiddleRight;
            btnSave.UseVisualStyleBackColor = false;
            btnSave.Click += btnSave_Click;
            // 
            // tbxExamcode
            // 
            tbxExamcode.Location = new Point(61, 9);
            tbxExamcode.Name = "tbxExamcode";
            tbxExamcode.Size = new Size(137, 23);
            tbxExamcode.TabIndex = 80;
            // 
            // btnOK
            // 
            btnOK.Image = Properties.Resources.Zoom100_32x32;
            btnOK.ImageAlign = ContentAlignment.MiddleLeft;
            btnOK.Location = new Point(698, 27);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(105, 37);
            btnOK.TabIndex = 78;
            btnOK.Text = "重新识别&R";
            btnOK.TextAlign = ContentAlignment.MiddleRight;
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // tbxABType
            // 
            tbxABType.BackColor = SystemColors.Window;
            tbxABType.ForeColor = Color.Red;
            tbxABType.Location = new Point(362, 9);
            tbxABType.Name = "tbxABType";
            tbxABType.ReadOnly = true;
            tbxABType.Size = new Size(69, 23);
            tbxABType.TabIndex = 75;
            // 
            // tbxErroMsg
            // 
            tbxErroMsg.BackColor = SystemColors.Window;
            tbxErroMsg.ForeColor = Color.Red;
            tbxErroMsg.Location = new Point(61, 39);
            tbxErroMsg.Name = "tbxErroMsg";
            tbxErroMsg.ReadOnly = true;
            tbxErroMsg.Size = new Size(505, 23);
            tbxErroMsg.TabIndex = 74;
            // 
            // tbxName
            // 
            tbxName.BackColor = SystemColors.Window;
            tbxName.ForeColor = Color.Red;
            tbxName.Location = new Point(244, 9);
            tbxName.Name = "tbxName";
            tbxName.ReadOnly = true;
            tbxName.Size = new Size(69, 23);
            tbxName.TabIndex = 73;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(321, 11);
            label6.Name = "label6";
            label6.Size = new Size(36, 17);
            label6.TabIndex = 70;
            label6.Text = "AB卡";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(23, 41);
            label4.Name = "label4";
            label4.Size = new Size(32, 17);
            label4.TabIndex = 69;
            label4.Text = "结果";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(207, 11);
            label3.Name = "label3";
            label3.Size = new Size(32, 17);
            label3.TabIndex = 68;
            label3.Text = "姓名";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(22, 11);
            label2.Name = "label2";
            label2.Size = new Size(32, 17);
            label2.TabIndex = 67;
            label2.Text = "考号";
            // 
            // tsTop
            // 
            tsTop.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tsTop.AutoSize = false;
            tsTop.Dock = DockStyle.None;
            tsTop.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            tsTop.GripStyle = ToolStripGripStyle.Hidden;
            tsTop.ImageScalingSize = new Size(20, 20);
            tsTop.Items.AddRange(new ToolStripItem[]
                                     {
                                         toolStripLabel2,
                                         tsComboxSubject,
                                         toolStripLabel3,
                                         tsBtnSelect,
                                         tsBtnStart,
                                         tsBtnFile
                                     });
            tsTop.Location = new Point(5, 4);
            tsTop.Name = "tsTop";
            tsTop.RenderMode = ToolStripRenderMode.System;
            tsTop.Size = new Size(1276, 35);
            tsTop.TabIndex = 6;
            tsTop.Text = "tsTop";
            // 
            // toolStripLabel2
            // 
            toolStripLabel2.Font = new Font("微软雅黑", 10.5F);
            toolStripLabel2.Name = "toolStripLabel2";
            toolStripLabel2.Size = new Size(37, 32);
            toolStripLabel2.Text = "科目";
            // 
            // tsComboxSubject
            // 
            tsComboxSubject.DropDownStyle = ComboBoxStyle.DropDownList;
            tsComboxSubject.Enabled = false;
            tsComboxSubject.Name = "tsComboxSubject";
            tsComboxSubject.Size = new Size(100, 35);
            tsComboxSubject.TextImageRelation = TextImageRelation.ImageAboveText;
            // 
            // toolStripLabel3
            // 
            toolStripLabel3.Name = "toolStripLabel3";
            toolStripLabel3.Size = new Size(25, 32);
            toolStripLabel3.Text = "   ";
            // 
            // tsBtnSelect
            // 
            tsBtnSelect.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            tsBtnSelect.Image = Properties.Resources.Printer_32x32;
            tsBtnSelect.ImageTransparentColor = Color.Magenta;
            tsBtnSelect.Name = "tsBtnSelect";
            tsBtnSelect.Size = new Size(103, 32);
            tsBtnSelect.Text = "选择扫描仪";
            tsBtnSelect.Click += tsBtnSelect_Click;
            // 
            // tsBtnStart
            // 
            tsBtnStart.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            tsBtnStart.Image = Properties.Resources.DefaultPrinter_32x32;
            tsBtnStart.ImageTransparentColor = Color.Magenta;
            tsBtnStart.Name = "tsBtnStart";
            tsBtnStart.Size = new Size(89, 32);
            tsBtnStart.Tag = "Start";
            tsBtnStart.Text = "开始扫描";
            tsBtnStart.Click += tsBtnStart_Click;
            // 
            // tsTool
            // 
            tsTool.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tsTool.AutoSize = false;
            tsTool.Dock = DockStyle.None;
            tsTool.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            tsTool.GripStyle = ToolStripGripStyle.Hidden;
            tsTool.ImageScalingSize = new Size(20, 20);
            tsTool.Items.AddRange(new ToolStripItem[]
                                      {
                                          tsBtnZoomIn,
                                          tsBtnZoomOut,
                                          tsBtnSize,
                                          tsBtnFlip180,
                                          tsBtnChange,
                                          toolStripSeparator1,
                                          tsBtnBlack,
                                          tsBtnWhite,
                                          tsBtnSave,
                                          toolStripSeparator2,
                                          tsBtnParameter,
                                          tsBtnFileOpen
                                      });
            tsTool.Location = new Point(5, 45);
            tsTool.Name = "tsTool";
            tsTool.RenderMode = ToolStripRenderMode.System;
            tsTool.Size = new Size(1276, 35);
            tsTool.TabIndex = 2;
            tsTool.Text = "toolStrip";
            // 
            // tsBtnZoomIn
            // 
            tsBtnZoomIn.Image = Properties.Resources.ZoomIn_32x32;
            tsBtnZoomIn.ImageTransparentColor = Color.Magenta;
            tsBtnZoomIn.Name = "tsBtnZoomIn";
            tsBtnZoomIn.Size = new Size(61, 32);
            tsBtnZoomIn.Text = "放大";
            tsBtnZoomIn.Click += tsBtnZoomIn_Click;
            // 
            // tsBtnZoomOut
            // 
            tsBtnZoomOut.Image = Properties.Resources.ZoomOut_32x32;
            tsBtnZoomOut.ImageTransparentColor = Color.Magenta;
            tsBtnZoomOut.Name = "tsBtnZoomOut";
            tsBtnZoomOut.Size = new Size(61, 32);
            tsBtnZoomOut.Text = "缩小";
            tsBtnZoomOut.Click += tsBtnZoomOut_Click;
            // 
            // tsBtnSize
            // 
            tsBtnSize.Image = Properties.Resources.Zoom100_32x32;
            tsBtnSize.ImageTransparentColor = Color.Magenta;
            tsBtnSize.Name = "tsBtnSize";
            tsBtnSize.Size = new Size(89, 32);
            tsBtnSize.Text = "原始大小";
            tsBtnSize.Click += tsBtnSize_Click;
            // 
            // tsBtnFlip180
            // 
            tsBtnFlip180.Image = Properties.Resources.Refresh_32x32;
            tsBtnFlip180.ImageTransparentColor = Color.Magenta;
            tsBtnFlip180.Name = "tsBtnFlip180";
            tsBtnFlip180.Size = new Size(91, 32);
            tsBtnFlip180.Text = "旋转180°";
            tsBtnFlip180.Click += tsBtnFlip180_Click;
            // 
            // tsBtnChange
            // 
            tsBtnChange.Image = Properties.Resources.Convert_32x32;
            tsBtnChange.ImageTransparentColor = Color.Magenta;
            tsBtnChange.Name = "tsBtnChange";
            tsBtnChange.Size = new Size(89, 32);
            tsBtnChange.Text = "正反对调";
            tsBtnChange.Click += tsBtnChange_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(6, 35);
            // 
            // tsBtnBlack
            // 
            tsBtnBlack.Image = Properties.Resources.Add_32x32;
            tsBtnBlack.ImageTransparentColor = Color.Magenta;
            tsBtnBlack.Name = "tsBtnBlack";
            tsBtnBlack.Size = new Size(61, 32);
            tsBtnBlack.Tag = "Black";
            tsBtnBlack.Text = "加黑";
            tsBtnBlack.Click += tsBtnBlack_Click;
            // 
            // tsBtnWhite
            // 
            tsBtnWhite.Image = Properties.Resources.Remove_32x32;
            tsBtnWhite.ImageTransparentColor = Color.Magenta;
            tsBtnWhite.Name = "tsBtnWhite";
            tsBtnWhite.Size = new Size(61, 32);
            tsBtnWhite.Tag = "White";
            tsBtnWhite.Text = "除黑";
            tsBtnWhite.Click += tsBtnWhite_Click;
            // 
            // tsBtnSave
            // 
            tsBtnSave.Image = Properties.Resources.TopCenterHorizontalInside_32x32;
            tsBtnSave.ImageTransparentColor = Color.Magenta;
            tsBtnSave.Name = "tsBtnSave";
            tsBtnSave.Size = new Size(89, 32);
            tsBtnSave.Text = "保存图像";
            tsBtnSave.Click += tsBtnSave_Click;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(6, 35);
            // 
            // tsBtnParameter
            // 
            tsBtnParameter.Image = Properties.Resources.IDE_32x32;
            tsBtnParameter.ImageTransparentColor = Color.Magenta;
            tsBtnParameter.Name = "tsBtnParameter";
            tsBtnParameter.Size = new Size(89, 32);
            tsBtnParameter.Text = "模板参数";
            tsBtnParameter.Click += tsBtnParameter_Click;
            // 
            // tsBtnFileOpen
            // 
            tsBtnFileOpen.Image = Properties.Resources.Article_32x32;
            tsBtnFileOpen.ImageTransparentColor = Color.Magenta;
            tsBtnFileOpen.Name = "tsBtnFileOpen";
            tsBtnFileOpen.Size = new Size(117, 32);
            tsBtnFileOpen.Text = "打开文件位置";
            tsBtnFileOpen.Click += tsBtnFileOpen_Click;
            // 
            // tab
            // 
            tab.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tab.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            tab.Location = new Point(309, 164);
            tab.Mode = PaintTabMode.Answer;
            tab.Name = "tab";
            tab.SelectedIndex = 0;
            tab.Size = new Size(972, 447);
            tab.TabIndex = 0;
            // 
            // dgvQuestion
            // 
            dgvQuestion.AllowUserToAddRows = false;
            dgvQuestion.AllowUserToDeleteRows = false;
            dgvQuestion.AllowUserToOrderColumns = true;
            dgvQuestion.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            dgvQuestion.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dgvQuestion.BackgroundColor = Color.White;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dgvQuestion.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dgvQuestion.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvQuestion.Columns.AddRange(new DataGridViewColumn[]
                                             {
                                                 ColumnIndex,
                                                 ColumnSM,
                                                 ColumnAnswer
                                             });
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            dgvQuestion.DefaultCellStyle = dataGridViewCellStyle2;
            dgvQuestion.GridColor = SystemColors.Control;
            dgvQuestion.Id = null;
            dgvQuestion.Location = new Point(5, 165);
            dgvQuestion.Name = "dgvQuestion";
            dgvQuestion.RowHeadersWidth = 55;
            dgvQuestion.RowTemplate.Height = 23;
            dgvQuestion.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvQuestion.Size = new Size(297, 445);
            dgvQuestion.TabIndex = 0;
            dgvQuestion.VirtualModeDataTable = null;
            dgvQuestion.CellFormatting += dgvQuestion_CellFormatting;
            dgvQuestion.EditingControlShowing += dgvQuestion_EditingControlShowing;
            // 
            // ColumnIndex
            // 
            ColumnIndex.DataPropertyName = "Index";
            ColumnIndex.HeaderText = "题号";
            ColumnIndex.Name = "ColumnIndex";
            ColumnIndex.ReadOnly = true;
            ColumnIndex.Width = 62;
            // 
            // ColumnSM
            // 
            ColumnSM.DataPropertyName = "Sm";
            ColumnSM.HeaderText = "单多选";
            ColumnSM.Name = "ColumnSM";
            ColumnSM.ReadOnly = true;
            ColumnSM.Width = 76;
            // 
            // ColumnAnswer
            // 
            ColumnAnswer.DataPropertyName = "Answer";
            dataGridViewCellStyle3.BackColor = Color.FromArgb(192, 255, 255);
            ColumnAnswer.DefaultCellStyle = dataGridViewCellStyle3;
            ColumnAnswer.HeaderText = "答案";
            ColumnAnswer.MaxInputLength = 7;
            ColumnAnswer.MinimumWidth = 100;
            ColumnAnswer.Name = "ColumnAnswer";
            // 
            // tsBtnFile
            // 
            tsBtnFile.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            tsBtnFile.Image = Properties.Resources.Copy_32x32;
            tsBtnFile.ImageTransparentColor = Color.Magenta;
            tsBtnFile.Name = "tsBtnFile";
            tsBtnFile.Size = new Size(89, 32);
            tsBtnFile.Tag = "";
            tsBtnFile.Text = "文件录入";
            tsBtnFile.Click += tsBtnFile_Click;
            // 
            // FormAnswer
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            ClientSize = new Size(1287, 616);
            Controls.Add(tab);
            Controls.Add(dgvQuestion);
            Controls.Add(panel2);
            Controls.Add(tsTool);
            Controls.Add(tsTop);
            Name = "FormAnswer";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "扫描标答";
            Activated += FormAnswer_Activated;
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            tsTop.ResumeLayout(false);
            tsTop.PerformLayout();
            tsTool.ResumeLayout(false);
            tsTool.PerformLayout();
            ((ISupportInitialize)dgvQuestion).EndInit();
            ResumeLayout(false);
        }
    }
}
