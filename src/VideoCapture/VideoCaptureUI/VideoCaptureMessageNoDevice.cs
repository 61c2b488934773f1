using System;
using System.Drawing;
using System.Windows.Forms;

using Obvoto.BaseClasses.Localization;

namespace VideoCapture.VideoCaptureUI
{
	/// <summary>
	/// Asks the user to connect the capture device. The code closes it when a device arrives;
	/// when the user closes it while CloseApplication is set, the application ends.
	/// </summary>
	public class VideoCaptureMessageNoDevice : Form
	{
		private bool _closeApplication = true;
		private Label _labelText;
		private Button _buttonClose;
		private PictureBox _pictureIcon;

		public VideoCaptureMessageNoDevice()
		{
			InitializeComponent();
		}

		///<summary>Closing the dialog ends the application; cleared before the code closes it after a device arrived.</summary>
		public bool CloseApplication
		{
			get { return _closeApplication; }
			set { _closeApplication = value; }
		}

		protected override void OnLoad(EventArgs e)
		{
			Text = Loc.GetString("VideoCaptureMessageNoDevice_Title");
			_labelText.Text = Loc.GetString("VideoCaptureMessageNoDevice_Text");
			_buttonClose.Text = Loc.GetString("VideoCaptureMessageNoDevice_ButtonClose");
			base.OnLoad(e);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			if (_closeApplication)
			{
				// Cleared first: Exit closes the open forms, this one among them.
				_closeApplication = false;
				Application.Exit();
			}
		}

		private void ButtonCloseClick(object sender, EventArgs e)
		{
			Close();
		}

		private void InitializeComponent()
		{
			_labelText = new Label();
			_buttonClose = new Button();
			_pictureIcon = new PictureBox();
			SuspendLayout();

			// _pictureIcon

			_pictureIcon.Image = SystemIcons.Warning.ToBitmap();
			_pictureIcon.Location = new Point(20, 20);
			_pictureIcon.Name = "_pictureIcon";
			_pictureIcon.Size = new Size(32, 32);

			// _labelText

			_labelText.Location = new Point(68, 20);
			_labelText.Name = "_labelText";
			_labelText.Size = new Size(340, 80);

			// _buttonClose

			_buttonClose.Location = new Point(318, 110);
			_buttonClose.Name = "_buttonClose";
			_buttonClose.Size = new Size(90, 26);
			_buttonClose.Click += new EventHandler(ButtonCloseClick);

			// VideoCaptureMessageNoDevice

			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			BackColor = Color.White;
			CancelButton = _buttonClose;
			ClientSize = new Size(428, 150);
			Controls.Add(_pictureIcon);
			Controls.Add(_labelText);
			Controls.Add(_buttonClose);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "VideoCaptureMessageNoDevice";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}
	}
}
