using System;
using System.Drawing;
using System.Windows.Forms;

using Obvoto.BaseClasses.Localization;

namespace VideoCapture.VideoCaptureUI
{
	/// <summary>
	/// A wizard page that shows a title and instructions: the texts of the keys
	/// "&lt;key prefix&gt;_Title", "_Text" and, in the status line, "_Status". On pages with
	/// preview the texts sit below the video panel.
	/// </summary>
	public class VideoCapturePageInstructions : VideoCapturePageBase
	{
		private readonly string _keyPrefix;
		private Label _labelTitle;
		private Label _labelText;

		public VideoCapturePageInstructions(VideoCaptureFormMain mainForm, WizardPageId pageId, bool showPreview, bool showMessageNoDevice, string keyPrefix) : base(mainForm, pageId, showPreview, showMessageNoDevice)
		{
			_keyPrefix = keyPrefix;
			InitializeComponent();
		}

		protected override void OnCreate()
		{
			base.OnCreate();

			_labelTitle.Text = Loc.GetString(_keyPrefix + "_Title");
			_labelText.Text = Loc.GetString(_keyPrefix + "_Text");
		}

		protected override void OnShow()
		{
			base.OnShow();

			if (MainForm == null)
				return;

			// After "Again" on the last page the modes must be set back, or Next would close the
			// program.
			MainForm.ButtonBackMode = WizardBackButtonMode.Back;
			MainForm.ButtonBackVisible = (PageId != WizardPageId.FirstSteps);
			MainForm.ButtonBackEnabled = (PageId != WizardPageId.FirstSteps);
			MainForm.ButtonNextMode = WizardNextButtonMode.Next;
			MainForm.ButtonNextVisible = true;
			// Coming back from the Record page, which disabled Next, the running preview starts
			// nothing that would enable it again; a starting preview disables it until it runs.
			if (ShowPreview)
				MainForm.ButtonNextEnabled = (api.Device_GetCount() > 0);
			MainForm.ButtonPreferencesVisible = true;
			MainForm.ButtonPreferencesEnabled = true;
			MainForm.StatusTextVisible = true;
			MainForm.StatusText = Loc.GetString(_keyPrefix + "_Status");
		}

		private void InitializeComponent()
		{
			_labelTitle = new Label();
			_labelText = new Label();
			SuspendLayout();

			// The video panel of the main form covers y 20 to 350 of pages with preview.
			int top = ShowPreview ? 360 : 40;

			// _labelTitle

			_labelTitle.BackColor = Color.Transparent;
			_labelTitle.Font = new Font(FontFamily.GenericSansSerif, 14F, FontStyle.Bold, GraphicsUnit.Point, 0);
			_labelTitle.Location = new Point(40, top);
			_labelTitle.Name = "_labelTitle";
			_labelTitle.Size = new Size(560, 30);

			// _labelText

			_labelText.BackColor = Color.Transparent;
			_labelText.Font = new Font(FontFamily.GenericSansSerif, 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
			_labelText.Location = new Point(40, top + 36);
			_labelText.Name = "_labelText";
			_labelText.Size = new Size(560, ShowPreview ? 80 : 300);

			// VideoCapturePageInstructions

			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			BackColor = Color.White;
			Controls.Add(_labelTitle);
			Controls.Add(_labelText);
			Name = GetType().Name;
			Size = new Size(640, 480);
			ResumeLayout(false);
		}
	}
}
