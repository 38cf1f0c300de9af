/*
 * One shared scanner-settings dialog whose public properties hold the accepted settings for other
 * code to read. Instance creates it on first use or after disposal, then copies the properties
 * into the controls. OK copies the controls back into the properties, and Cancel leaves them
 * untouched. A replacement instance starts again from the property defaults: Portrait, 200 DPI,
 * brightness 0 and both checkboxes off.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TwainDotNet;

namespace Scan.UI
{
    /// <summary>Scanner settings, one shared instance.</summary>
    public class FormScanerSetting : Form
    {
        /// <summary>
        /// The accepted settings live on this object, so they last only as long as it stays
        /// undisposed.
        /// </summary>
        private static FormScanerSetting instance;

        /// <summary>Display names of the turn values; other names are shown as they are.</summary>
        private static readonly Dictionary<string, string> rotationTexts = new Dictionary<string, string>
        {
            { "Default", "默认" }, { "Portrait", "纵向" }, { "Landscape", "横向" }
        };

        /// <summary>
        /// Order parallels the cbxColor items, so a combo position indexes this array.
        /// </summary>
        private static readonly ColorSetting[] colors = { ColorSetting.BlackAndWhite, ColorSetting.GrayScale, ColorSetting.Colour };

        /// <summary>
        /// Order parallels the cbxDpi items built from this array.
        /// </summary>
        private static readonly int[] dpis = { 150, 200, 300, 600 };

        /// <summary>Turn names valid in both TwainDotNet.Rotation and TwainNative.Orientation.</summary>
        private readonly string[] rotations = Enum.GetNames(typeof(Rotation))
            .Intersect(Enum.GetNames(typeof(TwainDotNet.TwainNative.Orientation))).ToArray();

        private Label lbRotation;
        private ComboBox cbxRotation;
        private Label lbColor;
        private ComboBox cbxColor;
        private Label lbDpi;
        private ComboBox cbxDpi;
        private Label lbBrightness;
        private NumericUpDown nudBrightness;
        private CheckBox chkFilterRed;
        private CheckBox chkTwainUI;
        private Button btnOK;
        private Button btnCancel;

        private FormScanerSetting()
        {
            InitializeComponent();
        }

        /// <summary>Use the scanner's own settings window.</summary>
        public bool ShowTwainUI { get; set; }
        /// <summary>A member name of both TwainDotNet.Rotation and TwainNative.Orientation.</summary>
        public string Rotation { get; set; } = "Portrait";
        public int Brightness { get; set; }
        public bool FilteringRed { get; set; }
        public int DPI { get; set; } = 200;
        public ColorSetting ColorSetting { get; set; }

        /// <summary>The shared dialog, its controls showing the last accepted settings.</summary>
        public static FormScanerSetting Instance()
        {
            // A form closed after a non-modal Show is disposed, while one closed after ShowDialog
            // is not; a disposed instance is replaced and its accepted values are lost.
            if (instance == null || instance.IsDisposed) instance = new FormScanerSetting();
            instance.ShowValues();
            return instance;
        }

        private void ShowValues()
        {
            // A value not in its list maps to index 0, e.g. DPI 250 shows as 150, and pressing OK
            // then stores 150.
            cbxRotation.SelectedIndex = Math.Max(0, Array.IndexOf(rotations, Rotation));
            cbxColor.SelectedIndex = Math.Max(0, Array.IndexOf(colors, ColorSetting));
            cbxDpi.SelectedIndex = Math.Max(0, Array.IndexOf(dpis, DPI));
            // Clamped because a Value outside -1000..1000 throws, e.g. 1500 shows as 1000.
            nudBrightness.Value = Math.Max(nudBrightness.Minimum, Math.Min(nudBrightness.Maximum, Brightness));
            chkFilterRed.Checked = FilteringRed;
            chkTwainUI.Checked = ShowTwainUI;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Each combo box was filled from the same array in the same order, so its position
            // maps straight back to a value.
            Rotation = rotations[cbxRotation.SelectedIndex];
            ColorSetting = colors[cbxColor.SelectedIndex];
            DPI = dpis[cbxDpi.SelectedIndex];
            Brightness = (int)nudBrightness.Value;
            FilteringRed = chkFilterRed.Checked;
            ShowTwainUI = chkTwainUI.Checked;
            // Setting DialogResult closes the modal dialog only after every property has been
            // written.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            lbRotation = new Label();
            cbxRotation = new ComboBox();
            lbColor = new Label();
            cbxColor = new ComboBox();
            lbDpi = new Label();
            cbxDpi = new ComboBox();
            lbBrightness = new Label();
            nudBrightness = new NumericUpDown();
            chkFilterRed = new CheckBox();
            chkTwainUI = new CheckBox();
            btnOK = new Button();
            btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)nudBrightness).BeginInit();
            SuspendLayout();
            // 
            // lbRotation
            // 
            lbRotation.AutoSize = true;
            lbRotation.Location = new Point(20, 23);
            lbRotation.Text = "纸张方向：";
            // 
            // cbxRotation
            // 
            cbxRotation.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxRotation.Items.AddRange(rotations.Select(x => rotationTexts.ContainsKey(x) ? rotationTexts[x] : x).ToArray<object>());
            cbxRotation.Location = new Point(110, 20);
            cbxRotation.Size = new Size(160, 25);
            // 
            // lbColor
            // 
            lbColor.AutoSize = true;
            lbColor.Location = new Point(20, 58);
            lbColor.Text = "颜色模式：";
            // 
            // cbxColor
            // 
            cbxColor.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxColor.Items.AddRange(new object[] { "黑白", "灰度", "彩色" });
            cbxColor.Location = new Point(110, 55);
            cbxColor.Size = new Size(160, 25);
            // 
            // lbDpi
            // 
            lbDpi.AutoSize = true;
            lbDpi.Location = new Point(20, 93);
            lbDpi.Text = "分辨率(DPI)：";
            // 
            // cbxDpi
            // 
            cbxDpi.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxDpi.Items.AddRange(dpis.Select(x => x.ToString()).ToArray<object>());
            cbxDpi.Location = new Point(110, 90);
            cbxDpi.Size = new Size(160, 25);
            // 
            // lbBrightness
            // 
            lbBrightness.AutoSize = true;
            lbBrightness.Location = new Point(20, 128);
            lbBrightness.Text = "亮度：";
            // 
            // nudBrightness
            // 
            nudBrightness.Location = new Point(110, 125);
            nudBrightness.Maximum = 1000;
            nudBrightness.Minimum = -1000;
            nudBrightness.Size = new Size(160, 25);
            // 
            // chkFilterRed
            // 
            chkFilterRed.AutoSize = true;
            chkFilterRed.Location = new Point(110, 160);
            chkFilterRed.Text = "滤除红色";
            // 
            // chkTwainUI
            // 
            chkTwainUI.AutoSize = true;
            chkTwainUI.Location = new Point(110, 188);
            chkTwainUI.Text = "使用扫描仪自带设置界面";
            // 
            // btnOK
            // 
            btnOK.Location = new Point(90, 225);
            btnOK.Size = new Size(80, 28);
            btnOK.Text = "确定";
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(190, 225);
            btnCancel.Size = new Size(80, 28);
            btnCancel.Text = "取消";
            // 
            // FormScanerSetting
            // 
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(300, 270);
            Controls.AddRange(new System.Windows.Forms.Control[]
            {
                lbRotation, cbxRotation, lbColor, cbxColor, lbDpi, cbxDpi, lbBrightness, nudBrightness,
                chkFilterRed, chkTwainUI, btnOK, btnCancel
            });
            Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormScanerSetting";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "扫描设置";
            ((System.ComponentModel.ISupportInitialize)nudBrightness).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
