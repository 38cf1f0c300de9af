/*
 * Shows the current subject's export data and its absentee list. On each activation it reads the
 * template, paper and entry flag through a posted BeginInvoke call. Only when the subject has been
 * entered does it fill the objective and subjective grids and reload the absentee table. LoadData
 * needs paper, so it produces nothing before an activation has set it. The upload buttons hand the
 * bound tables to modal dialogs, and the pager callback and Excel export both read lossData.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using Scan.Core;
using Scan.DataAccess;
using Scan.Model;
using Scan.UI.Code;
using Newtonsoft.Json;

namespace Scan.UI
{
    public partial class FormResult : Form
    {
        /// <summary>
        /// Built from the token passed to the constructor and kept for the form's lifetime.
        /// </summary>
        private readonly EnterDal enterDal;
        private readonly CheckDal checkDal;
        private readonly Token currentToken;

        /// <summary>
        /// Absentee rows from the last activation in which the subject was entered; null until
        /// then, which the pager and the export treat as no data.
        /// </summary>
        private DataTable lossData;
        /// <summary>
        /// Template path set on activation and passed to the image upload dialog; empty before the
        /// first activation.
        /// </summary>
        private string path = "";
        /// <summary>
        /// Null when the template has no context, and then LoadData does nothing.
        /// </summary>
        private Paper paper;
        private bool isEnter;

        public FormResult(Token user)
        {
            currentToken = user;
            checkDal = new CheckDal(currentToken);
            enterDal = new EnterDal(currentToken);
            InitializeComponent();
        }

        /// <summary>
        /// Loads one export table and splits it into two views: the original is trimmed for the
        /// objective grid, and a copy taken beforehand is trimmed for the subjective grid.
        /// </summary>
        private void LoadData()
        {
            if (currentToken.SubjectId > 0 && paper != null)
            {
                DataTable data = enterDal.GetNormalExport(currentToken.SubjectId);

                #region 客观题

                // Copied before any column is removed, so 图片 and SavePath are still present for
                // the subjective view.
                DataTable subjective = data.Copy();
                // Enumerates a clone's columns because removing from data.Columns while
                // enumerating it would throw.
                foreach (DataColumn column in data.Clone().Columns)
                {
                    // Keeps ExamCode, AB, any obj_ or sub_ column and 客观题; for example ExamCode,
                    // AB, obj_1, 图片 leaves ExamCode, AB, obj_1.
                    if (column.ColumnName != "ExamCode" && column.ColumnName != "AB" && !column.ColumnName.StartsWith("obj_") && !column.ColumnName.StartsWith("sub_") && column.ColumnName != "客观题")
                    {
                        data.Columns.Remove(column.ColumnName);
                    }
                    else
                    {
                        if (column.ColumnName == "ExamCode")
                        {
                            // Renamed to the designer columns' DataPropertyName so the data binds
                            // to those columns instead of generating new ones.
                            data.Columns[column.ColumnName].ColumnName = "考号";
                        }
                        if (column.ColumnName == "AB")
                        {
                            data.Columns[column.ColumnName].ColumnName = "AB卷";
                        }
                    }
                }
                dgvObjective.DataSource = data;

                foreach (DataGridViewColumn column in dgvObjective.Columns.Cast<DataGridViewColumn>().Where(column => column.Width == 100))
                {
                    column.Width = 50;
                }
                #endregion

                #region 主观题
                foreach (DataColumn column in subjective.Clone().Columns)
                {
                    // Keeps ExamCode, AB, 图片, SavePath and sub_ columns; obj_ columns and 客观题 are
                    // dropped.
                    if (column.ColumnName != "ExamCode" && column.ColumnName != "AB" && column.ColumnName != "图片" && column.ColumnName != "SavePath" && !column.ColumnName.StartsWith("sub_"))
                    {
                        subjective.Columns.Remove(column.ColumnName);
                    }
                    else
                    {
                        if (column.ColumnName == "ExamCode")
                        {
                            subjective.Columns[column.ColumnName].ColumnName = "考号";
                        }
                        if (column.ColumnName == "AB")
                        {
                            subjective.Columns[column.ColumnName].ColumnName = "AB卷";
                        }
                    }
                }
                dgvSubjective.DataSource = subjective;

                #endregion
            }
        }

        private void tsBtnObjective_Click(object sender, EventArgs e)
        {
            // Nothing is uploaded unless a non-empty table is bound.
            if (dgvObjective.DataSource == null)
            {
                return;
            }
            var dt = dgvObjective.DataSource as DataTable;
            if (dt.Rows.Count == 0)
            {
                return;
            }
            var form = new FormUpload(currentToken, currentToken.SubjectId, dt);
            form.ShowDialog();
            form.Dispose();
        }

        private void tsBtnSubjective_Click(object sender, EventArgs e)
        {
            if (dgvSubjective.DataSource == null)
            {
                return;
            }
            var dt = dgvSubjective.DataSource as DataTable;
            if (dt.Rows.Count == 0)
            {
                return;
            }
            var form = new FormUploadImage(currentToken, dt, path);
            form.ShowDialog();
            form.Dispose();
        }

        private void FormResult_Activated(object sender, EventArgs e)
        {
            // Posted so the work runs after the Activated handler returns; it repeats on every
            // activation, refreshing the view whenever the form regains focus.
            this.BeginInvoke(new Action(() =>
            {
                var template = checkDal.CurrentTemplate();
                path = template.Path;
                tsLabelProject.Text = currentToken.ProjectName;
                tsLabelSubject.Text = currentToken.SubjectName;

                paper = string.IsNullOrEmpty(template.Context) ? null : JsonConvert.DeserializeObject<Paper>(template.Context);
                isEnter = enterDal.IsEnter(currentToken.SubjectId);
                // If the subject is not entered, grids and lossData keep whatever an earlier
                // activation loaded.
                if (isEnter)
                {
                    LoadData();
                    // Assigned before the pager reloads because the paging handler reads lossData.
                    lossData = enterDal.GetLoss();
                    dgvLoss.LoadingData();
                }
            }));
        }

        /// <summary>
        /// pageIndex is 1-based: page 2 with size 20 skips 20 rows and takes rows 21 to 40.
        /// totalCount is the full row count; with no data or a page past the end it returns null.
        /// </summary>
        private DataTable dgvLoss_EventPaging(int pageIndex, int pageSize, out int totalCount)
        {
            totalCount = 0;
            if (lossData == null)
            {
                return null;
            }
            totalCount = lossData.Rows.Count;

            var rows = lossData.Rows.Cast<DataRow>().Skip((pageIndex - 1) * pageSize).Take(pageSize);

            if (rows.Any())
            {
                // Copying the page keeps the renames off lossData, whose English names the export
                // and later pages still rely on; the id column stays in the page.
                var pageData = rows.CopyToDataTable();
                pageData.Columns["ExamCode"].ColumnName = "考号";
                pageData.Columns["Name"].ColumnName = "姓名";
                pageData.Columns["StudentCode"].ColumnName = "学号";
                pageData.Columns["ClassName"].ColumnName = "班级";
                pageData.Columns["Grade"].ColumnName = "年级";
                pageData.Columns["School"].ColumnName = "学校";
                pageData.Columns["WenLi"].ColumnName = "文理";
                pageData.Columns["RoomNo"].ColumnName = "考场";
                pageData.Columns["SeatNo"].ColumnName= "座号";
                if (pageData.Columns.Contains("mySubjects"))
                {
                    pageData.Columns["mySubjects"].ColumnName = "选考科目";
                }
                return pageData;
            }
            return null;
        }

        private void btnExcel_Click(object sender, EventArgs e)
        {
            var saveFileDialog = new SaveFileDialog {Filter = "Excel(*.xls)|*.xls" };
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                var npoi = new NPOIHelper(saveFileDialog.FileName);

                //导出列名中文转换
                if (lossData != null && lossData.Rows.Count > 0)
                {
                    // Works on a copy so lossData keeps its column names; id is removed only for
                    // the file.
                    var exportData = lossData.Copy();
                    exportData.Columns.Remove("id");
                    exportData.Columns["ExamCode"].ColumnName = "考号";
                    exportData.Columns["Name"].ColumnName = "姓名";
                    exportData.Columns["StudentCode"].ColumnName = "学号";
                    exportData.Columns["ClassName"].ColumnName = "班级";
                    exportData.Columns["Grade"].ColumnName = "年级";
                    exportData.Columns["School"].ColumnName = "学校";
                    exportData.Columns["WenLi"].ColumnName = "文理";
                    exportData.Columns["RoomNo"].ColumnName = "考场";
                    exportData.Columns["SeatNo"].ColumnName = "座号";
                    if (exportData.Columns.Contains("mySubjects"))
                    {
                        exportData.Columns["mySubjects"].ColumnName = "选考科目";
                    }

                    // When there is no absentee data, no file is written and no message appears.
                    npoi.DataTableToExcel(exportData, "缺考信息", true);
                    MessageBox.Show("成功导出" + exportData.Rows.Count + "条学生信息！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            saveFileDialog.Dispose();
        }

    }
}
