namespace Scan.UI
{
    partial class FormDesigner
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tsMenu = new System.Windows.Forms.ToolStrip();
            this.tsBtnCreate = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsMenuCorrent = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsBtnCorrent = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBtnLineOK = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMenuLocation = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsBtnPoint = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBtnImage = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBtnOK = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsBtnNum = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsItemIn = new System.Windows.Forms.ToolStripMenuItem();
            this.tsItemOut = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBtnParse = new System.Windows.Forms.ToolStripButton();
            this.tsBtnMenu = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsItemA = new System.Windows.Forms.ToolStripMenuItem();
            this.tsItemB = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBtnABa = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBtnLoss = new System.Windows.Forms.ToolStripButton();
            this.tsBtnObjective = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsItemObjIn = new System.Windows.Forms.ToolStripMenuItem();
            this.tsItemObjOut = new System.Windows.Forms.ToolStripMenuItem();
            this.tsItemObjectAuto = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBtnSubjective = new System.Windows.Forms.ToolStripButton();
            this.tsBtnSubSelect = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsBtnChooseIn = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBtnChooseOut = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsBtnTempSave = new System.Windows.Forms.ToolStripButton();
            this.tsBtnExport = new System.Windows.Forms.ToolStripButton();
            this.tsBtnImport = new System.Windows.Forms.ToolStripButton();
            this.tsNumOcr = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsNumocrIn = new System.Windows.Forms.ToolStripMenuItem();
            this.tsNumocrOut = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTool = new System.Windows.Forms.ToolStrip();
            this.tsBtnSelect = new System.Windows.Forms.ToolStripButton();
            this.tsBtnZoomIn = new System.Windows.Forms.ToolStripButton();
            this.tsBtnZoomOut = new System.Windows.Forms.ToolStripButton();
            this.tsBtnSize = new System.Windows.Forms.ToolStripButton();
            this.tsBtnFlip90 = new System.Windows.Forms.ToolStripButton();
            this.tsBtnFlip180 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsBtnBlack = new System.Windows.Forms.ToolStripButton();
            this.tsBtnWhite = new System.Windows.Forms.ToolStripButton();
            this.tsBtnLoadImage = new System.Windows.Forms.ToolStripButton();
            this.tsBtnParameter = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tree = new System.Windows.Forms.TreeView();
            this.treeCMS = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsBtnEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBtnDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tab = new global::Scan.Core.Control.PaintTab();
            this.tsBtnTag = new System.Windows.Forms.ToolStripButton();
            this.tsMenu.SuspendLayout();
            this.tsTool.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.treeCMS.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsMenu
            // 
            this.tsMenu.AutoSize = false;
            this.tsMenu.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsMenu.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMenu.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.tsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnCreate,
            this.toolStripSeparator1,
            this.tsMenuCorrent,
            this.tsMenuLocation,
            this.toolStripSeparator2,
            this.tsBtnTag,
            this.tsBtnNum,
            this.tsBtnParse,
            this.tsBtnMenu,
            this.tsBtnLoss,
            this.tsBtnObjective,
            this.tsBtnSubjective,
            this.tsBtnSubSelect,
            this.toolStripSeparator5,
            this.tsBtnTempSave,
            this.tsBtnExport,
            this.tsBtnImport,
            this.tsNumOcr});
            this.tsMenu.Location = new System.Drawing.Point(2, 0);
            this.tsMenu.Name = "tsMenu";
            this.tsMenu.Size = new System.Drawing.Size(1464, 40);
            this.tsMenu.TabIndex = 0;
            this.tsMenu.Text = "toolStrip1";
            // 
            // tsBtnCreate
            // 
            this.tsBtnCreate.Image = global::Scan.UI.Properties.Resources.AddFile_32x32;
            this.tsBtnCreate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnCreate.Name = "tsBtnCreate";
            this.tsBtnCreate.Size = new System.Drawing.Size(93, 37);
            this.tsBtnCreate.Text = "新建模板";
            this.tsBtnCreate.Click += new System.EventHandler(this.tsBtnCreate_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 40);
            // 
            // tsMenuCorrent
            // 
            this.tsMenuCorrent.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnCorrent,
            this.tsBtnLineOK});
            this.tsMenuCorrent.Image = global::Scan.UI.Properties.Resources.PageMargins_32x32;
            this.tsMenuCorrent.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsMenuCorrent.Name = "tsMenuCorrent";
            this.tsMenuCorrent.Size = new System.Drawing.Size(102, 37);
            this.tsMenuCorrent.Tag = "";
            this.tsMenuCorrent.Text = "图形矫正";
            // 
            // tsBtnCorrent
            // 
            this.tsBtnCorrent.Name = "tsBtnCorrent";
            this.tsBtnCorrent.Size = new System.Drawing.Size(120, 24);
            this.tsBtnCorrent.Tag = "Line";
            this.tsBtnCorrent.Text = "矫正线";
            this.tsBtnCorrent.Click += new System.EventHandler(this.tsBtn_Click);
            // 
            // tsBtnLineOK
            // 
            this.tsBtnLineOK.Name = "tsBtnLineOK";
            this.tsBtnLineOK.Size = new System.Drawing.Size(120, 24);
            this.tsBtnLineOK.Text = "确定";
            this.tsBtnLineOK.Click += new System.EventHandler(this.tsBtnLineOK_Click);
            // 
            // tsMenuLocation
            // 
            this.tsMenuLocation.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnPoint,
            this.tsBtnImage,
            this.tsBtnOK});
            this.tsMenuLocation.Image = global::Scan.UI.Properties.Resources.FullExtent_32x32;
            this.tsMenuLocation.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsMenuLocation.Name = "tsMenuLocation";
            this.tsMenuLocation.Size = new System.Drawing.Size(102, 37);
            this.tsMenuLocation.Text = "定位元素";
            // 
            // tsBtnPoint
            // 
            this.tsBtnPoint.Name = "tsBtnPoint";
            this.tsBtnPoint.Size = new System.Drawing.Size(180, 24);
            this.tsBtnPoint.Tag = "LocationPoint";
            this.tsBtnPoint.Text = "定位点";
            this.tsBtnPoint.Click += new System.EventHandler(this.tsBtn_Click);
            // 
            // tsBtnImage
            // 
            this.tsBtnImage.Name = "tsBtnImage";
            this.tsBtnImage.Size = new System.Drawing.Size(180, 24);
            this.tsBtnImage.Tag = "LocationImage";
            this.tsBtnImage.Text = "文字定位";
            this.tsBtnImage.Click += new System.EventHandler(this.tsBtn_Click);
            // 
            // tsBtnOK
            // 
            this.tsBtnOK.Name = "tsBtnOK";
            this.tsBtnOK.Size = new System.Drawing.Size(180, 24);
            this.tsBtnOK.Text = "确定";
            this.tsBtnOK.Click += new System.EventHandler(this.tsBtnOK_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 40);
            // 
            // tsBtnNum
            // 
            this.tsBtnNum.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsItemIn,
            this.tsItemOut});
            this.tsBtnNum.Image = global::Scan.UI.Properties.Resources.CheckButtons_32x32;
            this.tsBtnNum.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnNum.Name = "tsBtnNum";
            this.tsBtnNum.Size = new System.Drawing.Size(102, 37);
            this.tsBtnNum.Text = "填涂考号";
            // 
            // tsItemIn
            // 
            this.tsItemIn.Name = "tsItemIn";
            this.tsItemIn.Size = new System.Drawing.Size(180, 24);
            this.tsItemIn.Tag = "NumberIn";
            this.tsItemIn.Text = "内框";
            this.tsItemIn.Click += new System.EventHandler(this.tsBtn_Click);
            // 
            // tsItemOut
            // 
            this.tsItemOut.Name = "tsItemOut";
            this.tsItemOut.Size = new System.Drawing.Size(180, 24);
            this.tsItemOut.Tag = "NumberOut";
            this.tsItemOut.Text = "外框";
            this.tsItemOut.Click += new System.EventHandler(this.tsBtn_Click);
            // 
            // tsBtnParse
            // 
            this.tsBtnParse.Image = global::Scan.UI.Properties.Resources.Barcode_32x32;
            this.tsBtnParse.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnParse.Name = "tsBtnParse";
            this.tsBtnParse.Size = new System.Drawing.Size(93, 37);
            this.tsBtnParse.Tag = "NumberImage";
            this.tsBtnParse.Text = "条码考号";
            this.tsBtnParse.Click += new System.EventHandler(this.tsBtn_Click);
            // 
            // tsBtnMenu
            // 
            this.tsBtnMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsItemA,
            this.tsItemB,
            this.tsBtnABa});
            this.tsBtnMenu.Image = global::Scan.UI.Properties.Resources.Text2_32x32;
            this.tsBtnMenu.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnMenu.Name = "tsBtnMenu";
            this.tsBtnMenu.Size = new System.Drawing.Size(60, 37);
            this.tsBtnMenu.Text = "卡";
            // 
            // tsItemA
            // 
            this.tsItemA.Name = "tsItemA";
            this.tsItemA.Size = new System.Drawing.Size(180, 24);
            this.tsItemA.Tag = "A";
            this.tsItemA.Text = "A卡";
            this.tsItemA.Click += new System.EventHandler(this.tsBtn_Click);
            // 
            // tsItemB
            // 
            this.tsItemB.Name = "tsItemB";
            this.tsItemB.Size = new System.Drawing.Size(180, 24);
            this.tsItemB.Tag = "B";
            this.tsItemB.Text = "B卡";
            this.tsItemB.Click += new System.EventHandler(this.tsBtn_Click);
            // 
            // tsBtnABa
            // 
            this.tsBtnABa.Name = "tsBtnABa";
            this.tsBtnABa.Size = new System.Drawing.Size(180, 24);
            this.tsBtnABa.Tag = "ABM";
            this.tsBtnABa.Text = "AB匹配";
            this.tsBtnABa.Click += new System.EventHandler(this.tsBtn_Click);
            // 
            // tsBtnLoss
            // 
            this.tsBtnLoss.Image = global::Scan.UI.Properties.Resources.DeleteList2_32x32;
            this.tsBtnLoss.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnLoss.Name = "tsBtnLoss";
            this.tsBtnLoss.Size = new System.Drawing.Size(93, 37);
            this.tsBtnLoss.Tag = "Loss";
            this.tsBtnLoss.Text = "缺考标识";
            this.tsBtnLoss.Click += new System.EventHandler(this.tsBtn_Click);
            // 
            // tsBtnObjective
            // 
            this.tsBtnObjective.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsItemObjIn,
            this.tsItemObjOut,
            this.tsItemObjectAuto});
            this.tsBtnObjective.Image = global::Scan.UI.Properties.Resources.BO_State_32x32;
            this.tsBtnObjective.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnObjective.Name = "tsBtnObjective";
            this.tsBtnObjective.Size = new System.Drawing.Size(88, 37);
            this.tsBtnObjective.Text = "客观题";
            // 
            // tsItemObjIn
            // 
            this.tsItemObjIn.Name = "tsItemObjIn";
            this.tsItemObjIn.Size = new System.Drawing.Size(180, 24);
            this.tsItemObjIn.Tag = "ObjectIn";
            this.tsItemObjIn.Text = "内框";
            this.tsItemObjIn.Click += new System.EventHandler(this.tsBtn_Click);
            // 
            // tsItemObjOut
            // 
            this.tsItemObjOut.Name = "tsItemObjOut";
            this.tsItemObjOut.Size = new System.Drawing.Size(180, 24);
            this.tsItemObjOut.Tag = "ObjectOut";
            this.tsItemObjOut.Text = "外框";
            this.tsItemObjOut.Click += new System.EventHandler(this.tsBtn_Click);
            // 
            // tsItemObjectAuto
            // 
            this.tsItemObjectAuto.Name = "tsItemObjectAuto";
            this.tsItemObjectAuto.Size = new System.Drawing.Size(180, 24);
            this.tsItemObjectAuto.Tag = "ObjectAuto";
            this.tsItemObjectAuto.Text = "自动识别";
            this.tsItemObjectAuto.Visible = false;
            this.tsItemObjectAuto.Click += new System.EventHandler(this.tsItemObjectAuto_Click);
            // 
            // tsBtnSubjective
            // 
            this.tsBtnSubjective.Image = global::Scan.UI.Properties.Resources.AlignMiddleCenter_32x32;
            this.tsBtnSubjective.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnSubjective.Name = "tsBtnSubjective";
            this.tsBtnSubjective.Size = new System.Drawing.Size(79, 37);
            this.tsBtnSubjective.Tag = "Subject";
            this.tsBtnSubjective.Text = "主观题";
            this.tsBtnSubjective.Click += new System.EventHandler(this.tsBtn_Click);
            // 
            // tsBtnSubSelect
            // 
            this.tsBtnSubSelect.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnChooseIn,
            this.tsBtnChooseOut});
            this.tsBtnSubSelect.Image = global::Scan.UI.Properties.Resources.AddFooter_32x32;
            this.tsBtnSubSelect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnSubSelect.Name = "tsBtnSubSelect";
            this.tsBtnSubSelect.Size = new System.Drawing.Size(88, 37);
            this.tsBtnSubSelect.Tag = "";
            this.tsBtnSubSelect.Text = "选做题";
            // 
            // tsBtnChooseIn
            // 
            this.tsBtnChooseIn.Name = "tsBtnChooseIn";
            this.tsBtnChooseIn.Size = new System.Drawing.Size(180, 24);
            this.tsBtnChooseIn.Tag = "ChooseIn";
            this.tsBtnChooseIn.Text = "内框";
            this.tsBtnChooseIn.Click += new System.EventHandler(this.tsBtn_Click);
            // 
            // tsBtnChooseOut
            // 
            this.tsBtnChooseOut.Name = "tsBtnChooseOut";
            this.tsBtnChooseOut.Size = new System.Drawing.Size(180, 24);
            this.tsBtnChooseOut.Tag = "ChooseOut";
            this.tsBtnChooseOut.Text = "外框";
            this.tsBtnChooseOut.Click += new System.EventHandler(this.tsBtn_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 40);
            // 
            // tsBtnTempSave
            // 
            this.tsBtnTempSave.Image = global::Scan.UI.Properties.Resources.CheckBox2_32x32;
            this.tsBtnTempSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnTempSave.Name = "tsBtnTempSave";
            this.tsBtnTempSave.Size = new System.Drawing.Size(93, 37);
            this.tsBtnTempSave.Text = "保存模板";
            this.tsBtnTempSave.Click += new System.EventHandler(this.tsBtnTempSave_Click);
            // 
            // tsBtnExport
            // 
            this.tsBtnExport.Image = global::Scan.UI.Properties.Resources.MoveUp_32x32;
            this.tsBtnExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnExport.Name = "tsBtnExport";
            this.tsBtnExport.Size = new System.Drawing.Size(93, 37);
            this.tsBtnExport.Text = "导出模板";
            this.tsBtnExport.Click += new System.EventHandler(this.tsBtnExport_Click);
            // 
            // tsBtnImport
            // 
            this.tsBtnImport.Image = global::Scan.UI.Properties.Resources.MoveDown_32x32;
            this.tsBtnImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnImport.Name = "tsBtnImport";
            this.tsBtnImport.Size = new System.Drawing.Size(93, 37);
            this.tsBtnImport.Text = "导入模板";
            this.tsBtnImport.Click += new System.EventHandler(this.tsBtnImport_Click);
            // 
            // tsNumOcr
            // 
            this.tsNumOcr.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsNumocrIn,
            this.tsNumocrOut});
            this.tsNumOcr.Image = global::Scan.UI.Properties.Resources.EditName_32x32;
            this.tsNumOcr.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsNumOcr.Name = "tsNumOcr";
            this.tsNumOcr.Size = new System.Drawing.Size(102, 37);
            this.tsNumOcr.Text = "手写考号";
            this.tsNumOcr.Visible = false;
            // 
            // tsNumocrIn
            // 
            this.tsNumocrIn.Name = "tsNumocrIn";
            this.tsNumocrIn.Size = new System.Drawing.Size(180, 24);
            this.tsNumocrIn.Tag = "NumocrIn";
            this.tsNumocrIn.Text = "内框";
            this.tsNumocrIn.Click += new System.EventHandler(this.tsBtn_Click);
            // 
            // tsNumocrOut
            // 
            this.tsNumocrOut.Name = "tsNumocrOut";
            this.tsNumocrOut.Size = new System.Drawing.Size(180, 24);
            this.tsNumocrOut.Tag = "NumocrOut";
            this.tsNumocrOut.Text = "外框";
            this.tsNumocrOut.Click += new System.EventHandler(this.tsBtn_Click);
            // 
            // tsTool
            // 
            this.tsTool.AutoSize = false;
            this.tsTool.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsTool.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsTool.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tsTool.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnSelect,
            this.tsBtnZoomIn,
            this.tsBtnZoomOut,
            this.tsBtnSize,
            this.tsBtnFlip90,
            this.tsBtnFlip180,
            this.toolStripSeparator3,
            this.tsBtnBlack,
            this.tsBtnWhite,
            this.tsBtnLoadImage,
            this.tsBtnParameter});
            this.tsTool.Location = new System.Drawing.Point(2, 40);
            this.tsTool.Name = "tsTool";
            this.tsTool.Size = new System.Drawing.Size(1464, 40);
            this.tsTool.TabIndex = 3;
            this.tsTool.Text = "toolStrip1";
            // 
            // tsBtnSelect
            // 
            this.tsBtnSelect.Image = global::Scan.UI.Properties.Resources.SelectAll_32x32;
            this.tsBtnSelect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnSelect.Name = "tsBtnSelect";
            this.tsBtnSelect.Size = new System.Drawing.Size(89, 37);
            this.tsBtnSelect.Tag = "";
            this.tsBtnSelect.Text = "选择图形";
            this.tsBtnSelect.Click += new System.EventHandler(this.tsBtn_Click);
            // 
            // tsBtnZoomIn
            // 
            this.tsBtnZoomIn.Image = global::Scan.UI.Properties.Resources.ZoomIn_32x32;
            this.tsBtnZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnZoomIn.Name = "tsBtnZoomIn";
            this.tsBtnZoomIn.Size = new System.Drawing.Size(61, 37);
            this.tsBtnZoomIn.Text = "放大";
            this.tsBtnZoomIn.Click += new System.EventHandler(this.tsBtnZoomIn_Click);
            // 
            // tsBtnZoomOut
            // 
            this.tsBtnZoomOut.Image = global::Scan.UI.Properties.Resources.ZoomOut_32x32;
            this.tsBtnZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnZoomOut.Name = "tsBtnZoomOut";
            this.tsBtnZoomOut.Size = new System.Drawing.Size(61, 37);
            this.tsBtnZoomOut.Text = "缩小";
            this.tsBtnZoomOut.Click += new System.EventHandler(this.tsBtnZoomOut_Click);
            // 
            // tsBtnSize
            // 
            this.tsBtnSize.Image = global::Scan.UI.Properties.Resources.Zoom100_32x32;
            this.tsBtnSize.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnSize.Name = "tsBtnSize";
            this.tsBtnSize.Size = new System.Drawing.Size(89, 37);
            this.tsBtnSize.Text = "原始大小";
            this.tsBtnSize.Click += new System.EventHandler(this.tsBtnSize_Click);
            // 
            // tsBtnFlip90
            // 
            this.tsBtnFlip90.Image = global::Scan.UI.Properties.Resources.Redo_32x32;
            this.tsBtnFlip90.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnFlip90.Name = "tsBtnFlip90";
            this.tsBtnFlip90.Size = new System.Drawing.Size(83, 37);
            this.tsBtnFlip90.Text = "旋转90°";
            this.tsBtnFlip90.Click += new System.EventHandler(this.tsBtnFlip90_Click);
            // 
            // tsBtnFlip180
            // 
            this.tsBtnFlip180.Image = global::Scan.UI.Properties.Resources.Refresh_32x32;
            this.tsBtnFlip180.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnFlip180.Name = "tsBtnFlip180";
            this.tsBtnFlip180.Size = new System.Drawing.Size(91, 37);
            this.tsBtnFlip180.Text = "旋转180°";
            this.tsBtnFlip180.Click += new System.EventHandler(this.tsBtnFlip180_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 40);
            // 
            // tsBtnBlack
            // 
            this.tsBtnBlack.Image = global::Scan.UI.Properties.Resources.Add_32x32;
            this.tsBtnBlack.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnBlack.Name = "tsBtnBlack";
            this.tsBtnBlack.Size = new System.Drawing.Size(61, 37);
            this.tsBtnBlack.Tag = "Black";
            this.tsBtnBlack.Text = "加黑";
            this.tsBtnBlack.Click += new System.EventHandler(this.tsBtn_Click);
            // 
            // tsBtnWhite
            // 
            this.tsBtnWhite.Image = global::Scan.UI.Properties.Resources.Remove_32x32;
            this.tsBtnWhite.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnWhite.Name = "tsBtnWhite";
            this.tsBtnWhite.Size = new System.Drawing.Size(61, 37);
            this.tsBtnWhite.Tag = "White";
            this.tsBtnWhite.Text = "除黑";
            this.tsBtnWhite.Click += new System.EventHandler(this.tsBtn_Click);
            // 
            // tsBtnLoadImage
            // 
            this.tsBtnLoadImage.Image = global::Scan.UI.Properties.Resources.SplineArea_32x32;
            this.tsBtnLoadImage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnLoadImage.Name = "tsBtnLoadImage";
            this.tsBtnLoadImage.Size = new System.Drawing.Size(89, 37);
            this.tsBtnLoadImage.Text = "更换底图";
            this.tsBtnLoadImage.Click += new System.EventHandler(this.tsBtnLoadImage_Click);
            // 
            // tsBtnParameter
            // 
            this.tsBtnParameter.Image = global::Scan.UI.Properties.Resources.IDE_32x32;
            this.tsBtnParameter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnParameter.Name = "tsBtnParameter";
            this.tsBtnParameter.Size = new System.Drawing.Size(89, 37);
            this.tsBtnParameter.Text = "模板参数";
            this.tsBtnParameter.Click += new System.EventHandler(this.tsBtnParameter_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(2, 80);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tree);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tab);
            this.splitContainer1.Size = new System.Drawing.Size(1464, 565);
            this.splitContainer1.SplitterDistance = 242;
            this.splitContainer1.TabIndex = 4;
            // 
            // tree
            // 
            this.tree.ContextMenuStrip = this.treeCMS;
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree.Location = new System.Drawing.Point(0, 0);
            this.tree.Name = "tree";
            this.tree.Size = new System.Drawing.Size(242, 565);
            this.tree.TabIndex = 0;
            this.tree.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tree_KeyDown);
            // 
            // treeCMS
            // 
            this.treeCMS.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnEdit,
            this.tsBtnDelete});
            this.treeCMS.Name = "treeCMS";
            this.treeCMS.Size = new System.Drawing.Size(125, 48);
            // 
            // tsBtnEdit
            // 
            this.tsBtnEdit.Name = "tsBtnEdit";
            this.tsBtnEdit.Size = new System.Drawing.Size(124, 22);
            this.tsBtnEdit.Text = "修改定义";
            this.tsBtnEdit.Click += new System.EventHandler(this.tsBtnEdit_Click);
            // 
            // tsBtnDelete
            // 
            this.tsBtnDelete.Name = "tsBtnDelete";
            this.tsBtnDelete.Size = new System.Drawing.Size(124, 22);
            this.tsBtnDelete.Text = "删除定义";
            this.tsBtnDelete.Click += new System.EventHandler(this.tsBtnDelete_Click);
            // 
            // tab
            // 
            this.tab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tab.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tab.Location = new System.Drawing.Point(0, 0);
            this.tab.Mode = global::Scan.Core.Control.PaintTabMode.Design;
            this.tab.Name = "tab";
            this.tab.SelectedIndex = 0;
            this.tab.Size = new System.Drawing.Size(1218, 565);
            this.tab.TabIndex = 7;
            this.tab.MouseValidDoubleClick += new System.Windows.Forms.MouseEventHandler(this.tab_MouseValidDoubleClick);
            this.tab.GraphDeleted += new System.EventHandler(this.tab_GraphDeleted);
            this.tab.MouseDrawed += new System.Windows.Forms.MouseEventHandler(this.tab_MouseDrawed);
            // 
            // tsBtnTag
            // 
            this.tsBtnTag.Image = global::Scan.UI.Properties.Resources.Convert_32x32;
            this.tsBtnTag.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnTag.Name = "tsBtnTag";
            this.tsBtnTag.Size = new System.Drawing.Size(93, 37);
            this.tsBtnTag.Tag = "TagImage";
            this.tsBtnTag.Text = "旋转校验";
            this.tsBtnTag.Click += new System.EventHandler(this.tsBtn_Click);
            // 
            // FormDesigner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1466, 647);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.tsTool);
            this.Controls.Add(this.tsMenu);
            this.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "FormDesigner";
            this.Padding = new System.Windows.Forms.Padding(2, 0, 0, 2);
            this.Text = "模板制作";
            this.Shown += new System.EventHandler(this.FormDesigner_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormDesigner_KeyDown);
            this.tsMenu.ResumeLayout(false);
            this.tsMenu.PerformLayout();
            this.tsTool.ResumeLayout(false);
            this.tsTool.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.treeCMS.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolStrip tsMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsBtnParse;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripDropDownButton tsBtnNum;
        private System.Windows.Forms.ToolStripMenuItem tsItemIn;
        private System.Windows.Forms.ToolStripMenuItem tsItemOut;
        private System.Windows.Forms.ToolStripDropDownButton tsBtnMenu;
        private System.Windows.Forms.ToolStripMenuItem tsItemA;
        private System.Windows.Forms.ToolStripMenuItem tsItemB;
        private System.Windows.Forms.ToolStripDropDownButton tsBtnObjective;
        private System.Windows.Forms.ToolStripMenuItem tsItemObjIn;
        private System.Windows.Forms.ToolStripMenuItem tsItemObjOut;
        private System.Windows.Forms.ToolStripButton tsBtnSubjective;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton tsBtnTempSave;
        private System.Windows.Forms.ToolStrip tsTool;
        private System.Windows.Forms.ToolStripButton tsBtnZoomIn;
        private System.Windows.Forms.ToolStripButton tsBtnZoomOut;
        private System.Windows.Forms.ToolStripButton tsBtnSize;
        private System.Windows.Forms.ToolStripButton tsBtnFlip180;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tsBtnBlack;
        private System.Windows.Forms.ToolStripButton tsBtnWhite;
        private System.Windows.Forms.ToolStripButton tsBtnSelect;
        private System.Windows.Forms.ToolStripButton tsBtnLoadImage;
        private System.Windows.Forms.ToolStripButton tsBtnParameter;
        private System.Windows.Forms.ToolStripDropDownButton tsMenuLocation;
        private System.Windows.Forms.ToolStripMenuItem tsBtnPoint;
        private System.Windows.Forms.ToolStripMenuItem tsBtnImage;
        private System.Windows.Forms.ToolStripMenuItem tsBtnOK;
        private System.Windows.Forms.ToolStripDropDownButton tsMenuCorrent;
        private System.Windows.Forms.ToolStripMenuItem tsBtnLineOK;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TreeView tree;
        private global::Scan.Core.Control.PaintTab tab;
        private System.Windows.Forms.ToolStripDropDownButton tsBtnSubSelect;
        private System.Windows.Forms.ToolStripMenuItem tsBtnChooseIn;
        private System.Windows.Forms.ToolStripMenuItem tsBtnChooseOut;
        private System.Windows.Forms.ContextMenuStrip treeCMS;
        private System.Windows.Forms.ToolStripMenuItem tsBtnEdit;
        private System.Windows.Forms.ToolStripMenuItem tsBtnDelete;
        private System.Windows.Forms.ToolStripMenuItem tsBtnCorrent;
        private System.Windows.Forms.ToolStripButton tsBtnCreate;
        private System.Windows.Forms.ToolStripButton tsBtnExport;
        private System.Windows.Forms.ToolStripButton tsBtnLoss;
        private System.Windows.Forms.ToolStripMenuItem tsItemObjectAuto;
        private System.Windows.Forms.ToolStripButton tsBtnFlip90;
        private System.Windows.Forms.ToolStripButton tsBtnImport;
        private System.Windows.Forms.ToolStripDropDownButton tsNumOcr;
        private System.Windows.Forms.ToolStripMenuItem tsNumocrIn;
        private System.Windows.Forms.ToolStripMenuItem tsNumocrOut;
        private System.Windows.Forms.ToolStripMenuItem tsBtnABa;
        private System.Windows.Forms.ToolStripButton tsBtnTag;
    }
}
