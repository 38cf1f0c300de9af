/*
 * Shows the page images of one scanned answer-sheet record in a tabbed paint control, runs
 * recognition through that control, and lets an operator correct, save, delete or step through
 * records. The constructor stores the record id, a semicolon-separated image path list, the paper,
 * the parameter object and data-access objects. Load then queues tab.Init, and each refresh copies
 * tab.Result's code, message, AB type and objective answers into the text boxes and grid. Save,
 * delete and find-student all end in btnNext_Click, which replaces id and path with the next
 * record's values and reinitializes the tab. Rotations write the edited images back over the files
 * in path, matched to tabs by index.
 */
using Emgu.CV.Structure;
using Scan.Core;
using Scan.Core.Control;
using Scan.DataAccess;
using Scan.Model;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Emgu.CV;
using Microsoft.VisualBasic;
using System.Data;
using System.Diagnostics;

namespace Scan.UI
{
    public class FormViewer : Form
    {
        #region 字段

        /// <summary>
        /// 当前记录id
        /// </summary>
        private string id;
        /// <summary>
        /// 当前试卷图像路径
        /// </summary>
        private string path;
        /// <summary>
        /// 当前试卷图像原图路径
        /// </summary>
        private readonly string filePath="";
        /// <summary>
        /// 试卷
        /// </summary>
        private readonly Paper paper;
        /// <summary>
        /// 参数对象
        /// </summary>
        private readonly Parameter parameter;
        /// <summary>
        /// 录入记录数据操作
        /// </summary>
        private readonly EnterDal enterDal;
        /// <summary>
        /// 类型
        /// </summary>
        private readonly int type;
        /// <summary>
        /// 当前身份对象
        /// </summary>
        private readonly Token token;
        /// <summary>
        /// 学生数据操作
        /// </summary>
        private readonly StudentDal studentDal;

        #endregion

        #region 控件

        private IContainer components;
        /// <summary>
        /// Bound to a DataTable whose Index, Sm and Answer columns match the DataPropertyName of
        /// ColumnIndex, ColumnSM and ColumnAnswer.
        /// </summary>
        private DataGridViewEx dgvQuestion;
        /// <summary>
        /// Holds one PaintPage per image; tab page i pairs with path.Split(';')[i] throughout this
        /// form.
        /// </summary>
        private PaintTab tab;
        private Button btnSave;
        private TextBox tbxExamcode;
        private Button btnCancel;
        private Button btnOK;
        private TextBox tbxABType;
        private TextBox tbxErroMsg;
        private TextBox tbxName;
        private Label label6;
        private Label label4;
        private Label label3;
        private Label label2;
        private ToolStrip tsTool;
        private ToolStripButton tsBtnZoomIn;
        private ToolStripButton tsBtnZoomOut;
        private ToolStripButton tsBtnSize;
        private ToolStripButton tsBtnFlip180;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tsBtnBlack;
        private ToolStripButton tsBtnWhite;
        private ToolStripButton tsBtnSave;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton tsBtnParameter;
        private ToolStripButton tsBtnChange;

        #endregion


        private DataGridViewTextBoxColumn ColumnIndex;
        private DataGridViewTextBoxColumn ColumnSM;
        private DataGridViewTextBoxColumn ColumnAnswer;
        private Button btnNext;
        private ToolStripButton tsBtnFileOpen;
        private Button btnView;
        private ToolStripButton tsBtnFlip90;
        private Button btnFindStudent;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="token">当前身份对象</param>
        /// <param name="id">记录对象id</param>
        /// <param name="name">当前学生姓名</param>
        /// <param name="path">试卷图像路径，双面路径;分割</param>
        /// <param name="paper">试卷对象</param>
        /// <param name="parameter">参数对象</param>
        /// <param name="filePath">试卷图像原图路径</param>
        public FormViewer(Token token, string id, string name, string path, Paper paper, Parameter parameter, string filePath, string picType, int type)
        {
            // Must run first, because tbxName is created here and the constructor writes its Text
            // below.
            InitializeComponent();
            this.id = id;
            this.path = path;
            this.token = token;
            this.enterDal = new EnterDal(token);
            this.paper = paper;
            paper.Visible();
            this.parameter = parameter;
            this.filePath = filePath;
            // This name stays until btnOK_Click, a student lookup, Enter in the exam-code box, or
            // btnNext_Click replaces it.
            this.tbxName.Text = name;
            this.type = type;
            this.studentDal = new StudentDal(token);
        }

        /// <summary>
        /// 参数按钮打开参数设置窗体
        /// </summary>
        private void tsBtnParameter_Click(object sender, EventArgs e)
        {
            // Without a parameter object no settings dialog opens.
            if (parameter == null)
            {
                return;
            }
            FormParamterSettings frm = new FormParamterSettings(parameter);
            // Modal; recognition triggered afterwards reads the same parameter instance that was
            // passed to the dialog.
            frm.ShowDialog();
        }
        /// <summary>
        /// 放大
        /// </summary>
        private void tsBtnZoomIn_Click(object sender, EventArgs e)
        {
            // Zoom, size, mark and image-save actions all act only on the selected page and do
            // nothing when none is selected.
            if (tab.SelectedPaintBox == null)
            {
                return;
            }
            tab.SelectedPaintBox.ZoomIn();
        }
        /// <summary>
        /// 缩小
        /// </summary>
        private void tsBtnZoomOut_Click(object sender, EventArgs e)
        {
            if (tab.SelectedPaintBox == null)
            {
                return;
            }
            tab.SelectedPaintBox.ZoomOut();
        }
        /// <summary>
        /// 原始大小
        /// </summary>
        private void tsBtnSize_Click(object sender, EventArgs e)
        {
            if (tab.SelectedPaintBox == null)
            {
                return;
            }
            tab.SelectedPaintBox.InitSize();
        }
        /// <summary>
        /// 旋转180度
        /// </summary>
        private void tsBtnFlip180_Click(object sender, EventArgs e)
        {
            // Rotates every page, not just the selected one, and needs at least as many paths as
            // tabs or paths[i] throws.
            string[] paths = path.Split(';');
            for (int i = 0; i < tab.TabPages.Count; i++)
            {
                PaintBox pb = (tab.TabPages[i] as PaintPage).PaintBox;
                pb.RotateFlip180();
                // Overwrites the image file on disk, so the rotation survives reloads and later
                // records' next-step views.
                pb.OriginalImage.Bitmap.Save(paths[i]);
            }
            // Re-runs recognition so the code, answers and name match the rotated pages.
            this.btnOK_Click(sender, e);
            
        }
        /// <summary>
        /// 加黑
        /// </summary>
        private void tsBtnBlack_Click(object sender, EventArgs e)
        {
            if (tab.SelectedPaintBox == null)
            {
                return;
            }
            // The Tag is "Black" for this button and "White" for tsBtnWhite; a missing Tag becomes
            // an empty string.
            tab.SelectedPaintBox.GraphType = ((sender as ToolStripItem).Tag ?? "").ToString();
        }
        /// <summary>
        /// 除黑
        /// </summary>
        private void tsBtnWhite_Click(object sender, EventArgs e)
        {
            if (tab.SelectedPaintBox == null)
            {
                return;
            }
            tab.SelectedPaintBox.GraphType = ((sender as ToolStripItem).Tag ?? "").ToString();
        }
        /// <summary>
        /// 保存
        /// </summary>
        private void tsBtnSave_Click(object sender, EventArgs e)
        {
            if (tab.SelectedPaintBox == null)
            {
                return;
            }
            tab.SelectedPaintBox.Save();
        }
        /// <summary>
        /// 正反调转
        /// </summary>
        private void tsBtnChange_Click(object sender, EventArgs e)
        {
            // Only a two-page paper can swap sides; any other length falls through to the message
            // below.
            if (this.paper.Length == 2)
            {
                Microsoft.VisualBasic.Devices.Computer myComputer = new Microsoft.VisualBasic.Devices.Computer();
                string path1 = path.Split(';')[0];
                string path2 = path.Split(';')[1];
                FileInfo file1 = new FileInfo(path1);
                FileInfo file2 = new FileInfo(path2);
                string name1 = file1.Name;
                string name2 = file2.Name;
                // Swaps the two file names through a temporary name; e.g. front a.tif and back
                // b.tif: a.tif becomes the temporary name, b.tif becomes a.tif, then the temporary
                // file becomes b.tif.
                myComputer.FileSystem.RenameFile(file1.FullName, "AJQK==.tif");
                myComputer.FileSystem.RenameFile(file2.FullName, name1);
                myComputer.FileSystem.RenameFile(file1.DirectoryName + "\\AJQK==.tif", name2);
                // path itself is unchanged, but because the files swapped names the same list now
                // loads the pages in reverse order.
                tab.BeginInvoke(new Action(() =>
                {
                    tab.Init(this.paper, this.parameter, path.Split(';'));
                    tbxExamcode.Text = tab.Result.Code;
                    tbxErroMsg.Text = tab.Result.ResultMsg;
                    tbxABType.Text = tab.Result.AB;
                    DataTable dt = new DataTable();
                    dt.Columns.Add("Index");
                    dt.Columns.Add("Sm");
                    dt.Columns.Add("Answer");
                    foreach (var item in tab.Result.ObjectQuestion.Values)
                    {
                        DataRow dr = dt.NewRow();
                        dr["Index"] = item.Index;
                        // DanDuoXuan 0 shows as single choice and any other value as multiple
                        // choice.
                        dr["Sm"] = item.DanDuoXuan == 0 ? "单选" : "多选";
                        dr["Answer"] = item.Result;
                        dt.Rows.Add(dr);
                    }
                    this.dgvQuestion.DataSource = dt;
                }));
                return;
            }
            MessageBox.Show("当前试卷页数不支持正反对调", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        /// <summary>
        /// 窗体加载
        /// </summary>
        private void FormViewer_Load(object sender, EventArgs e)
        {
            // Queued through BeginInvoke so it runs on the UI thread after Load returns, rather
            // than inside the Load handler.
            tab.BeginInvoke(new Action(() =>
            {
                // Init loads the pages from the current path list and produces tab.Result, which
                // the lines below read.
                tab.Init(this.paper, this.parameter, path.Split(';'));
                tbxExamcode.Text = tab.Result.Code;
                tbxErroMsg.Text = tab.Result.ResultMsg;
                tbxABType.Text = tab.Result.AB;
                DataTable dt = new DataTable();
                dt.Columns.Add("Index");
                dt.Columns.Add("Sm");
                dt.Columns.Add("Answer");
                foreach (var item in tab.Result.ObjectQuestion.Values)
                {
                    DataRow dr = dt.NewRow();
                    dr["Index"] = item.Index;
                    dr["Sm"] = item.DanDuoXuan == 0 ? "单选" : "多选";
                    dr["Answer"] = item.Result;
                    dt.Rows.Add(dr);
                }
                this.dgvQuestion.DataSource = dt;
            }));
        }
        /// <summary>
        /// 重新识别
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Re-reads the already loaded pages with the current parameter instead of reloading
            // the files as Init does.
            tab.Distinguish(parameter);
            tbxExamcode.Text = tab.Result.Code;
            tbxErroMsg.Text = tab.Result.ResultMsg;
            tbxABType.Text = tab.Result.AB;
            DataTable dt = new DataTable();
            dt.Columns.Add("Index");
            dt.Columns.Add("Sm");
            dt.Columns.Add("Answer");
            foreach (var item in tab.Result.ObjectQuestion.Values)
            {
                DataRow dr = dt.NewRow();
                dr["Index"] = item.Index;
                dr["Sm"] = item.DanDuoXuan == 0 ? "单选" : "多选";
                dr["Answer"] = item.Result;
                dt.Rows.Add(dr);
            }
            this.dgvQuestion.DataSource = dt;
            // Unlike the Init refreshes, this also looks the student name up from the trimmed
            // recognized exam code.
            this.tbxName.Text = this.enterDal.SearchStudentName(this.tbxExamcode.Text.Trim());
        }
        /// <summary>
        /// 删除
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Nothing happens unless the user confirms.
            if (MessageBox.Show("确认删除该记录吗?", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                int recordId;
                if (int.TryParse(this.id, out recordId))
                {
                    // The filter is built from the parsed integer, so only a numeric id reaches
                    // the delete.
                    enterDal.Delete("id=" + recordId);
                }
                // Advances even when the id was not numeric and nothing was deleted.
                btnNext_Click(sender, e);
            }
        }
        /// <summary>
        /// 保存
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            Result result = tab.Result;
            // An empty exam code is stored as "#"; any other text, including manual edits,
            // replaces the recognized code.
            result.Code = string.IsNullOrEmpty(tbxExamcode.Text) ? "#" : tbxExamcode.Text;
            // Persists the result with both the original-image path and the current image path
            // list, then moves on.
            enterDal.EnterResave(int.Parse(this.id), result, filePath, path);
            btnNext_Click(sender, e);
        }
        private void tbxExamcode_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only the Enter key triggers the name lookup.
            if (e.KeyChar=='\r')
            {
                this.tbxName.Text = this.enterDal.SearchStudentName(this.tbxExamcode.Text.Trim());
            }
        }

        private void FormViewer_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Disposes the paint control before the form closes, then closes the shared student
            // window.
            tab.Dispose();
            //学生查询窗体关闭销毁单例并释放资源
            FormStudent.Instance(this.token).Close();
        }
        /// <summary>
        /// 下一个
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            // Queries the record after the current id for the same type; the row must supply id,
            // path and name columns.
            DataTable dt= enterDal.GetDataNext(int.Parse(this.id), this.type);
            if (dt.Rows.Count==0)
            {
                MessageBox.Show("已无下一条学生信息", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // With no next record every top-level control, toolbar included, is disabled,
                // leaving only closing the form.
                foreach (System.Windows.Forms.Control ctrl in this.Controls)
                {
                    ctrl.Enabled = false;
                }
                return;
            }
            DataRow dr = dt.Rows[0];
            // id and path are replaced before the queued Init, so the lambda splits the new
            // record's path.
            this.id = dr["id"].ToString();
            this.path = dr["path"].ToString();
            tbxName.Text = dr["name"].ToString();
            tab.BeginInvoke(new Action(() =>
            {
                tab.Init(this.paper, this.parameter, path.Split(';'));
                tbxExamcode.Text = tab.Result.Code;
                tbxErroMsg.Text = tab.Result.ResultMsg;
                tbxABType.Text = tab.Result.AB;
                DataTable dtt = new DataTable();
                dtt.Columns.Add("Index");
                dtt.Columns.Add("Sm");
                dtt.Columns.Add("Answer");
                foreach (var item in tab.Result.ObjectQuestion.Values)
                {
                    DataRow dr2 = dtt.NewRow();
                    dr2["Index"] = item.Index;
                    dr2["Sm"] = item.DanDuoXuan == 0 ? "单选" : "多选";
                    dr2["Answer"] = item.Result;
                    dtt.Rows.Add(dr2);
                }
                this.dgvQuestion.DataSource = dtt;
            }));
        }
        /// <summary>
        /// 查找学生
        /// </summary>
        private void btnFind_Click(object sender, EventArgs e)
        {
            FormStudent frmStudent = FormStudent.Instance(this.token);
            // The callback fills exam code and name from the chosen student and then saves, which
            // also advances to the next record.
            frmStudent.OnSaveStudented += (examcode, name) =>
            {
                tbxExamcode.Text = examcode;
                tbxName.Text = name;
                btnSave_Click(sender, e);
            };
            frmStudent.Show();
        }

        private void tsBtnFileOpen_Click(object sender, EventArgs e)
        {
            // The selected tab index picks the matching file; Explorer's /select, argument opens
            // its folder with that file highlighted.
            string file = path.Split(';')[tab.SelectedIndex];
            Process.Start("Explorer", "/select,\"" + file + "\"");
        }
        /// <summary>
        /// 查看原图
        /// </summary>
        private void btnView_Click(object sender, EventArgs e)
        {
            // Nothing loads without a paper or a path list.
            if (paper == null || string.IsNullOrEmpty(path))
            {
                return;
            }
            // Reloads each file from disk as a grayscale image into the tab of the same index,
            // replacing what is displayed.
            for (int i = 0; i < path.Split(';').Length; i++)
            {
                string filepath = path.Split(';')[i];
                (tab.TabPages[i] as PaintPage).PaintBox.LoadImage(new Image<Gray, byte>(filepath));
            }
        }
        /// <summary>
        /// 旋转90度
        /// </summary>
        private void tsBtnFlip90_Click(object sender, EventArgs e)
        {
            string[] paths = path.Split(';');
            int index = tab.SelectedIndex;
            // Only the selected page is rotated and saved, and unlike the 180° rotation
            // recognition is not re-run.
            if (index >= 0)
            {
             PaintBox pb = (tab.TabPages[index] as PaintPage).PaintBox;
                pb.RotateFlip90();
                pb.OriginalImage.Bitmap.Save(paths[index]);
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing managed resources and only if it was
            // created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitializeComponent()
        {
            this.btnView = new Button();
            this.btnNext = new Button();
            this.btnSave = new Button();
            this.tbxExamcode = new TextBox();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.tbxABType = new TextBox();
            this.tbxErroMsg = new TextBox();
            this.tbxName = new TextBox();
            this.label6 = new Label();
            this.label4 = new Label();
            this.label3 = new Label();
            this.label2 = new Label();
            this.tsTool = new ToolStrip();
            this.tsBtnZoomIn = new ToolStripButton();
            this.tsBtnZoomOut = new ToolStripButton();
            this.tsBtnSize = new ToolStripButton();
            this.tsBtnFlip180 = new ToolStripButton();
            this.tsBtnFlip90 = new ToolStripButton();
            this.tsBtnChange = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.tsBtnBlack = new ToolStripButton();
            this.tsBtnWhite = new ToolStripButton();
            this.tsBtnSave = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.tsBtnParameter = new ToolStripButton();
            this.tsBtnFileOpen = new ToolStripButton();
            this.tab = new PaintTab();
            this.dgvQuestion = new DataGridViewEx();
            this.ColumnIndex = new DataGridViewTextBoxColumn();
            this.ColumnSM = new DataGridViewTextBoxColumn();
            this.ColumnAnswer = new DataGridViewTextBoxColumn();
            this.btnFindStudent = new Button();
            this.tsTool.SuspendLayout();
            ((ISupportInitialize)(this.dgvQuestion)).BeginInit();
            this.SuspendLayout();
            // 
            // btnView
            // 
            this.btnView.Image = Properties.Resources.ShowComments_32x32;
            this.btnView.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnView.Location = new System.Drawing.Point(437, 52);
            this.btnView.Name = "btnView";
            this.btnView.Size = new System.Drawing.Size(97, 35);
            this.btnView.TabIndex = 84;
            this.btnView.Text = "查看原图";
            this.btnView.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnView.UseVisualStyleBackColor = true;
            this.btnView.Click += new EventHandler(this.btnView_Click);
            // 
            // btnNext
            // 
            this.btnNext.Image = Properties.Resources.DoubleNext_32x32;
            this.btnNext.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnNext.Location = new System.Drawing.Point(765, 52);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(88, 35);
            this.btnNext.TabIndex = 82;
            this.btnNext.Text = "下一份&N";
            this.btnNext.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            // 
            // btnSave
            // 
            this.btnSave.Image = Properties.Resources.CheckBox_32x32;
            this.btnSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSave.Location = new System.Drawing.Point(860, 52);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(80, 35);
            this.btnSave.TabIndex = 81;
            this.btnSave.Text = "保存&S";
            this.btnSave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // tbxExamcode
            // 
            this.tbxExamcode.Location = new System.Drawing.Point(57, 35);
            this.tbxExamcode.Name = "tbxExamcode";
            this.tbxExamcode.Size = new System.Drawing.Size(137, 21);
            this.tbxExamcode.TabIndex = 80;
            this.tbxExamcode.KeyPress += new KeyPressEventHandler(this.tbxExamcode_KeyPress);
            // 
            // btnCancel
            // 
            this.btnCancel.Image = Properties.Resources.Close_32x32;
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.Location = new System.Drawing.Point(949, 52);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 35);
            this.btnCancel.TabIndex = 79;
            this.btnCancel.Text = "删除&D";
            this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Image = Properties.Resources.Zoom100_32x32;
            this.btnOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOK.Location = new System.Drawing.Point(544, 52);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(105, 35);
            this.btnOK.TabIndex = 78;
            this.btnOK.Text = "重新识别&R";
            this.btnOK.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // tbxABType
            // 
            this.tbxABType.BackColor = System.Drawing.SystemColors.Window;
            this.tbxABType.ForeColor = System.Drawing.Color.Red;
            this.tbxABType.Location = new System.Drawing.Point(358, 35);
            this.tbxABType.Name = "tbxABType";
            this.tbxABType.ReadOnly = true;
            this.tbxABType.Size = new System.Drawing.Size(69, 21);
            this.tbxABType.TabIndex = 75;
            // 
            // tbxErroMsg
            // 
            this.tbxErroMsg.BackColor = System.Drawing.SystemColors.Window;
            this.tbxErroMsg.ForeColor = System.Drawing.Color.Red;
            this.tbxErroMsg.Location = new System.Drawing.Point(57, 65);
            this.tbxErroMsg.Name = "tbxErroMsg";
            this.tbxErroMsg.ReadOnly = true;
            this.tbxErroMsg.Size = new System.Drawing.Size(370, 21);
            this.tbxErroMsg.TabIndex = 74;
            // 
            // tbxName
            // 
            this.tbxName.BackColor = System.Drawing.SystemColors.Window;
            this.tbxName.ForeColor = System.Drawing.Color.Red;
            this.tbxName.Location = new System.Drawing.Point(240, 35);
            this.tbxName.Name = "tbxName";
            this.tbxName.ReadOnly = true;
            this.tbxName.Size = new System.Drawing.Size(69, 21);
            this.tbxName.TabIndex = 73;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(317, 37);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(29, 12);
            this.label6.TabIndex = 70;
            this.label6.Text = "AB卡";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(19, 67);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(29, 12);
            this.label4.TabIndex = 69;
            this.label4.Text = "结果";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(203, 37);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 68;
            this.label3.Text = "姓名";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(18, 37);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 67;
            this.label2.Text = "考号";
            // 
            // tsTool
            // 
            this.tsTool.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsTool.GripStyle = ToolStripGripStyle.Hidden;
            this.tsTool.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tsTool.Items.AddRange(new ToolStripItem[] {
            this.tsBtnZoomIn,
            this.tsBtnZoomOut,
            this.tsBtnSize,
            this.tsBtnFlip180,
            this.tsBtnFlip90,
            this.tsBtnChange,
            this.toolStripSeparator1,
            this.tsBtnBlack,
            this.tsBtnWhite,
            this.tsBtnSave,
            this.toolStripSeparator2,
            this.tsBtnParameter,
            this.tsBtnFileOpen});
            this.tsTool.Location = new System.Drawing.Point(0, 0);
            this.tsTool.Name = "tsTool";
            this.tsTool.Size = new System.Drawing.Size(1085, 27);
            this.tsTool.TabIndex = 2;
            this.tsTool.Text = "toolStrip1";
            // 
            // tsBtnZoomIn
            // 
            this.tsBtnZoomIn.Image = Properties.Resources.ZoomIn_32x32;
            this.tsBtnZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnZoomIn.Name = "tsBtnZoomIn";
            this.tsBtnZoomIn.Size = new System.Drawing.Size(61, 24);
            this.tsBtnZoomIn.Text = "放大";
            this.tsBtnZoomIn.Click += new EventHandler(this.tsBtnZoomIn_Click);
            // 
            // tsBtnZoomOut
            // 
            this.tsBtnZoomOut.Image = Properties.Resources.ZoomOut_32x32;
            this.tsBtnZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnZoomOut.Name = "tsBtnZoomOut";
            this.tsBtnZoomOut.Size = new System.Drawing.Size(61, 24);
            this.tsBtnZoomOut.Text = "缩小";
            this.tsBtnZoomOut.Click += new EventHandler(this.tsBtnZoomOut_Click);
            // 
            // tsBtnSize
            // 
            this.tsBtnSize.Image = Properties.Resources.Zoom100_32x32;
            this.tsBtnSize.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnSize.Name = "tsBtnSize";
            this.tsBtnSize.Size = new System.Drawing.Size(89, 24);
            this.tsBtnSize.Text = "原始大小";
            this.tsBtnSize.Click += new EventHandler(this.tsBtnSize_Click);
            // 
            // tsBtnFlip180
            // 
            this.tsBtnFlip180.Image = Properties.Resources.Refresh_32x32;
            this.tsBtnFlip180.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnFlip180.Name = "tsBtnFlip180";
            this.tsBtnFlip180.Size = new System.Drawing.Size(91, 24);
            this.tsBtnFlip180.Text = "旋转180°";
            this.tsBtnFlip180.Click += new EventHandler(this.tsBtnFlip180_Click);
            // 
            // tsBtnFlip90
            // 
            this.tsBtnFlip90.ForeColor = System.Drawing.Color.Red;
            this.tsBtnFlip90.Image = Properties.Resources.Redo_32x32;
            this.tsBtnFlip90.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnFlip90.Name = "tsBtnFlip90";
            this.tsBtnFlip90.Size = new System.Drawing.Size(83, 24);
            this.tsBtnFlip90.Text = "旋转90°";
            this.tsBtnFlip90.Click += new EventHandler(this.tsBtnFlip90_Click);
            // 
            // tsBtnChange
            // 
            this.tsBtnChange.Image = Properties.Resources.Convert_32x32;
            this.tsBtnChange.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnChange.Name = "tsBtnChange";
            this.tsBtnChange.Size = new System.Drawing.Size(89, 24);
            this.tsBtnChange.Text = "正反对调";
            this.tsBtnChange.Click += new EventHandler(this.tsBtnChange_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // tsBtnBlack
            // 
            this.tsBtnBlack.Image = Properties.Resources.Add_32x32;
            this.tsBtnBlack.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnBlack.Name = "tsBtnBlack";
            this.tsBtnBlack.Size = new System.Drawing.Size(61, 24);
            this.tsBtnBlack.Tag = "Black";
            this.tsBtnBlack.Text = "加黑";
            this.tsBtnBlack.Click += new EventHandler(this.tsBtnBlack_Click);
            // 
            // tsBtnWhite
            // 
            this.tsBtnWhite.Image = Properties.Resources.Remove_32x32;
            this.tsBtnWhite.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnWhite.Name = "tsBtnWhite";
            this.tsBtnWhite.Size = new System.Drawing.Size(61, 24);
            this.tsBtnWhite.Tag = "White";
            this.tsBtnWhite.Text = "除黑";
            this.tsBtnWhite.Click += new EventHandler(this.tsBtnWhite_Click);
            // 
            // tsBtnSave
            // 
            this.tsBtnSave.Image = Properties.Resources.TopCenterHorizontalInside_32x32;
            this.tsBtnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnSave.Name = "tsBtnSave";
            this.tsBtnSave.Size = new System.Drawing.Size(89, 24);
            this.tsBtnSave.Text = "保存图像";
            this.tsBtnSave.Click += new EventHandler(this.tsBtnSave_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // tsBtnParameter
            // 
            this.tsBtnParameter.Image = Properties.Resources.IDE_32x32;
            this.tsBtnParameter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnParameter.Name = "tsBtnParameter";
            this.tsBtnParameter.Size = new System.Drawing.Size(89, 24);
            this.tsBtnParameter.Text = "模板参数";
            this.tsBtnParameter.Click += new EventHandler(this.tsBtnParameter_Click);
            // 
            // tsBtnFileOpen
            // 
            this.tsBtnFileOpen.Image = Properties.Resources.Article_32x32;
            this.tsBtnFileOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnFileOpen.Name = "tsBtnFileOpen";
            this.tsBtnFileOpen.Size = new System.Drawing.Size(117, 24);
            this.tsBtnFileOpen.Text = "打开文件位置";
            this.tsBtnFileOpen.Click += new EventHandler(this.tsBtnFileOpen_Click);
            // 
            // tab
            // 
            this.tab.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.tab.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tab.Location = new System.Drawing.Point(255, 92);
            this.tab.Mode = PaintTabMode.View;
            this.tab.Name = "tab";
            this.tab.SelectedIndex = 0;
            this.tab.Size = new System.Drawing.Size(826, 620);
            this.tab.TabIndex = 0;
            // 
            // dgvQuestion
            // 
            this.dgvQuestion.AllowUserToAddRows = false;
            this.dgvQuestion.AllowUserToDeleteRows = false;
            this.dgvQuestion.AllowUserToOrderColumns = true;
            this.dgvQuestion.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)));
            this.dgvQuestion.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvQuestion.BackgroundColor = System.Drawing.Color.White;
            this.dgvQuestion.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvQuestion.Columns.AddRange(new DataGridViewColumn[] {
            this.ColumnIndex,
            this.ColumnSM,
            this.ColumnAnswer});
            this.dgvQuestion.Id = null;
            this.dgvQuestion.Location = new System.Drawing.Point(8, 94);
            this.dgvQuestion.Name = "dgvQuestion";
            this.dgvQuestion.ReadOnly = true;
            this.dgvQuestion.RowHeadersWidth = 55;
            this.dgvQuestion.RowTemplate.Height = 23;
            this.dgvQuestion.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvQuestion.Size = new System.Drawing.Size(241, 618);
            this.dgvQuestion.TabIndex = 0;
            this.dgvQuestion.VirtualModeDataTable = null;
            // 
            // ColumnIndex
            // 
            this.ColumnIndex.DataPropertyName = "Index";
            this.ColumnIndex.HeaderText = "题号";
            this.ColumnIndex.Name = "ColumnIndex";
            this.ColumnIndex.ReadOnly = true;
            this.ColumnIndex.Width = 54;
            // 
            // ColumnSM
            // 
            this.ColumnSM.DataPropertyName = "Sm";
            this.ColumnSM.HeaderText = "单多选";
            this.ColumnSM.Name = "ColumnSM";
            this.ColumnSM.ReadOnly = true;
            this.ColumnSM.Width = 66;
            // 
            // ColumnAnswer
            // 
            this.ColumnAnswer.DataPropertyName = "Answer";
            this.ColumnAnswer.HeaderText = "答案";
            this.ColumnAnswer.Name = "ColumnAnswer";
            this.ColumnAnswer.ReadOnly = true;
            this.ColumnAnswer.Width = 54;
            // 
            // btnFindStudent
            // 
            this.btnFindStudent.Image = Properties.Resources.Preview_32x32;
            this.btnFindStudent.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnFindStudent.Location = new System.Drawing.Point(655, 52);
            this.btnFindStudent.Name = "btnFindStudent";
            this.btnFindStudent.Size = new System.Drawing.Size(104, 35);
            this.btnFindStudent.TabIndex = 85;
            this.btnFindStudent.Text = "查找学生&F";
            this.btnFindStudent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnFindStudent.UseVisualStyleBackColor = true;
            this.btnFindStudent.Click += new EventHandler(this.btnFind_Click);
            // 
            // FormViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1085, 717);
            this.Controls.Add(this.btnFindStudent);
            this.Controls.Add(this.tsTool);
            this.Controls.Add(this.btnView);
            this.Controls.Add(this.tab);
            this.Controls.Add(this.dgvQuestion);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.tbxABType);
            this.Controls.Add(this.tbxExamcode);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tbxErroMsg);
            this.Controls.Add(this.tbxName);
            this.MinimizeBox = false;
            this.Name = "FormViewer";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "试卷查看";
            this.WindowState = FormWindowState.Maximized;
            this.FormClosing += new FormClosingEventHandler(this.FormViewer_FormClosing);
            this.Load += new EventHandler(this.FormViewer_Load);
            this.tsTool.ResumeLayout(false);
            this.tsTool.PerformLayout();
            ((ISupportInitialize)(this.dgvQuestion)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
