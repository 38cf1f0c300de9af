/*
 * Shows a template Parameter in a property grid that edits it directly; its single OK button also
 * answers Esc, and no copy is kept to restore.
 */
using System.Drawing;
using System.Windows.Forms;
using Scan.Model;

namespace Scan.UI
{
    /// <summary>Edits a template Parameter in place.</summary>
    public class FormParamterSettings : Form
    {
        private PropertyGrid propertyGrid;
        private Panel panelBottom;
        private Button btnOK;

        /// <summary>The grid writes every change straight into parameter.</summary>
        public FormParamterSettings(Parameter parameter)
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the grid.
            propertyGrid.SelectedObject = parameter;
        }

        private void InitializeComponent()
        {
            propertyGrid = new PropertyGrid();
            panelBottom = new Panel();
            btnOK = new Button();
            panelBottom.SuspendLayout();
            SuspendLayout();
            // 
            // propertyGrid
            // 
            propertyGrid.Dock = DockStyle.Fill;
            propertyGrid.Name = "propertyGrid";
            propertyGrid.ToolbarVisible = false;
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(290, 8);
            btnOK.Size = new Size(80, 28);
            btnOK.Text = "确定";
            // 
            // panelBottom
            // 
            // The panel gets the dialog's width before the right-anchored button is added, so
            // the button keeps its place when the panel is docked.
            panelBottom.Size = new Size(380, 44);
            panelBottom.Controls.Add(btnOK);
            panelBottom.Dock = DockStyle.Bottom;
            // 
            // FormParamterSettings
            // 
            AcceptButton = btnOK;
            CancelButton = btnOK;
            ClientSize = new Size(380, 400);
            Controls.Add(propertyGrid);
            Controls.Add(panelBottom);
            Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            MinimizeBox = false;
            Name = "FormParamterSettings";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "参数设置";
            panelBottom.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
