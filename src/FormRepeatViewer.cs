/*
 * Shows two scanned answer-sheet records that share an exam code side by side so an operator can
 * re-recognize, correct, save or delete each one. LoadTagStudent asks EnterDal.GetRepeats for the
 * duplicates, loads the first two rows into the PaintTab controls tab1 and tab2, and then selects
 * tab1. Every toolbar and button handler acts on paintTabSelected, the tab picked with a "选中"
 * button. The selected tab's Result is shown as code, message and AB text plus a question grid.
 * After both tabs have been saved or deleted, the next duplicate pair is loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Scan.Core;
using System.IO;
using Scan.Core.Control;
using System.Drawing;
using Emgu.CV;
using Emgu.CV.Structure;
using Scan.Model;
using Microsoft.VisualBasic.Devices;
using Scan.DataAccess;
using Scan.Verify;

namespace Scan.UI
{
	public class FormRepeatViewer : Form
	{
		/// <summary>
		/// Passed to EnterResave together with the selected tab's own file list.
		/// </summary>
		private readonly string filePath;

		private readonly Paper paper;

		private readonly Parameter parameter;

		private readonly EnterDal enterDal;

		private readonly Token token;

		/// <summary>
		/// Used only for the first GetRepeats call, made when the form loads.
		/// </summary>
		private string id;

		/// <summary>
		/// Holds the examCode and name last passed to LoadTagStudent, not the values read from the
		/// repeat rows. These are reused when the next pair is fetched.
		/// </summary>
		private string examCode;

		private string name;

		/// <summary>
		/// Set when tab1's record has been saved or deleted; checked2 does the same for tab2. Once
		/// both are true the next pair loads and both flags reset.
		/// </summary>
		private bool checked1;

		private bool checked2;

		/// <summary>
		/// Stays null until Load runs btnSelected1_Click, so handlers assume the form has loaded.
		/// </summary>
		private PaintTab paintTabSelected;

		private IContainer components;
		private DataGridViewEx dgvQuestion;
		private PaintTab tab1;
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
		private DataGridViewTextBoxColumn ColumnIndex;
		private DataGridViewTextBoxColumn ColumnSM;
		private DataGridViewTextBoxColumn ColumnAnswer;
		private ToolStripButton tsBtnFileOpen;
		private Button btnView;
		private ToolStripButton tsBtnFlip90;
		private Button btnFindStudent;
		private TableLayoutPanel tableLayoutPanel1;
		private PaintTab tab2;
		private GroupBoxEx groupBoxEx2;
		private GroupBoxEx groupBoxEx1;
		private Button btnSelected2;
		private Button btnSelected1;
		private Button btnCancel;

		/// <summary>
		/// Controls must exist before any field is used. All data loading waits for the Load event.
		/// </summary>
		public FormRepeatViewer(Token token, string id, string name, string examCode, Paper paper, Parameter parameter, string filePath)
		{
			this.InitializeComponent();
			this.token = token;
			this.enterDal = new EnterDal(token);
			this.paper = paper;
			paper.Visible();
			this.parameter = parameter;
			this.filePath = filePath;
			this.id = id;
			this.examCode = examCode;
			this.name = name;
		}

		/// <summary>
		/// Edits the shared parameter object in a modal dialog. Later recognitions through
		/// Distinguish and Init use that same object.
		/// </summary>
		private void tsBtnParameter_Click(object sender, EventArgs e)
		{
			if (parameter == null)
			{
				return;
			}
			FormParamterSettings formParamterSetting = new FormParamterSettings(parameter);
			formParamterSetting.ShowDialog();
		}

		private void tsBtnZoomIn_Click(object sender, EventArgs e)
		{
			if (paintTabSelected.SelectedPaintBox == null)
			{
				return;
			}
			paintTabSelected.SelectedPaintBox.ZoomIn();
		}

		private void tsBtnZoomOut_Click(object sender, EventArgs e)
		{
			if (paintTabSelected.SelectedPaintBox == null)
			{
				return;
			}
			paintTabSelected.SelectedPaintBox.ZoomOut();
		}

		private void tsBtnSize_Click(object sender, EventArgs e)
		{
			if (paintTabSelected.SelectedPaintBox == null)
			{
				return;
			}
			paintTabSelected.SelectedPaintBox.InitSize();
		}

		/// <summary>
		/// Rotates every page of the selected tab, not only the visible one. Page i overwrites the
		/// i-th path of the semicolon-separated File list, then the tab is recognized again through
		/// btnOK_Click.
		/// </summary>
		private void tsBtnFlip180_Click(object sender, EventArgs e)
		{
			string[] files = paintTabSelected.File.Split(';');
			for (int i = 0; i < paintTabSelected.TabPages.Count; i++)
			{
				PaintBox paintBox = (paintTabSelected.TabPages[i] as PaintPage).PaintBox;
				paintBox.RotateFlip180();
				paintBox.OriginalImage.Bitmap.Save(files[i]);
			}
			btnOK_Click(sender, e);
		}

		private void tsBtnBlack_Click(object sender, EventArgs e)
		{
			if (paintTabSelected.SelectedPaintBox == null)
			{
				return;
			}
			// The button's Tag ("Black" here, "White" in the next handler) becomes the drawing
			// mode; a missing Tag gives an empty string.
			paintTabSelected.SelectedPaintBox.GraphType = ((sender as ToolStripItem).Tag ?? "").ToString();
		}

		private void tsBtnWhite_Click(object sender, EventArgs e)
		{
			if (paintTabSelected.SelectedPaintBox == null)
			{
				return;
			}
			paintTabSelected.SelectedPaintBox.GraphType = ((sender as ToolStripItem).Tag ?? "").ToString();
		}

		private void tsBtnSave_Click(object sender, EventArgs e)
		{
			if (paintTabSelected.SelectedPaintBox == null)
			{
				return;
			}
			paintTabSelected.SelectedPaintBox.Save();
		}

		/// <summary>
		/// Swaps the front and back image files of a two-page sheet on disk. A direct rename would
		/// collide, so three renames go through a temporary name. Example: a.jpg→temp, b.jpg→a.jpg,
		/// temp→b.jpg. The tab is then rebuilt from the same path list, which now points at the
		/// swapped images.
		/// </summary>
		private void tsBtnChange_Click(object sender, EventArgs e)
		{
			if (paper.Length == 2)
			{
				FileInfo file1 = new FileInfo(paintTabSelected.File.Split(';')[0]);
				FileInfo file2 = new FileInfo(paintTabSelected.File.Split(';')[1]);
				string name1 = file1.Name;
				string name2 = file2.Name;
				Computer computer = new Computer();
				// The temporary name joins a fixed prefix with the extension, and
				// FileInfo.Extension already includes its dot. Step 187 rebuilds that same path to
				// rename it back.
				computer.FileSystem.RenameFile(file1.FullName, "AJQKXFMYJ==." + file1.Extension);
				computer.FileSystem.RenameFile(file2.FullName, name1);
				computer.FileSystem.RenameFile(file1.DirectoryName + "\\AJQKXFMYJ==." + file1.Extension, name2);
				// Runs after this handler returns, on the tab's UI thread, and refreshes the
				// display the same way ShowAnswerSelected does.
				paintTabSelected.BeginInvoke(new Action(() =>
				{
					paintTabSelected.Init(paper, parameter, paintTabSelected.File.Split(';'));
					tbxExamcode.Text = paintTabSelected.Result.Code;
					tbxErroMsg.Text = paintTabSelected.Result.ResultMsg;
					tbxABType.Text = paintTabSelected.Result.AB;
					DataTable dt = new DataTable();
					dt.Columns.Add("Index");
					dt.Columns.Add("Sm");
					dt.Columns.Add("Answer");
					foreach (Question question in paintTabSelected.Result.ObjectQuestion.Values)
					{
						DataRow dataRow = dt.NewRow();
						dataRow["Index"] = question.Index;
						// A DanDuoXuan value of 0 is labelled single choice; any other value is
						// labelled multiple choice.
						dataRow["Sm"] = (question.DanDuoXuan == 0 ? "单选" : "多选");
						dataRow["Answer"] = question.Result;
						dt.Rows.Add(dataRow);
					}
					dgvQuestion.DataSource = dt;
				}));
				return;
			}
			if (paper.Length != 2)
			{
				MessageBox.Show("当前试卷页数不支持正反对调", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Recognizes the selected tab again with the current parameter, redisplays its result, and
		/// looks up the student name for the recognized code.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			paintTabSelected.Distinguish(parameter);
			tbxExamcode.Text = paintTabSelected.Result.Code;
			tbxErroMsg.Text = paintTabSelected.Result.ResultMsg;
			tbxABType.Text = paintTabSelected.Result.AB;
			DataTable dt = new DataTable();
			dt.Columns.Add("Index");
			dt.Columns.Add("Sm");
			dt.Columns.Add("Answer");
			foreach (Question value in paintTabSelected.Result.ObjectQuestion.Values)
			{
				DataRow dataRow = dt.NewRow();
				dataRow["Index"] = value.Index;
				dataRow["Sm"] = (value.DanDuoXuan == 0 ? "单选" : "多选");
				dataRow["Answer"] = value.Result;
				dt.Rows.Add(dataRow);
			}
			dgvQuestion.DataSource = dt;
			tbxName.Text = enterDal.SearchStudentName(tbxExamcode.Text.Trim());
		}

		/// <summary>
		/// Writes the selected tab's Result back under its Key. Key must parse as an int or
		/// int.Parse throws.
		/// </summary>
		private void btnSave_Click(object sender, EventArgs e)
		{
			if (paintTabSelected == null || string.IsNullOrEmpty(paintTabSelected.File))
			{
				return;
			}
			Result result = paintTabSelected.Result;
			// A blank code box is stored as "#", so "" becomes "#" and "123" stays "123". This
			// assignment also changes the tab's own Result object.
			result.Code = (string.IsNullOrEmpty(tbxExamcode.Text) ? "#" : tbxExamcode.Text);
			enterDal.EnterResave(int.Parse(paintTabSelected.Key), result, filePath, paintTabSelected.File);
			MessageBox.Show("保存完成", "提示", MessageBoxButtons.OK);
			// Tabs are identified by their designer Name, so renaming tab1 or tab2 would stop
			// these flags from being set.
			if (paintTabSelected.Name == "tab1")
			{
				checked1 = true;
			}
			if (paintTabSelected.Name == "tab2")
			{
				checked2 = true;
			}
			if (checked1 && checked2)
			{
				LoadTagStudent(examCode, name, paintTabSelected.Key);
			}
		}

		/// <summary>
		/// Pressing Enter in the code box looks up the student name without saving.
		/// </summary>
		private void tbxExamcode_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				tbxName.Text = enterDal.SearchStudentName(tbxExamcode.Text.Trim());
			}
		}

		/// <summary>
		/// Also closes the shared FormStudent instance that btnFind_Click may have opened.
		/// </summary>
		private void FormRepeatViewer_FormClosing(object sender, FormClosingEventArgs e)
		{
			tab1.Dispose();
			tab2.Dispose();
			FormStudent.Instance(token).Close();
		}

		/// <summary>
		/// When a student is picked in FormStudent, its code and name fill the boxes and the
		/// selected tab is saved at once through btnSave_Click.
		/// </summary>
		private void btnFind_Click(object sender, EventArgs e)
		{
			FormStudent formStudent = FormStudent.Instance(token);
			formStudent.OnSaveStudented += (examcode, name) =>
			{
				tbxExamcode.Text = examcode;
				tbxName.Text = name;
				btnSave_Click(sender, e);
			};
			formStudent.Show();
		}

		/// <summary>
		/// Opens Explorer with the file of the currently visible page highlighted.
		/// </summary>
		private void tsBtnFileOpen_Click(object sender, EventArgs e)
		{
			string[] files = paintTabSelected.File.Split(';');
			Process.Start("Explorer", "/select," + files[paintTabSelected.SelectedIndex]);
		}

		/// <summary>
		/// Reloads each page from its file on disk as an 8-bit grayscale image. Page i takes the
		/// i-th path in File.
		/// </summary>
		private void btnView_Click(object sender, EventArgs e)
		{
			if (paper == null || string.IsNullOrEmpty(paintTabSelected.File))
			{
				return;
			}
			for (int i = 0; i < paintTabSelected.File.Split(';').Length; i++)
			{
				string file = paintTabSelected.File.Split(';')[i];
				(paintTabSelected.TabPages[i] as PaintPage).PaintBox.LoadImage(new Image<Gray, byte>(file));
			}
		}

		/// <summary>
		/// Unlike the 180° rotation, this turns and overwrites only the visible page and does not
		/// recognize it again.
		/// </summary>
		private void tsBtnFlip90_Click(object sender, EventArgs e)
		{
			string[] files = paintTabSelected.File.Split(';');
			int selectedIndex = paintTabSelected.SelectedIndex;
			if (selectedIndex >= 0)
			{
				PaintBox paintBox = (paintTabSelected.TabPages[selectedIndex] as PaintPage).PaintBox;
				paintBox.RotateFlip90();
				paintBox.OriginalImage.Bitmap.Save(files[selectedIndex]);
			}
		}

		/// <summary>
		/// Puts a green border on the first group, makes tab1 the target of all actions, and shows
		/// its stored result.
		/// </summary>
		private void btnSelected1_Click(object sender, EventArgs e)
		{
			groupBoxEx2.BorderColor = SystemColors.Control;
			groupBoxEx1.BorderColor = Color.ForestGreen;
			groupBoxEx2.Refresh();
			groupBoxEx1.Refresh();
			paintTabSelected = tab1;
			ShowAnswerSelected();
		}

		private void btnSelected2_Click(object sender, EventArgs e)
		{
			groupBoxEx1.BorderColor = SystemColors.Control;
			groupBoxEx2.BorderColor = Color.ForestGreen;
			groupBoxEx2.Refresh();
			groupBoxEx1.Refresh();
			paintTabSelected = tab2;
			ShowAnswerSelected();
		}

		/// <summary>
		/// Displays the selected tab's existing Result without running recognition again.
		/// </summary>
		private void ShowAnswerSelected()
		{
			tbxExamcode.Text = paintTabSelected.Result.Code;
			tbxErroMsg.Text = paintTabSelected.Result.ResultMsg;
			tbxABType.Text = paintTabSelected.Result.AB;
			DataTable dt = new DataTable();
			dt.Columns.Add("Index");
			dt.Columns.Add("Sm");
			dt.Columns.Add("Answer");
			foreach (Question value in paintTabSelected.Result.ObjectQuestion.Values)
			{
				DataRow dataRow = dt.NewRow();
				dataRow["Index"] = value.Index;
				dataRow["Sm"] = (value.DanDuoXuan == 0 ? "单选" : "多选");
				dataRow["Answer"] = value.Result;
				dt.Rows.Add(dataRow);
			}
			dgvQuestion.DataSource = dt;
		}

		/// <summary>
		/// Deletes the selected record after a Yes/No confirmation. A deletion counts as settling
		/// that tab in the same way a save does.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			if (paintTabSelected == null || string.IsNullOrEmpty(paintTabSelected.File))
			{
				return;
			}
			if (MessageBox.Show("确认删除该记录吗?", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				enterDal.Delete("id=" + paintTabSelected.Key);
				if (paintTabSelected.Name == "tab1")
				{
					checked1 = true;
				}
				if (paintTabSelected.Name == "tab2")
				{
					checked2 = true;
				}
				if (checked1 && checked2)
				{
					LoadTagStudent(examCode, name, paintTabSelected.Key);
				}
			}
		}

		/// <summary>
		/// Loads the next duplicate pair. Row 0 of GetRepeats goes to tab1 and row 1 to tab2; a tab
		/// with no row is cleared with Init(). Loading ends with tab1 selected.
		/// </summary>
		private void LoadTagStudent(string examCode, string name, string id)
		{
			checked1 = checked2 = false;
			this.examCode = examCode;
			this.name = name;
			// The form's Tag holds the title format, with {0} as the name and {1} as the code. The
			// title is set from the arguments here, then set again from row 0 when that row
			// exists.
			Text = string.Format(Tag.ToString(), name, examCode);
			DataTable repeats = enterDal.GetRepeats(id, examCode);
			if (repeats.Rows.Count > 0)
			{
				string firstFile = repeats.Rows[0]["path"].ToString();
				// These assignments change only the parameters, not the fields set above.
				id = repeats.Rows[0]["id"].ToString();
				examCode = repeats.Rows[0]["examCode"].ToString();
				name = repeats.Rows[0]["name"].ToString();
				Text = string.Format(Tag.ToString(), name, examCode);
				tab1.Key = id;
				tab1.File = firstFile;
				// Invoke keeps Init on the form's UI thread.
				Invoke(new Action(() => tab1.Init(paper, parameter, tab1.File.Split(';'))));
			}
			else
			{
				tab1.Init();
			}
			if (repeats.Rows.Count > 1)
			{
				string secondId = repeats.Rows[1]["id"].ToString();
				string secondFile = repeats.Rows[1]["path"].ToString();
				tab2.Key = secondId;
				tab2.File = secondFile;
				Invoke(new Action(() => tab2.Init(paper, parameter, tab2.File.Split(';'))));
			}
			else
			{
				tab2.Init();
			}
			btnSelected1_Click(null, null);
			ShowAnswerSelected();
		}

		/// <summary>
		/// Starts the first load with the id, code and name given to the constructor.
		/// </summary>
		private void FormRepeatViewer_Load(object sender, EventArgs e)
		{
			LoadTagStudent(examCode, name, id);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout and wires each handler. The form's Tag title format and the
		/// Black/White button Tags set here are read by the code above.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnView = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.tbxExamcode = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.tbxABType = new System.Windows.Forms.TextBox();
			this.tbxErroMsg = new System.Windows.Forms.TextBox();
			this.tbxName = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.tsTool = new System.Windows.Forms.ToolStrip();
			this.tsBtnZoomIn = new System.Windows.Forms.ToolStripButton();
			this.tsBtnZoomOut = new System.Windows.Forms.ToolStripButton();
			this.tsBtnSize = new System.Windows.Forms.ToolStripButton();
			this.tsBtnFlip180 = new System.Windows.Forms.ToolStripButton();
			this.tsBtnFlip90 = new System.Windows.Forms.ToolStripButton();
			this.tsBtnChange = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsBtnBlack = new System.Windows.Forms.ToolStripButton();
			this.tsBtnWhite = new System.Windows.Forms.ToolStripButton();
			this.tsBtnSave = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.tsBtnParameter = new System.Windows.Forms.ToolStripButton();
			this.tsBtnFileOpen = new System.Windows.Forms.ToolStripButton();
			this.tab1 = new Scan.Core.Control.PaintTab();
			this.dgvQuestion = new Scan.Core.Control.DataGridViewEx();
			this.ColumnIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnSM = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnAnswer = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.btnFindStudent = new System.Windows.Forms.Button();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.groupBoxEx2 = new Scan.Core.Control.GroupBoxEx();
			this.btnSelected2 = new System.Windows.Forms.Button();
			this.tab2 = new Scan.Core.Control.PaintTab();
			this.groupBoxEx1 = new Scan.Core.Control.GroupBoxEx();
			this.btnSelected1 = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tsTool.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvQuestion)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.groupBoxEx2.SuspendLayout();
			this.groupBoxEx1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnView
			// 
			this.btnView.Image = global::Scan.UI.Properties.Resources.ShowComments_32x32;
			this.btnView.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnView.Location = new System.Drawing.Point(437, 52);
			this.btnView.Name = "btnView";
			this.btnView.Size = new System.Drawing.Size(97, 35);
			this.btnView.TabIndex = 84;
			this.btnView.Text = "查看原图";
			this.btnView.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnView.UseVisualStyleBackColor = true;
			this.btnView.Click += new System.EventHandler(this.btnView_Click);
			// 
			// btnSave
			// 
			this.btnSave.Image = global::Scan.UI.Properties.Resources.CheckBox_32x32;
			this.btnSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSave.Location = new System.Drawing.Point(767, 52);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(80, 35);
			this.btnSave.TabIndex = 81;
			this.btnSave.Text = "保存&S";
			this.btnSave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// tbxExamcode
			// 
			this.tbxExamcode.Location = new System.Drawing.Point(57, 35);
			this.tbxExamcode.Name = "tbxExamcode";
			this.tbxExamcode.Size = new System.Drawing.Size(137, 21);
			this.tbxExamcode.TabIndex = 80;
			this.tbxExamcode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxExamcode_KeyPress);
			// 
			// btnOK
			// 
			this.btnOK.Image = global::Scan.UI.Properties.Resources.Zoom100_32x32;
			this.btnOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnOK.Location = new System.Drawing.Point(544, 52);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(105, 35);
			this.btnOK.TabIndex = 78;
			this.btnOK.Text = "重新识别&R";
			this.btnOK.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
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
			this.tsTool.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsTool.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.tsTool.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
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
			this.tsBtnZoomIn.Image = global::Scan.UI.Properties.Resources.ZoomIn_32x32;
			this.tsBtnZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnZoomIn.Name = "tsBtnZoomIn";
			this.tsBtnZoomIn.Size = new System.Drawing.Size(61, 24);
			this.tsBtnZoomIn.Text = "放大";
			this.tsBtnZoomIn.Click += new System.EventHandler(this.tsBtnZoomIn_Click);
			// 
			// tsBtnZoomOut
			// 
			this.tsBtnZoomOut.Image = global::Scan.UI.Properties.Resources.ZoomOut_32x32;
			this.tsBtnZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnZoomOut.Name = "tsBtnZoomOut";
			this.tsBtnZoomOut.Size = new System.Drawing.Size(61, 24);
			this.tsBtnZoomOut.Text = "缩小";
			this.tsBtnZoomOut.Click += new System.EventHandler(this.tsBtnZoomOut_Click);
			// 
			// tsBtnSize
			// 
			this.tsBtnSize.Image = global::Scan.UI.Properties.Resources.Zoom100_32x32;
			this.tsBtnSize.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnSize.Name = "tsBtnSize";
			this.tsBtnSize.Size = new System.Drawing.Size(89, 24);
			this.tsBtnSize.Text = "原始大小";
			this.tsBtnSize.Click += new System.EventHandler(this.tsBtnSize_Click);
			// 
			// tsBtnFlip180
			// 
			this.tsBtnFlip180.Image = global::Scan.UI.Properties.Resources.Refresh_32x32;
			this.tsBtnFlip180.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnFlip180.Name = "tsBtnFlip180";
			this.tsBtnFlip180.Size = new System.Drawing.Size(91, 24);
			this.tsBtnFlip180.Text = "旋转180°";
			this.tsBtnFlip180.Click += new System.EventHandler(this.tsBtnFlip180_Click);
			// 
			// tsBtnFlip90
			// 
			this.tsBtnFlip90.ForeColor = System.Drawing.Color.Red;
			this.tsBtnFlip90.Image = global::Scan.UI.Properties.Resources.Redo_32x32;
			this.tsBtnFlip90.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnFlip90.Name = "tsBtnFlip90";
			this.tsBtnFlip90.Size = new System.Drawing.Size(83, 24);
			this.tsBtnFlip90.Text = "旋转90°";
			this.tsBtnFlip90.Click += new System.EventHandler(this.tsBtnFlip90_Click);
			// 
			// tsBtnChange
			// 
			this.tsBtnChange.Image = global::Scan.UI.Properties.Resources.Convert_32x32;
			this.tsBtnChange.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnChange.Name = "tsBtnChange";
			this.tsBtnChange.Size = new System.Drawing.Size(89, 24);
			this.tsBtnChange.Text = "正反对调";
			this.tsBtnChange.Click += new System.EventHandler(this.tsBtnChange_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
			// 
			// tsBtnBlack
			// 
			this.tsBtnBlack.Image = global::Scan.UI.Properties.Resources.Add_32x32;
			this.tsBtnBlack.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnBlack.Name = "tsBtnBlack";
			this.tsBtnBlack.Size = new System.Drawing.Size(61, 24);
			this.tsBtnBlack.Tag = "Black";
			this.tsBtnBlack.Text = "加黑";
			this.tsBtnBlack.Click += new System.EventHandler(this.tsBtnBlack_Click);
			// 
			// tsBtnWhite
			// 
			this.tsBtnWhite.Image = global::Scan.UI.Properties.Resources.Remove_32x32;
			this.tsBtnWhite.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnWhite.Name = "tsBtnWhite";
			this.tsBtnWhite.Size = new System.Drawing.Size(61, 24);
			this.tsBtnWhite.Tag = "White";
			this.tsBtnWhite.Text = "除黑";
			this.tsBtnWhite.Click += new System.EventHandler(this.tsBtnWhite_Click);
			// 
			// tsBtnSave
			// 
			this.tsBtnSave.Image = global::Scan.UI.Properties.Resources.TopCenterHorizontalInside_32x32;
			this.tsBtnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnSave.Name = "tsBtnSave";
			this.tsBtnSave.Size = new System.Drawing.Size(89, 24);
			this.tsBtnSave.Text = "保存图像";
			this.tsBtnSave.Click += new System.EventHandler(this.tsBtnSave_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
			// 
			// tsBtnParameter
			// 
			this.tsBtnParameter.Image = global::Scan.UI.Properties.Resources.IDE_32x32;
			this.tsBtnParameter.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnParameter.Name = "tsBtnParameter";
			this.tsBtnParameter.Size = new System.Drawing.Size(89, 24);
			this.tsBtnParameter.Text = "模板参数";
			this.tsBtnParameter.Click += new System.EventHandler(this.tsBtnParameter_Click);
			// 
			// tsBtnFileOpen
			// 
			this.tsBtnFileOpen.Image = global::Scan.UI.Properties.Resources.Article_32x32;
			this.tsBtnFileOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnFileOpen.Name = "tsBtnFileOpen";
			this.tsBtnFileOpen.Size = new System.Drawing.Size(117, 24);
			this.tsBtnFileOpen.Text = "打开文件位置";
			this.tsBtnFileOpen.Click += new System.EventHandler(this.tsBtnFileOpen_Click);
			// 
			// tab1
			// 
			this.tab1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tab1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.tab1.Location = new System.Drawing.Point(3, 36);
			this.tab1.Mode = Scan.Core.Control.PaintTabMode.Data;
			this.tab1.Name = "tab1";
			this.tab1.SelectedIndex = 0;
			this.tab1.Size = new System.Drawing.Size(397, 573);
			this.tab1.TabIndex = 0;
			// 
			// dgvQuestion
			// 
			this.dgvQuestion.AllowUserToAddRows = false;
			this.dgvQuestion.AllowUserToDeleteRows = false;
			this.dgvQuestion.AllowUserToOrderColumns = true;
			this.dgvQuestion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.dgvQuestion.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.dgvQuestion.BackgroundColor = System.Drawing.Color.White;
			this.dgvQuestion.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvQuestion.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnIndex,
            this.ColumnSM,
            this.ColumnAnswer});
			this.dgvQuestion.Id = null;
			this.dgvQuestion.Location = new System.Drawing.Point(8, 94);
			this.dgvQuestion.Name = "dgvQuestion";
			this.dgvQuestion.ReadOnly = true;
			this.dgvQuestion.RowHeadersWidth = 55;
			this.dgvQuestion.RowTemplate.Height = 23;
			this.dgvQuestion.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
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
			this.btnFindStudent.Image = global::Scan.UI.Properties.Resources.Preview_32x32;
			this.btnFindStudent.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnFindStudent.Location = new System.Drawing.Point(655, 52);
			this.btnFindStudent.Name = "btnFindStudent";
			this.btnFindStudent.Size = new System.Drawing.Size(104, 35);
			this.btnFindStudent.TabIndex = 85;
			this.btnFindStudent.Text = "查找学生&F";
			this.btnFindStudent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnFindStudent.UseVisualStyleBackColor = true;
			this.btnFindStudent.Click += new System.EventHandler(this.btnFind_Click);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Controls.Add(this.groupBoxEx2, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.groupBoxEx1, 0, 0);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(255, 94);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(818, 618);
			this.tableLayoutPanel1.TabIndex = 86;
			// 
			// groupBoxEx2
			// 
			this.groupBoxEx2.BorderAll = true;
			this.groupBoxEx2.BorderColor = System.Drawing.SystemColors.Control;
			this.groupBoxEx2.Controls.Add(this.btnSelected2);
			this.groupBoxEx2.Controls.Add(this.tab2);
			this.groupBoxEx2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBoxEx2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.groupBoxEx2.Location = new System.Drawing.Point(412, 3);
			this.groupBoxEx2.Name = "groupBoxEx2";
			this.groupBoxEx2.Padding = new System.Windows.Forms.Padding(3, 20, 3, 3);
			this.groupBoxEx2.Size = new System.Drawing.Size(403, 612);
			this.groupBoxEx2.TabIndex = 1;
			this.groupBoxEx2.TabStop = false;
			this.groupBoxEx2.Text = "考号重复 2";
			this.groupBoxEx2.TitleColor = System.Drawing.Color.Black;
			this.groupBoxEx2.TitlePaddingLeft = 8;
			// 
			// btnSelected2
			// 
			this.btnSelected2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnSelected2.Location = new System.Drawing.Point(318, 20);
			this.btnSelected2.Name = "btnSelected2";
			this.btnSelected2.Size = new System.Drawing.Size(75, 25);
			this.btnSelected2.TabIndex = 2;
			this.btnSelected2.Text = "选中";
			this.btnSelected2.UseVisualStyleBackColor = true;
			this.btnSelected2.Click += new System.EventHandler(this.btnSelected2_Click);
			// 
			// tab2
			// 
			this.tab2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tab2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.tab2.Location = new System.Drawing.Point(3, 36);
			this.tab2.Mode = Scan.Core.Control.PaintTabMode.Data;
			this.tab2.Name = "tab2";
			this.tab2.SelectedIndex = 0;
			this.tab2.Size = new System.Drawing.Size(397, 573);
			this.tab2.TabIndex = 1;
			// 
			// groupBoxEx1
			// 
			this.groupBoxEx1.BorderAll = true;
			this.groupBoxEx1.BorderColor = System.Drawing.SystemColors.Control;
			this.groupBoxEx1.Controls.Add(this.btnSelected1);
			this.groupBoxEx1.Controls.Add(this.tab1);
			this.groupBoxEx1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBoxEx1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.groupBoxEx1.Location = new System.Drawing.Point(3, 3);
			this.groupBoxEx1.Name = "groupBoxEx1";
			this.groupBoxEx1.Padding = new System.Windows.Forms.Padding(3, 20, 3, 3);
			this.groupBoxEx1.Size = new System.Drawing.Size(403, 612);
			this.groupBoxEx1.TabIndex = 0;
			this.groupBoxEx1.TabStop = false;
			this.groupBoxEx1.Text = "考号重复 1";
			this.groupBoxEx1.TitleColor = System.Drawing.Color.Black;
			this.groupBoxEx1.TitlePaddingLeft = 8;
			// 
			// btnSelected1
			// 
			this.btnSelected1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnSelected1.Location = new System.Drawing.Point(318, 20);
			this.btnSelected1.Name = "btnSelected1";
			this.btnSelected1.Size = new System.Drawing.Size(75, 25);
			this.btnSelected1.TabIndex = 1;
			this.btnSelected1.Text = "选中";
			this.btnSelected1.UseVisualStyleBackColor = true;
			this.btnSelected1.Click += new System.EventHandler(this.btnSelected1_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Image = global::Scan.UI.Properties.Resources.Close_32x32;
			this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnCancel.Location = new System.Drawing.Point(855, 52);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 35);
			this.btnCancel.TabIndex = 87;
			this.btnCancel.Text = "删除&D";
			this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// FormRepeatViewer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1085, 717);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.btnFindStudent);
			this.Controls.Add(this.tsTool);
			this.Controls.Add(this.btnView);
			this.Controls.Add(this.dgvQuestion);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.tbxABType);
			this.Controls.Add(this.tbxExamcode);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.tbxErroMsg);
			this.Controls.Add(this.tbxName);
			this.MinimizeBox = false;
			this.Name = "FormRepeatViewer";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Tag = "试卷查看 -考号重复：{0}（{1}）";
			this.Text = "试卷查看 -考号重复";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormRepeatViewer_FormClosing);
			this.Load += new System.EventHandler(this.FormRepeatViewer_Load);
			this.tsTool.ResumeLayout(false);
			this.tsTool.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvQuestion)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.groupBoxEx2.ResumeLayout(false);
			this.groupBoxEx1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
