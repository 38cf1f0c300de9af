/*
 * A dialog that builds a new template for the token's subject from page images the user picks. The
 * chosen files are listed sorted by file name, which fixes the page order. On OK they become a
 * one-row table holding the pages as Base64 joined with ';', the page count, the first page's
 * width and height and an empty Context. That table goes to TemplateDal.UpdateTemplate. The dialog
 * closes with OK only when that call returns 1. Any other result or an exception keeps it open
 * with a message, and exceptions are also logged.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using log4net;
using Scan.Core;
using Scan.DataAccess;
using Scan.Model;

namespace Scan.UI
{
    /// <summary>New template for the token's subject from page image files.</summary>
    public class FormTemplateAdd : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(FormTemplateAdd));
        private readonly Token token;

        private Label lbSubject;
        private ListBox lbxFiles;
        private Button btnChoose;
        private Button btnOK;
        private Button btnCancel;

        public FormTemplateAdd(Token token)
        {
            this.token = token;
            InitializeComponent();
            lbSubject.Text = string.Format("科目：{0}    试卷图片（按页序）：", token.SubjectName);
        }

        private void btnChoose_Click(object sender, EventArgs e)
        {
            var openFileDialog = new OpenFileDialog
            {
                Multiselect = true,
                Filter = @"所有类型|*.jpeg;*.jpg;*.png;*.tif;*.tiff;*.bmp|" +
                         @"JPEG Image|*.jpeg;*.jpg;|PNG Image|*.png|TIF Image|*.tif;*.tiff"
            };
            if (openFileDialog.ShowDialog() != DialogResult.OK) return;
            // The pages follow the file names: A1 is the first name in order.
            lbxFiles.Items.Clear();
            // Files are ordered by name alone, ignoring case, whatever folder each is in. Ordinal
            // order compares character by character, so page10.png comes before page2.png.
            lbxFiles.Items.AddRange(openFileDialog.FileNames.OrderBy(x => Path.GetFileName(x), StringComparer.OrdinalIgnoreCase)
                .ToArray<object>());
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (lbxFiles.Items.Count == 0)
            {
                MessageBox.Show("请选择试卷图片", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            try
            {
                Cursor = Cursors.WaitCursor;
                // Only a return of exactly 1 counts as success. CreateTable runs inside the try,
                // so an image file that cannot be read ends in the catch.
                if (new TemplateDal(token).UpdateTemplate(token.SubjectId, CreateTable()) != 1)
                {
                    MessageBox.Show("创建模板失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                log.Error("创建模板失败", ex);
                MessageBox.Show(ex.Message, "创建模板失败", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // The cursor is restored on every path, including the early return on failure.
                Cursor = Cursors.Default;
            }
        }

        /// <summary>The template row: the pages as ';'-joined Base64, their count and the first page's size.</summary>
        private DataTable CreateTable()
        {
            var files = lbxFiles.Items.Cast<string>().ToArray();
            var images = new string[files.Length];
            var size = Size.Empty;
            for (var i = 0; i < files.Length; i++)
            {
                // using releases each bitmap as soon as it has been converted.
                using (var bitmap = new Bitmap(files[i]))
                {
                    // Width and Height come from the first page alone.
                    if (i == 0) size = bitmap.Size;
                    images[i] = ImageTool.ImgToBase64String(bitmap);
                }
            }
            var table = new DataTable();
            table.Columns.Add("Image", typeof(string));
            table.Columns.Add("Count", typeof(int));
            table.Columns.Add("Width", typeof(int));
            table.Columns.Add("Height", typeof(int));
            table.Columns.Add("Context", typeof(string));
            // Three files give "p1;p2;p3" with a Count of 3, and Context starts empty.
            table.Rows.Add(string.Join(";", images), files.Length, size.Width, size.Height, "");
            return table;
        }

        private void InitializeComponent()
        {
            lbSubject = new Label();
            lbxFiles = new ListBox();
            btnChoose = new Button();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // lbSubject
            // 
            lbSubject.AutoSize = true;
            lbSubject.Location = new Point(15, 15);
            // 
            // lbxFiles
            // 
            lbxFiles.HorizontalScrollbar = true;
            lbxFiles.Location = new Point(15, 40);
            lbxFiles.Size = new Size(450, 160);
            // 
            // btnChoose
            // 
            btnChoose.Location = new Point(15, 212);
            btnChoose.Size = new Size(100, 28);
            btnChoose.Text = "选择图片";
            btnChoose.Click += btnChoose_Click;
            // 
            // btnOK
            // 
            btnOK.Location = new Point(285, 212);
            btnOK.Size = new Size(80, 28);
            btnOK.Text = "确定";
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(385, 212);
            btnCancel.Size = new Size(80, 28);
            btnCancel.Text = "取消";
            // 
            // FormTemplateAdd
            // 
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(480, 255);
            Controls.AddRange(new System.Windows.Forms.Control[] { lbSubject, lbxFiles, btnChoose, btnOK, btnCancel });
            Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormTemplateAdd";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "新建模板";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
