namespace Scan.UI
{
    partial class FormEnter2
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
            this.components = new System.ComponentModel.Container();
            this.tsError = new System.Windows.Forms.ToolStrip();
            this.tsBtnClearError = new System.Windows.Forms.ToolStripButton();
            this.tsBtnReRead = new System.Windows.Forms.ToolStripButton();
            this.tsBtnExport = new System.Windows.Forms.ToolStripButton();
            this.tsBtnDel = new System.Windows.Forms.ToolStripButton();
            this.tsBtnFind = new System.Windows.Forms.ToolStripButton();
            this.tsBtnRefresh = new System.Windows.Forms.ToolStripButton();
            this.tsbtnError = new System.Windows.Forms.ToolStripButton();
            this.tsBtnStudent = new System.Windows.Forms.ToolStripButton();
            this.tsNormal = new System.Windows.Forms.ToolStrip();
            this.tslSubject = new System.Windows.Forms.ToolStripLabel();
            this.tsComboxSubject = new System.Windows.Forms.ToolStripComboBox();
            this.tsBtnSelect = new System.Windows.Forms.ToolStripButton();
            this.tsBtnStart = new System.Windows.Forms.ToolStripButton();
            this.tsBtnFile = new System.Windows.Forms.ToolStripButton();
            this.tsBtnStop = new System.Windows.Forms.ToolStripButton();
            this.tsBtnClear = new System.Windows.Forms.ToolStripButton();
            this.tsBtnParameter = new System.Windows.Forms.ToolStripButton();
            this.tss1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsBtnDownload = new System.Windows.Forms.ToolStripButton();
            this.tss2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel6 = new System.Windows.Forms.ToolStripLabel();
            this.lSpeed = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel7 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tspbEnter = new System.Windows.Forms.ToolStripProgressBar();
            this.tslbMsg = new System.Windows.Forms.ToolStripLabel();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.gbNormal = new Scan.Core.Control.GroupBoxEx();
            this.dgvNormal = new Scan.Core.Control.GridViewPager();
            this.cmsRight = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsBtnDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.gbError = new Scan.Core.Control.GroupBoxEx();
            this.dgvError = new Scan.Core.Control.GridViewPager();
            this.uploadWorker = new System.ComponentModel.BackgroundWorker();
            this.loadDataTimer = new Scan.Core.Control.ProcedureTimer();
            this.scanBackgroundWorker = new Scan.UI.Control.ScanBackgroundWorker();
            this.tsError.SuspendLayout();
            this.tsNormal.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.gbNormal.SuspendLayout();
            this.cmsRight.SuspendLayout();
            this.gbError.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loadDataTimer)).BeginInit();
            this.SuspendLayout();
            // 
            // tsError
            // 
            this.tsError.AutoSize = false;
            this.tsError.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsError.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsError.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.tsError.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnClearError,
            this.tsBtnReRead,
            this.tsBtnExport,
            this.tsBtnDel,
            this.tsBtnFind,
            this.tsBtnRefresh,
            this.tsbtnError,
            this.tsBtnStudent});
            this.tsError.Location = new System.Drawing.Point(0, 265);
            this.tsError.Name = "tsError";
            this.tsError.Size = new System.Drawing.Size(1360, 35);
            this.tsError.TabIndex = 2;
            this.tsError.Text = "toolStrip1";
            // 
            // tsBtnClearError
            // 
            this.tsBtnClearError.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsBtnClearError.Image = global::Scan.UI.Properties.Resources.Refresh_32x32;
            this.tsBtnClearError.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnClearError.Name = "tsBtnClearError";
            this.tsBtnClearError.Size = new System.Drawing.Size(121, 32);
            this.tsBtnClearError.Text = "清除所有异常";
            this.tsBtnClearError.Click += new System.EventHandler(this.tsBtnClearError_Click);
            // 
            // tsBtnReRead
            // 
            this.tsBtnReRead.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsBtnReRead.Image = global::Scan.UI.Properties.Resources.WrapText2_32x32;
            this.tsBtnReRead.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnReRead.Name = "tsBtnReRead";
            this.tsBtnReRead.Size = new System.Drawing.Size(93, 32);
            this.tsBtnReRead.Text = "重新识别";
            this.tsBtnReRead.Click += new System.EventHandler(this.tsBtnReRead_Click);
            // 
            // tsBtnExport
            // 
            this.tsBtnExport.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsBtnExport.Image = global::Scan.UI.Properties.Resources.Article_32x32;
            this.tsBtnExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnExport.Name = "tsBtnExport";
            this.tsBtnExport.Size = new System.Drawing.Size(93, 32);
            this.tsBtnExport.Text = "导出异常";
            this.tsBtnExport.Click += new System.EventHandler(this.tsBtnExport_Click);
            // 
            // tsBtnDel
            // 
            this.tsBtnDel.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsBtnDel.Image = global::Scan.UI.Properties.Resources.DeleteList2_32x32;
            this.tsBtnDel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnDel.Name = "tsBtnDel";
            this.tsBtnDel.Size = new System.Drawing.Size(153, 32);
            this.tsBtnDel.Text = " 批量删除重复考号";
            this.tsBtnDel.Click += new System.EventHandler(this.tsBtnDel_Click);
            // 
            // tsBtnFind
            // 
            this.tsBtnFind.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsBtnFind.Image = global::Scan.UI.Properties.Resources.Preview_32x32;
            this.tsBtnFind.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnFind.Name = "tsBtnFind";
            this.tsBtnFind.Size = new System.Drawing.Size(93, 32);
            this.tsBtnFind.Text = "查找学生";
            this.tsBtnFind.Click += new System.EventHandler(this.tsBtnFind_Click);
            // 
            // tsBtnRefresh
            // 
            this.tsBtnRefresh.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsBtnRefresh.Image = global::Scan.UI.Properties.Resources.Convert_32x32;
            this.tsBtnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnRefresh.Name = "tsBtnRefresh";
            this.tsBtnRefresh.Size = new System.Drawing.Size(93, 32);
            this.tsBtnRefresh.Text = "刷新数据";
            this.tsBtnRefresh.Click += new System.EventHandler(this.tsBtnRefresh_Click);
            // 
            // tsbtnError
            // 
            this.tsbtnError.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsbtnError.Image = global::Scan.UI.Properties.Resources.MoveDown_32x32;
            this.tsbtnError.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnError.Name = "tsbtnError";
            this.tsbtnError.Size = new System.Drawing.Size(93, 32);
            this.tsbtnError.Text = "获取异常";
            this.tsbtnError.Click += new System.EventHandler(this.tsbtnError_Click);
            // 
            // tsBtnStudent
            // 
            this.tsBtnStudent.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsBtnStudent.Image = global::Scan.UI.Properties.Resources.Customers_32x32;
            this.tsBtnStudent.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnStudent.Name = "tsBtnStudent";
            this.tsBtnStudent.Size = new System.Drawing.Size(149, 32);
            this.tsBtnStudent.Text = "手动获取学生信息";
            this.tsBtnStudent.Click += new System.EventHandler(this.tsBtnStudent_Click);
            // 
            // tsNormal
            // 
            this.tsNormal.AutoSize = false;
            this.tsNormal.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsNormal.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsNormal.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.tsNormal.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tslSubject,
            this.tsComboxSubject,
            this.tsBtnSelect,
            this.tsBtnStart,
            this.tsBtnFile,
            this.tsBtnStop,
            this.tsBtnClear,
            this.tsBtnParameter,
            this.tss1,
            this.tsBtnDownload,
            this.tss2,
            this.toolStripLabel6,
            this.lSpeed,
            this.toolStripLabel7,
            this.toolStripSeparator1,
            this.tspbEnter,
            this.tslbMsg});
            this.tsNormal.Location = new System.Drawing.Point(0, 0);
            this.tsNormal.Name = "tsNormal";
            this.tsNormal.Size = new System.Drawing.Size(1360, 39);
            this.tsNormal.TabIndex = 0;
            this.tsNormal.Text = "toolStrip1";
            // 
            // tslSubject
            // 
            this.tslSubject.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tslSubject.Name = "tslSubject";
            this.tslSubject.Size = new System.Drawing.Size(45, 36);
            this.tslSubject.Text = " 科目 ";
            // 
            // tsComboxSubject
            // 
            this.tsComboxSubject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tsComboxSubject.Enabled = false;
            this.tsComboxSubject.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsComboxSubject.Name = "tsComboxSubject";
            this.tsComboxSubject.Size = new System.Drawing.Size(100, 39);
            this.tsComboxSubject.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // tsBtnSelect
            // 
            this.tsBtnSelect.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsBtnSelect.Image = global::Scan.UI.Properties.Resources.Printer_32x32;
            this.tsBtnSelect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnSelect.Margin = new System.Windows.Forms.Padding(20, 1, 0, 2);
            this.tsBtnSelect.Name = "tsBtnSelect";
            this.tsBtnSelect.Size = new System.Drawing.Size(107, 36);
            this.tsBtnSelect.Text = "选择扫描仪";
            this.tsBtnSelect.Click += new System.EventHandler(this.tsBtnSelect_Click);
            // 
            // tsBtnStart
            // 
            this.tsBtnStart.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsBtnStart.Image = global::Scan.UI.Properties.Resources.DefaultPrinter_32x32;
            this.tsBtnStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnStart.Name = "tsBtnStart";
            this.tsBtnStart.Size = new System.Drawing.Size(93, 36);
            this.tsBtnStart.Tag = "Start";
            this.tsBtnStart.Text = "开始扫描";
            this.tsBtnStart.Click += new System.EventHandler(this.tsBtnStartOrContinue_Click);
            // 
            // tsBtnFile
            // 
            this.tsBtnFile.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsBtnFile.Image = global::Scan.UI.Properties.Resources.Up_32x32;
            this.tsBtnFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnFile.Name = "tsBtnFile";
            this.tsBtnFile.Size = new System.Drawing.Size(107, 36);
            this.tsBtnFile.Text = "文件夹录入";
            this.tsBtnFile.Click += new System.EventHandler(this.tsBtnFile_Click);
            // 
            // tsBtnStop
            // 
            this.tsBtnStop.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsBtnStop.Image = global::Scan.UI.Properties.Resources.Remove_32x32;
            this.tsBtnStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnStop.Name = "tsBtnStop";
            this.tsBtnStop.Size = new System.Drawing.Size(93, 36);
            this.tsBtnStop.Text = "终止录入";
            this.tsBtnStop.Click += new System.EventHandler(this.tsBtnStop_Click);
            // 
            // tsBtnClear
            // 
            this.tsBtnClear.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsBtnClear.Image = global::Scan.UI.Properties.Resources.Refresh_32x32;
            this.tsBtnClear.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnClear.Name = "tsBtnClear";
            this.tsBtnClear.Size = new System.Drawing.Size(121, 36);
            this.tsBtnClear.Text = "清除录入结果";
            this.tsBtnClear.Click += new System.EventHandler(this.tsBtnClear_Click);
            // 
            // tsBtnParameter
            // 
            this.tsBtnParameter.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsBtnParameter.Image = global::Scan.UI.Properties.Resources.IDE_32x32;
            this.tsBtnParameter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnParameter.Name = "tsBtnParameter";
            this.tsBtnParameter.Size = new System.Drawing.Size(93, 36);
            this.tsBtnParameter.Text = "识别参数";
            this.tsBtnParameter.Click += new System.EventHandler(this.tsBtnParameter_Click);
            // 
            // tss1
            // 
            this.tss1.Name = "tss1";
            this.tss1.Size = new System.Drawing.Size(6, 39);
            // 
            // tsBtnDownload
            // 
            this.tsBtnDownload.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsBtnDownload.Image = global::Scan.UI.Properties.Resources.Lan_32x32;
            this.tsBtnDownload.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnDownload.Name = "tsBtnDownload";
            this.tsBtnDownload.Size = new System.Drawing.Size(93, 36);
            this.tsBtnDownload.Text = "远程文件";
            this.tsBtnDownload.Visible = false;
            this.tsBtnDownload.Click += new System.EventHandler(this.tsBtnDownload_Click);
            // 
            // tss2
            // 
            this.tss2.Name = "tss2";
            this.tss2.Size = new System.Drawing.Size(6, 39);
            this.tss2.Visible = false;
            // 
            // toolStripLabel6
            // 
            this.toolStripLabel6.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.toolStripLabel6.Name = "toolStripLabel6";
            this.toolStripLabel6.Size = new System.Drawing.Size(45, 36);
            this.toolStripLabel6.Text = "  速度";
            // 
            // lSpeed
            // 
            this.lSpeed.Name = "lSpeed";
            this.lSpeed.Size = new System.Drawing.Size(19, 36);
            this.lSpeed.Text = "0";
            // 
            // toolStripLabel7
            // 
            this.toolStripLabel7.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.toolStripLabel7.Name = "toolStripLabel7";
            this.toolStripLabel7.Size = new System.Drawing.Size(71, 36);
            this.toolStripLabel7.Text = "学生/分钟";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 39);
            // 
            // tspbEnter
            // 
            this.tspbEnter.AutoSize = false;
            this.tspbEnter.Name = "tspbEnter";
            this.tspbEnter.Size = new System.Drawing.Size(120, 15);
            // 
            // tslbMsg
            // 
            this.tslbMsg.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tslbMsg.ForeColor = System.Drawing.Color.Green;
            this.tslbMsg.Name = "tslbMsg";
            this.tslbMsg.Size = new System.Drawing.Size(37, 36);
            this.tslbMsg.Text = "默认";
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel.Controls.Add(this.tsNormal, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.tsError, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.gbNormal, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.gbError, 0, 3);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 4;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(1360, 525);
            this.tableLayoutPanel.TabIndex = 1;
            // 
            // gbNormal
            // 
            this.gbNormal.BorderAll = true;
            this.gbNormal.BorderColor = System.Drawing.Color.DarkGray;
            this.gbNormal.Controls.Add(this.dgvNormal);
            this.gbNormal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbNormal.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.gbNormal.Location = new System.Drawing.Point(4, 44);
            this.gbNormal.Margin = new System.Windows.Forms.Padding(4);
            this.gbNormal.Name = "gbNormal";
            this.gbNormal.Padding = new System.Windows.Forms.Padding(4);
            this.gbNormal.Size = new System.Drawing.Size(1352, 217);
            this.gbNormal.TabIndex = 3;
            this.gbNormal.TabStop = false;
            this.gbNormal.Tag = "";
            this.gbNormal.Text = "正常录入";
            this.gbNormal.TitleColor = System.Drawing.Color.Green;
            this.gbNormal.TitlePaddingLeft = 8;
            // 
            // dgvNormal
            // 
            this.dgvNormal.ContextMenuStrip = this.cmsRight;
            this.dgvNormal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvNormal.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dgvNormal.Location = new System.Drawing.Point(4, 23);
            this.dgvNormal.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.dgvNormal.Name = "dgvNormal";
            this.dgvNormal.Size = new System.Drawing.Size(1344, 190);
            this.dgvNormal.TabIndex = 0;
            this.dgvNormal.Tag = "dgvNormal";
            this.dgvNormal.EventPaging += new Scan.Core.Control.GridViewPager.EventPagingHandler(this.dgvNormal_EventPaging);
            this.dgvNormal.CellMouseDoubleClick += new Scan.Core.Control.GridViewPager.CellMouseDoubleHandler(this.dgv_CellMouseDoubleClick);
            // 
            // cmsRight
            // 
            this.cmsRight.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cmsRight.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnDelete});
            this.cmsRight.Name = "cmsRight";
            this.cmsRight.Size = new System.Drawing.Size(145, 30);
            this.cmsRight.Opening += new System.ComponentModel.CancelEventHandler(this.cmsRight_Opening);
            // 
            // tsBtnDelete
            // 
            this.tsBtnDelete.Name = "tsBtnDelete";
            this.tsBtnDelete.Size = new System.Drawing.Size(144, 26);
            this.tsBtnDelete.Text = "删除记录";
            this.tsBtnDelete.Click += new System.EventHandler(this.tsBtnDelete_Click);
            // 
            // gbError
            // 
            this.gbError.BorderAll = true;
            this.gbError.BorderColor = System.Drawing.Color.DarkGray;
            this.gbError.Controls.Add(this.dgvError);
            this.gbError.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbError.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.gbError.Location = new System.Drawing.Point(4, 304);
            this.gbError.Margin = new System.Windows.Forms.Padding(4);
            this.gbError.Name = "gbError";
            this.gbError.Padding = new System.Windows.Forms.Padding(4);
            this.gbError.Size = new System.Drawing.Size(1352, 217);
            this.gbError.TabIndex = 4;
            this.gbError.TabStop = false;
            this.gbError.Tag = "";
            this.gbError.Text = "异常录入";
            this.gbError.TitleColor = System.Drawing.Color.Red;
            this.gbError.TitlePaddingLeft = 8;
            // 
            // dgvError
            // 
            this.dgvError.ContextMenuStrip = this.cmsRight;
            this.dgvError.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvError.Location = new System.Drawing.Point(4, 23);
            this.dgvError.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.dgvError.Name = "dgvError";
            this.dgvError.Size = new System.Drawing.Size(1344, 190);
            this.dgvError.TabIndex = 0;
            this.dgvError.EventPaging += new Scan.Core.Control.GridViewPager.EventPagingHandler(this.dgvError_EventPaging);
            this.dgvError.CellMouseDoubleClick += new Scan.Core.Control.GridViewPager.CellMouseDoubleHandler(this.dgv_CellMouseDoubleClick);
            // 
            // uploadWorker
            // 
            this.uploadWorker.WorkerReportsProgress = true;
            this.uploadWorker.WorkerSupportsCancellation = true;
            // 
            // loadDataTimer
            // 
            this.loadDataTimer.Interval = 1000D;
            this.loadDataTimer.SynchronizingObject = this;
            this.loadDataTimer.ProcedureElapsed += new System.Timers.ElapsedEventHandler(this.loadDataTimer_Elapsed);
            // 
            // scanBackgroundWorker
            // 
            this.scanBackgroundWorker.DoWorkCount = 0;
            this.scanBackgroundWorker.WorkerSupportsCancellation = true;
            this.scanBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.scanBackgroundWorker_DoWork);
            this.scanBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.scanBackgroundWorker_RunWorkerCompleted);
            // 
            // FormEnter2
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1360, 525);
            this.Controls.Add(this.tableLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FormEnter2";
            this.Text = "试卷录入";
            this.Activated += new System.EventHandler(this.FormEnter2_Activated);
            this.tsError.ResumeLayout(false);
            this.tsError.PerformLayout();
            this.tsNormal.ResumeLayout(false);
            this.tsNormal.PerformLayout();
            this.tableLayoutPanel.ResumeLayout(false);
            this.gbNormal.ResumeLayout(false);
            this.cmsRight.ResumeLayout(false);
            this.gbError.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.loadDataTimer)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Scan.Core.Control.ProcedureTimer loadDataTimer;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.ToolStrip tsNormal;
        private System.Windows.Forms.ToolStripButton tsBtnSelect;
        private System.Windows.Forms.ToolStripButton tsBtnStart;
        private System.Windows.Forms.ToolStripButton tsBtnFile;
        private System.Windows.Forms.ToolStripButton tsBtnStop;
        private System.Windows.Forms.ToolStripButton tsBtnClear;
        private System.Windows.Forms.ToolStripButton tsBtnParameter;
        private System.Windows.Forms.ToolStripLabel tslSubject;
        private System.Windows.Forms.ToolStripComboBox tsComboxSubject;
        private System.Windows.Forms.ToolStripLabel toolStripLabel6;
        private System.Windows.Forms.ToolStripLabel lSpeed;
        private System.Windows.Forms.ToolStripLabel toolStripLabel7;
        private System.Windows.Forms.ToolStrip tsError;
        private System.Windows.Forms.ToolStripButton tsBtnClearError;
        private System.Windows.Forms.ToolStripButton tsBtnReRead;
        private System.Windows.Forms.ToolStripButton tsBtnExport;
        private Scan.Core.Control.GroupBoxEx gbNormal;
        private Scan.Core.Control.GroupBoxEx gbError;
        private System.Windows.Forms.ToolStripSeparator tss1;
        private System.Windows.Forms.ToolStripButton tsBtnDownload;
        private System.Windows.Forms.ToolStripSeparator tss2;
        private System.Windows.Forms.ToolStripButton tsBtnFind;
        private System.Windows.Forms.ToolStripLabel tslbMsg;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsBtnDel;
        private Scan.Core.Control.GridViewPager dgvNormal;
        private Scan.Core.Control.GridViewPager dgvError;
        private System.Windows.Forms.ToolStripMenuItem tsBtnDelete;
        private System.Windows.Forms.ContextMenuStrip cmsRight;
        private System.Windows.Forms.ToolStripButton tsbtnError;
        private System.Windows.Forms.ToolStripButton tsBtnRefresh;
        private System.Windows.Forms.ToolStripButton tsBtnStudent;
        private System.Windows.Forms.ToolStripProgressBar tspbEnter;
        private Scan.UI.Control.ScanBackgroundWorker scanBackgroundWorker;
        private System.ComponentModel.BackgroundWorker uploadWorker;
    }
}
