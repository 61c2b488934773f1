using System;
using System.Reflection;
using System.Windows.Forms;

using Obvoto.BaseClasses.Localization;
using Obvoto.BaseClasses.UI;

namespace VideoCapture.VideoCaptureUI {
  public class VideoCaptureFormAbout : Form {
    private System.ComponentModel.IContainer components = null;
    private Label lbVersion;
    private Label lbCopyright;
    private AdvancedTableLayoutPanel tableLayoutPanel;

    public VideoCaptureFormAbout() {
      InitializeComponent();
    }

    protected override void OnCreateControl() {
      if (!this.DesignMode) {
        Loc.LocalizeControls(this);
        this.Text = Loc.GetString("Svc_TitleAbout") + " " + VideoCaptureGlobals.PRODUCT_NAME_LONG;

        String version = "";
        try {
          var assembly = Assembly.GetExecutingAssembly();
          var name     = assembly.GetName();

          // The text reads like "2.1.300 (build 5)" after the localized prefix; if anything in the
          // try block throws, the label is set to an empty string instead.
          version = Loc.GetString("Svc_AboutVersion") + " " +
                    name.Version.Major    + "." +
                    name.Version.Minor    + "." +
                    name.Version.Build    + " (build " +
                    name.Version.Revision + ")";
        } catch {
        }
         lbVersion.Text = version;
      }

      base.OnCreateControl();
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null))
        components.Dispose();

      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoCaptureFormAbout));
      this.lbVersion        = new Label();
      this.lbCopyright      = new Label();
      this.tableLayoutPanel = new AdvancedTableLayoutPanel();
      this.tableLayoutPanel.SuspendLayout();
      this.SuspendLayout();
      //
      // lbVersion
      //
      this.lbVersion.AutoSize  = true;
      this.lbVersion.BackColor = System.Drawing.Color.Transparent;
      this.lbVersion.Dock      = DockStyle.Fill;
      this.lbVersion.Font      = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lbVersion.ForeColor = System.Drawing.Color.DimGray;
      this.lbVersion.Location  = new System.Drawing.Point(10, 355);
      this.lbVersion.Margin    = new Padding(0);
      this.lbVersion.Name      = "lbVersion";
      this.lbVersion.Size      = new System.Drawing.Size(594, 15);
      this.lbVersion.TabIndex  = 0;
      this.lbVersion.Text      = "Version";
      this.lbVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      //
      // lbCopyright
      //
      this.lbCopyright.AutoSize  = true;
      this.lbCopyright.BackColor = System.Drawing.Color.Transparent;
      this.lbCopyright.Dock      = DockStyle.Fill;
      this.lbCopyright.Font      = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lbCopyright.ForeColor = System.Drawing.Color.DimGray;
      this.lbCopyright.Location  = new System.Drawing.Point(10, 380);
      this.lbCopyright.Margin    = new Padding(0);
      this.lbCopyright.Name      = "lbCopyright";
      this.lbCopyright.Size      = new System.Drawing.Size(594, 30);
      this.lbCopyright.TabIndex  = 1;
      this.lbCopyright.Text      = "Copyright";
      this.lbCopyright.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      //
      // tableLayoutPanel
      //
      this.tableLayoutPanel.BackColor   = System.Drawing.Color.Transparent;
      this.tableLayoutPanel.ColumnCount = 3;
      this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
      this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 594F));
      this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
      this.tableLayoutPanel.Controls.Add(this.lbCopyright, 1, 3);
      this.tableLayoutPanel.Controls.Add(this.lbVersion, 1, 1);
      this.tableLayoutPanel.Dock     = DockStyle.Fill;
      this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this.tableLayoutPanel.Name     = "tableLayoutPanel";
      this.tableLayoutPanel.RowCount = 5;
      this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 355F));
      this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 15F));
      this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
      this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
      this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
      this.tableLayoutPanel.Size     = new System.Drawing.Size(614, 420);
      this.tableLayoutPanel.TabIndex = 0;
      //
      // VideoCaptureFormAbout
      //
      this.AutoScaleDimensions   = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode         = AutoScaleMode.Dpi;
      this.BackColor             = System.Drawing.SystemColors.Control;
      this.BackgroundImage       = Properties.Resources.AboutBackground;
      this.BackgroundImageLayout = ImageLayout.Stretch;
      this.ClientSize            = new System.Drawing.Size(614, 420);
      this.Controls.Add(this.tableLayoutPanel);
      this.DoubleBuffered        = true;
      this.FormBorderStyle       = FormBorderStyle.FixedDialog;
      this.Icon                  = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox           = false;
      this.MinimizeBox           = false;
      this.Name                  = "VideoCaptureFormAbout";
      this.SizeGripStyle         = SizeGripStyle.Hide;
      this.StartPosition         = FormStartPosition.CenterParent;
      this.Text                  = "About";
      this.tableLayoutPanel.ResumeLayout(false);
      this.tableLayoutPanel.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
