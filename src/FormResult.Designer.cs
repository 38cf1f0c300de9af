namespace Scan.UI
{
    partial class FormResult
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.tsTop = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.tsBtnObjective = new System.Windows.Forms.ToolStripButton();
            this.tsBtnSubjective = new System.Windows.Forms.ToolStripButton();
            this.tsLabelSubject = new System.Windows.Forms.ToolStripLabel();
            this.tsLabelProject = new System.Windows.Forms.ToolStripLabel();
            this.tcResult = new System.Windows.Forms.TabControl();
            this.tpObjective = new System.Windows.Forms.TabPage();
            this.dgvObjective = new Scan.Core.Control.DataGridViewEx();
            this.ColumnExamCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnAB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnUFlag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tpChoose = new System.Windows.Forms.TabPage();
            this.dgvSubjective = new Scan.Core.Control.DataGridViewEx();
            this.ColumnExamcode1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnAB1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.图片 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.路径 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPageLose = new System.Windows.Forms.TabPage();
            this.dgvLoss = new Scan.Core.Control.GridViewPager();
            this.btnExcel = new System.Windows.Forms.Button();
            this.tsTop.SuspendLayout();
            this.tcResult.SuspendLayout();
            this.tpObjective.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvObjective)).BeginInit();
            this.tpChoose.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSubjective)).BeginInit();
            this.tabPageLose.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsTop
            // 
            this.tsTop.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsTop.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsTop.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.tsTop.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.tsLabelProject,
            this.toolStripLabel2,
            this.tsLabelSubject,
            this.tsBtnObjective,
            this.tsBtnSubjective});
            this.tsTop.Location = new System.Drawing.Point(0, 0);
            this.tsTop.Name = "tsTop";
            this.tsTop.Padding = new System.Windows.Forms.Padding(0, 10, 1, 10);
            this.tsTop.Size = new System.Drawing.Size(927, 51);
            this.tsTop.TabIndex = 6;
            this.tsTop.Text = "tsTop";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(84, 28);
            this.toolStripLabel1.Text = "  当前项目";
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(84, 28);
            this.toolStripLabel2.Text = "  选择科目";
            // 
            // tsBtnObjective
            // 
            this.tsBtnObjective.Image = global::Scan.UI.Properties.Resources.Article_32x32;
            this.tsBtnObjective.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnObjective.Name = "tsBtnObjective";
            this.tsBtnObjective.Size = new System.Drawing.Size(118, 28);
            this.tsBtnObjective.Text = "上传客观题";
            this.tsBtnObjective.Click += new System.EventHandler(this.tsBtnObjective_Click);
            // 
            // tsBtnSubjective
            // 
            this.tsBtnSubjective.Image = global::Scan.UI.Properties.Resources.Area_32x32;
            this.tsBtnSubjective.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnSubjective.Name = "tsBtnSubjective";
            this.tsBtnSubjective.Size = new System.Drawing.Size(102, 28);
            this.tsBtnSubjective.Text = "上传图片";
            this.tsBtnSubjective.Click += new System.EventHandler(this.tsBtnSubjective_Click);
            // 
            // tsLabelSubject
            // 
            this.tsLabelSubject.ForeColor = System.Drawing.Color.Red;
            this.tsLabelSubject.Name = "tsLabelSubject";
            this.tsLabelSubject.Size = new System.Drawing.Size(42, 28);
            this.tsLabelSubject.Text = "科目";
            // 
            // tsLabelProject
            // 
            this.tsLabelProject.ActiveLinkColor = System.Drawing.Color.Red;
            this.tsLabelProject.ForeColor = System.Drawing.Color.Red;
            this.tsLabelProject.Name = "tsLabelProject";
            this.tsLabelProject.Size = new System.Drawing.Size(42, 28);
            this.tsLabelProject.Text = "项目";
            // 
            // tcResult
            // 
            this.tcResult.Controls.Add(this.tpObjective);
            this.tcResult.Controls.Add(this.tpChoose);
            this.tcResult.Controls.Add(this.tabPageLose);
            this.tcResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcResult.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tcResult.Location = new System.Drawing.Point(0, 51);
            this.tcResult.Name = "tcResult";
            this.tcResult.SelectedIndex = 0;
            this.tcResult.Size = new System.Drawing.Size(927, 452);
            this.tcResult.TabIndex = 8;
            // 
            // tpObjective
            // 
            this.tpObjective.Controls.Add(this.dgvObjective);
            this.tpObjective.Location = new System.Drawing.Point(4, 26);
            this.tpObjective.Name = "tpObjective";
            this.tpObjective.Padding = new System.Windows.Forms.Padding(3);
            this.tpObjective.Size = new System.Drawing.Size(919, 422);
            this.tpObjective.TabIndex = 2;
            this.tpObjective.Text = "客观题";
            this.tpObjective.UseVisualStyleBackColor = true;
            // 
            // dgvObjective
            // 
            this.dgvObjective.AllowUserToAddRows = false;
            this.dgvObjective.AllowUserToDeleteRows = false;
            this.dgvObjective.AllowUserToOrderColumns = true;
            this.dgvObjective.BackgroundColor = System.Drawing.Color.White;
            this.dgvObjective.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvObjective.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnExamCode,
            this.ColumnAB,
            this.ColumnUFlag});
            this.dgvObjective.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvObjective.Id = null;
            this.dgvObjective.Location = new System.Drawing.Point(3, 3);
            this.dgvObjective.Name = "dgvObjective";
            this.dgvObjective.ReadOnly = true;
            this.dgvObjective.RowHeadersWidth = 55;
            this.dgvObjective.RowTemplate.Height = 23;
            this.dgvObjective.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvObjective.Size = new System.Drawing.Size(913, 416);
            this.dgvObjective.TabIndex = 1;
            this.dgvObjective.VirtualModeDataTable = null;
            // 
            // ColumnExamCode
            // 
            this.ColumnExamCode.DataPropertyName = "考号";
            this.ColumnExamCode.HeaderText = "考号";
            this.ColumnExamCode.Name = "ColumnExamCode";
            this.ColumnExamCode.ReadOnly = true;
            this.ColumnExamCode.Width = 120;
            // 
            // ColumnAB
            // 
            this.ColumnAB.DataPropertyName = "AB卷";
            this.ColumnAB.HeaderText = "AB卷";
            this.ColumnAB.Name = "ColumnAB";
            this.ColumnAB.ReadOnly = true;
            this.ColumnAB.Width = 60;
            // 
            // ColumnUFlag
            // 
            this.ColumnUFlag.DataPropertyName = "客观题";
            this.ColumnUFlag.HeaderText = "客观题";
            this.ColumnUFlag.Name = "ColumnUFlag";
            this.ColumnUFlag.ReadOnly = true;
            this.ColumnUFlag.Width = 70;
            // 
            // tpChoose
            // 
            this.tpChoose.Controls.Add(this.dgvSubjective);
            this.tpChoose.Location = new System.Drawing.Point(4, 26);
            this.tpChoose.Name = "tpChoose";
            this.tpChoose.Padding = new System.Windows.Forms.Padding(3);
            this.tpChoose.Size = new System.Drawing.Size(919, 422);
            this.tpChoose.TabIndex = 3;
            this.tpChoose.Text = "主观题选做";
            this.tpChoose.UseVisualStyleBackColor = true;
            // 
            // dgvSubjective
            // 
            this.dgvSubjective.AllowUserToAddRows = false;
            this.dgvSubjective.AllowUserToDeleteRows = false;
            this.dgvSubjective.AllowUserToOrderColumns = true;
            this.dgvSubjective.BackgroundColor = System.Drawing.Color.White;
            this.dgvSubjective.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSubjective.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnExamcode1,
            this.ColumnAB1,
            this.图片,
            this.路径});
            this.dgvSubjective.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSubjective.Id = null;
            this.dgvSubjective.Location = new System.Drawing.Point(3, 3);
            this.dgvSubjective.Name = "dgvSubjective";
            this.dgvSubjective.ReadOnly = true;
            this.dgvSubjective.RowHeadersWidth = 55;
            this.dgvSubjective.RowTemplate.Height = 23;
            this.dgvSubjective.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvSubjective.Size = new System.Drawing.Size(913, 416);
            this.dgvSubjective.TabIndex = 1;
            this.dgvSubjective.VirtualModeDataTable = null;
            // 
            // ColumnExamcode1
            // 
            this.ColumnExamcode1.DataPropertyName = "考号";
            this.ColumnExamcode1.HeaderText = "考号";
            this.ColumnExamcode1.Name = "ColumnExamcode1";
            this.ColumnExamcode1.ReadOnly = true;
            this.ColumnExamcode1.Width = 57;
            // 
            // ColumnAB1
            // 
            this.ColumnAB1.DataPropertyName = "AB卷";
            this.ColumnAB1.HeaderText = "AB卷";
            this.ColumnAB1.Name = "ColumnAB1";
            this.ColumnAB1.ReadOnly = true;
            this.ColumnAB1.Width = 61;
            // 
            // 图片
            // 
            this.图片.DataPropertyName = "图片";
            this.图片.HeaderText = "图片";
            this.图片.Name = "图片";
            this.图片.ReadOnly = true;
            this.图片.Width = 57;
            // 
            // 路径
            // 
            this.路径.DataPropertyName = "SavePath";
            this.路径.HeaderText = "路径";
            this.路径.Name = "路径";
            this.路径.ReadOnly = true;
            // 
            // tabPageLose
            // 
            this.tabPageLose.Controls.Add(this.dgvLoss);
            this.tabPageLose.Controls.Add(this.btnExcel);
            this.tabPageLose.Location = new System.Drawing.Point(4, 26);
            this.tabPageLose.Name = "tabPageLose";
            this.tabPageLose.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageLose.Size = new System.Drawing.Size(919, 422);
            this.tabPageLose.TabIndex = 4;
            this.tabPageLose.Text = "缺考信息";
            this.tabPageLose.UseVisualStyleBackColor = true;
            // 
            // dgvLoss
            // 
            this.dgvLoss.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvLoss.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dgvLoss.Location = new System.Drawing.Point(7, 42);
            this.dgvLoss.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.dgvLoss.Name = "dgvLoss";
            this.dgvLoss.Size = new System.Drawing.Size(905, 375);
            this.dgvLoss.TabIndex = 3;
            this.dgvLoss.Tag = "dgvNormal";
            this.dgvLoss.EventPaging += new Scan.Core.Control.GridViewPager.EventPagingHandler(this.dgvLoss_EventPaging);
            // 
            // btnExcel
            // 
            this.btnExcel.Location = new System.Drawing.Point(12, 11);
            this.btnExcel.Name = "btnExcel";
            this.btnExcel.Size = new System.Drawing.Size(75, 23);
            this.btnExcel.TabIndex = 0;
            this.btnExcel.Text = "导出excel";
            this.btnExcel.UseVisualStyleBackColor = true;
            this.btnExcel.Click += new System.EventHandler(this.btnExcel_Click);
            // 
            // FormResult
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(927, 503);
            this.Controls.Add(this.tcResult);
            this.Controls.Add(this.tsTop);
            this.Name = "FormResult";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "项目导出";
            this.Activated += new System.EventHandler(this.FormResult_Activated);
            this.tsTop.ResumeLayout(false);
            this.tsTop.PerformLayout();
            this.tcResult.ResumeLayout(false);
            this.tpObjective.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvObjective)).EndInit();
            this.tpChoose.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSubjective)).EndInit();
            this.tabPageLose.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip tsTop;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripButton tsBtnObjective;
        private System.Windows.Forms.ToolStripButton tsBtnSubjective;
        private System.Windows.Forms.TabControl tcResult;
        private System.Windows.Forms.TabPage tpObjective;
        private Scan.Core.Control.DataGridViewEx dgvObjective;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnExamCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnAB;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnUFlag;
        private System.Windows.Forms.TabPage tpChoose;
        private Scan.Core.Control.DataGridViewEx dgvSubjective;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnExamcode1;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnAB1;
        private System.Windows.Forms.DataGridViewTextBoxColumn 图片;
        private System.Windows.Forms.DataGridViewTextBoxColumn 路径;
        private System.Windows.Forms.TabPage tabPageLose;
        private System.Windows.Forms.Button btnExcel;
        private Scan.Core.Control.GridViewPager dgvLoss;
        private System.Windows.Forms.ToolStripLabel tsLabelSubject;
        private System.Windows.Forms.ToolStripLabel tsLabelProject;
    }
}
