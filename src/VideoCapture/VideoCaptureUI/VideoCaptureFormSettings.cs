/*
 * Shows a modal settings dialog that fills its controls from VideoCapture_Program.Settings and
 * previews image, audio gain and YUY2 changes straight onto VideoCapture_Program.Device as the
 * user moves them. OnCreateControl fills every control while the loading flag is set, then
 * OnChangedCapture compares controls with Settings to enable or disable OK. Each change handler
 * follows the same path: update its label, send the value to the device unless loading, then call
 * OnChangedCapture. At FormClosing, DialogResult picks one of two paths: copy the control values
 * into Settings, or push the stored Settings back onto the device. General settings never reach
 * the device, so only the save path touches them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.IO;

using Obvoto.BaseClasses.Apps;
using Obvoto.BaseClasses.Localization;
using Obvoto.BaseClasses.Generic;
using Obvoto.BaseClasses;
using Obvoto.VideoCapture;
using Obvoto.BaseClasses.BaseForms;
using Obvoto.BaseClasses.Logging;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace VideoCapture.VideoCaptureUI
{
    /// <summary>
    /// Settings dialog that previews picture, audio and colour-format changes on the capture device
    /// while open. Confirming writes the values into VideoCapture_Program.Settings; any other close pushes
    /// the stored values back to the device, which undoes the preview.
    /// </summary>
    public class VideoCaptureFormSettings : Form
    {
        /// <summary>
        /// Win32 flags passed to SHGetFileInfo in AddDirectory: the normal-file attribute, and the
        /// request for the shell display name.
        /// </summary>
        private const UInt32 FILE_ATTRIBUTE_NORMAL = 0x80;
        private const UInt32 SHGFI_DISPLAYNAME = 0x200;

        /// <summary>
        /// Set only while OnCreateControl fills the controls; the ValueChanged and CheckedChanged
        /// handlers read it to tell loading apart from user edits.
        /// </summary>
        private bool loading;
        private ToolTip toolTips;

        private System.ComponentModel.IContainer components = null;
        private Obvoto.BaseClasses.UI.AdvancedTableLayoutPanel tableLayoutPanelMain;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.TabPage tabPageGeneral;
        private System.Windows.Forms.TabPage tabPageImage;
        private System.Windows.Forms.TabPage tabPageAudio;
        private Obvoto.BaseClasses.UI.AdvancedTableLayoutPanel tableLayoutPanelGeneral;
        private Obvoto.BaseClasses.UI.AdvancedTableLayoutPanel tableLayoutPanelImage;
        private Obvoto.BaseClasses.UI.AdvancedTableLayoutPanel tableLayoutPanelAudio;
        private Obvoto.BaseClasses.UI.AdvancedTrackBar trackBarImageBrightness;
        private Obvoto.BaseClasses.UI.AdvancedTrackBar trackBarImageContrast;
        private Obvoto.BaseClasses.UI.AdvancedTrackBar trackBarImageSaturation;
        private Obvoto.BaseClasses.UI.AdvancedTrackBar trackBarImageHue;
        private System.Windows.Forms.Label labelImageHue;
        private System.Windows.Forms.Label labelImageSaturation;
        private System.Windows.Forms.Label labelImageContrast;
        private System.Windows.Forms.Label labelImageBrightness;
        private System.Windows.Forms.Button buttonImageReset;
        private System.Windows.Forms.Label ImageHue;
        private System.Windows.Forms.Label ImageSaturation;
        private System.Windows.Forms.Label ImageContrast;
        private System.Windows.Forms.Label ImageBrightness;
        private Obvoto.BaseClasses.UI.AdvancedTrackBar trackBarAudioGain;
        private System.Windows.Forms.Label labelAudioGain;
        private System.Windows.Forms.Label labelAudioGainValue;
        private System.Windows.Forms.Label labelSaveCapture;
        private Obvoto.BaseClasses.UI.AdvancedComboBox comboBoxSave;
        private Obvoto.BaseClasses.UI.PathBreadCrumbControl advancedPathControlSaveCapture;
        private System.Windows.Forms.CheckBox checkBoxCheckforUpdatesonstart;
        private System.Windows.Forms.CheckBox cbSaveCaptureHighRes;
        private System.Windows.Forms.TabPage tabPageAdvanced;
        private Obvoto.BaseClasses.UI.AdvancedTableLayoutPanel tableLayoutPanelAdvanced;
        private System.Windows.Forms.CheckBox checkBoxForceYUY2;
        private System.Windows.Forms.CheckBox checkBoxMaximumCaptureQuality;

        /// <summary>
        /// When showAdvancedSettings is false, only the tab page is removed. checkBoxForceYUY2 is
        /// still loaded and saved, so the stored YUY2 flag passes through unchanged.
        /// </summary>
        public VideoCaptureFormSettings(bool showAdvancedSettings)
        {
            toolTips = new ToolTip();

            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            // Must run before the tab removal below, because tabControl and tabPageAdvanced are
            // created inside InitializeComponent.
            InitializeComponent();

            if (showAdvancedSettings == false)
            {
                if (tabControl != null)
                {
                    this.tabControl.TabPages.Remove(tabPageAdvanced);
                }
            }

        }

        /// <summary>
        /// Runs when the control is first created, after InitializeComponent. The designer leaves
        /// several labels and both buttons with empty Text, so their visible text is set here.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            Loc.LocalizeControls(this);

            this.Text = Obvoto.BaseClasses.Localization.Loc.GetString("VideoCaptureSettingsDialog_Title");
            this.labelImageBrightness.Text = Obvoto.BaseClasses.Localization.Loc.GetString("VideoCaptureSettingsDialog_Brightness") + ":";
            this.labelImageContrast.Text = Obvoto.BaseClasses.Localization.Loc.GetString("VideoCaptureSettingsDialog_Contrast") + ":";
            this.labelImageSaturation.Text = Obvoto.BaseClasses.Localization.Loc.GetString("VideoCaptureSettingsDialog_Saturation") + ":";
            this.labelImageHue.Text = Obvoto.BaseClasses.Localization.Loc.GetString("VideoCaptureSettingsDialog_Hue") + ":";
            this.labelAudioGain.Text = Obvoto.BaseClasses.Localization.Loc.GetString("VideoCaptureSettingsDialog_AudioGain") + ":";

            this.buttonOK.Text = Obvoto.BaseClasses.Localization.Loc.GetString("OK");
            this.buttonCancel.Text = Obvoto.BaseClasses.Localization.Loc.GetString("Cancel");

            this.toolTips.Active = true;
            this.toolTips.AutomaticDelay = 500;
            this.toolTips.AutoPopDelay = 5000;
            this.toolTips.InitialDelay = 1500;
            this.toolTips.ReshowDelay = 100;
            this.toolTips.UseAnimation = true;
            this.toolTips.UseFading = true;
            this.toolTips.Popup += new PopupEventHandler(this.toolTips_Popup);

            this.toolTips.SetToolTip(
                this.checkBoxMaximumCaptureQuality,
                String.Format(Obvoto.BaseClasses.Localization.Loc.GetString("VideoCaptureSettingsDialog_TooltipVideoCodecFilter"), VideoCaptureGlobals.PRODUCT_NAME_LONG));

            // While loading is true, the change handlers skip device calls and most skip
            // OnChangedCapture. Loading the controls below therefore fills them without pushing
            // values to the device and without opening the folder picker from the combo box.
            this.loading = true;

            this.OnLoadGeneralSettings();
            this.OnUpdateVideo_UI();
            this.OnUpdateAudio_Controls();
            this.OnUpdateAdvanced_UI();

            this.loading = false;

            // Run once after loading so OK starts disabled when the loaded controls equal
            // Settings. For example, a stored brightness of 5000 becomes slider 0, which converts
            // back to 5000 and matches.
            this.OnChangedCapture();
        }

        /// <summary>
        /// buttonOK has no DialogResult in the designer, so the result is set here before Close.
        /// FormClosing reads that result to pick the save path.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// buttonCancel is also the form's CancelButton, so Esc ends up on the same restore path in
        /// FormClosing.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// On OK the device already shows the previewed values, so only Settings is written. On any
        /// other result, the device setters receive the unchanged Settings values, which replaces
        /// whatever the sliders and the YUY2 box previewed.
        /// </summary>
        private void VideoCaptureFormSettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                this.OnESCSaveGeneralSettings();
                this.OnESCSaveImageSettings();
                this.OnESCSaveAudioSettings();
                this.OnESCSaveAdvancedSettings();
            }
            else
            {
                this.OnUpdateVideo_Pages();
                this.OnESCApplyImageSettings();
                this.OnESCApplyAudioSettings();
                this.OnESCApplyAdvancedSettings();
            }
        }

        /// <summary>
        /// Passes the tooltip popup to a shared handler in VideoCapture_Program together with this
        /// form's ToolTip.
        /// </summary>
        public void toolTips_Popup(object sender, PopupEventArgs e)
        {
            VideoCapture_Program.toolTip_Popup(toolTips, sender, e);
        }

        #region General

        /// <summary>
        /// Builds the save-location list from up to three existing folders, then adds an entry with
        /// null ItemData. SelectDirectory and OnLocationSelect treat that null entry as "browse for
        /// another folder".
        /// </summary>
        private void OnLoadGeneralSettings()
        {
            if (VideoCapture_Program.Settings == null) return;

            DirectoryInfo folderMyDocuments = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            // Derives the profile folder by removing the Documents folder name from its full path.
            // For example, C:\Users\name\Documents becomes C:\Users\name\ with the trailing
            // backslash kept.
            String strUserProfileDirectory = folderMyDocuments.FullName.Replace(folderMyDocuments.Name, "");
            
            // AddDirectory skips folders that don't exist, so the list may hold fewer than three
            // folder entries before the browse entry.
            AddDirectory(strUserProfileDirectory);
            
            AddDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            AddDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));

            this.comboBoxSave.Items.Add(new Obvoto.BaseClasses.UI.AdvancedComboBoxItem(Obvoto.BaseClasses.Localization.Loc.GetString("Otherss"), null, null));

            // This selection happens while loading is true, so OnLocationSelect returns early
            // instead of opening a picker.
            this.SelectDirectory(VideoCapture_Program.Settings.Capture_Directory);

            // The path control holds the real chosen folder. The combo box is only a shortcut, and
            // OnESCSaveGeneralSettings and OnChangedCapture read the path control.
            this.advancedPathControlSaveCapture.Path = VideoCapture_Program.Settings.Capture_Directory;

            // The quality box is enabled only while high resolution is checked. When it is
            // disabled it is forced unchecked, whatever Settings holds.
            this.cbSaveCaptureHighRes.Checked = VideoCapture_Program.Settings.Capture_HighResolution;
            this.checkBoxMaximumCaptureQuality.Enabled = this.cbSaveCaptureHighRes.Checked;
            if (this.checkBoxMaximumCaptureQuality.Enabled)
            {
                this.checkBoxMaximumCaptureQuality.Checked = VideoCapture_Program.Settings.Capture_PreserveSourceFormat;
            }
            else
            {
                this.checkBoxMaximumCaptureQuality.Checked = false;
            }

            this.checkBoxCheckforUpdatesonstart.Checked = VideoCapture_Program.Settings.Application_CheckForUpdates;
        }

        /// <summary>
        /// Capture_PreserveSourceFormat is written only while high resolution is checked. With high
        /// resolution off, the stored preference survives and can be restored later by
        /// cbSaveCaptureHighRes_CheckedChanged.
        /// </summary>
        private void OnESCSaveGeneralSettings()
        {
            if (VideoCapture_Program.Settings == null) return;

            VideoCapture_Program.Settings.Capture_Directory = this.advancedPathControlSaveCapture.Path;
            VideoCapture_Program.Settings.Capture_HighResolution = this.cbSaveCaptureHighRes.Checked;
            if (this.cbSaveCaptureHighRes.Checked)
            {
                VideoCapture_Program.Settings.Capture_PreserveSourceFormat = this.checkBoxMaximumCaptureQuality.Checked;
            }
            VideoCapture_Program.Settings.Application_CheckForUpdates = this.checkBoxCheckforUpdatesonstart.Checked;
        }

        private void OnUpdateVideo_Pages()
        {
        }

        /// <summary>
        /// Runs on every SelectedIndexChanged of comboBoxSave. A folder item copies its path into
        /// the path control. The browse item, which has null ItemData, opens a folder picker.
        /// </summary>
        private void OnLocationSelect(object sender, EventArgs e)
        {
            if (this.loading == true) return;

            if (this.comboBoxSave.SelectedItem == null)
            {
                return;
            }

            Obvoto.BaseClasses.UI.AdvancedComboBoxItem item = (Obvoto.BaseClasses.UI.AdvancedComboBoxItem)this.comboBoxSave.SelectedItem;
            if (item.ItemData != null)
            {
                this.advancedPathControlSaveCapture.Path = (String)item.ItemData;
            }
            else
            {
                // Uses the CommonOpenFileDialog folder picker where the platform supports it, and
                // otherwise FolderBrowserDialog. Both start at the current path.
                if (CommonFileDialog.IsPlatformSupported == true)
                {
                    CommonOpenFileDialog dialog = new CommonOpenFileDialog();

                    dialog.IsFolderPicker = true;
                    dialog.InitialDirectory = this.advancedPathControlSaveCapture.Path;

                    CommonFileDialogResult result = dialog.ShowDialog();

                    if (result == CommonFileDialogResult.Ok)
                    {
                        this.advancedPathControlSaveCapture.Path = dialog.FileName;
                    }
                    else
                    {
                        // On cancel, the selection goes back to the stored capture directory's
                        // entry. If that changes the selected item, this handler runs again and
                        // copies that folder's path; the path control is not otherwise reset.
                        this.SelectDirectory(VideoCapture_Program.Settings.Capture_Directory);
                    }

                    dialog.Dispose();
                    dialog = null;
                }
                else
                {
                    System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
                    dialog.SelectedPath = this.advancedPathControlSaveCapture.Path;
                    dialog.ShowNewFolderButton = true;
                    dialog.Description = Obvoto.BaseClasses.Localization.Loc.GetString("VideoCaptureSettingsDialog_SaveCapture_DialogTitle");

                    System.Windows.Forms.DialogResult result = dialog.ShowDialog();

                    if (result == DialogResult.OK)
                    {
                        this.advancedPathControlSaveCapture.Path = dialog.SelectedPath;
                    }
                    else
                    {
                        this.SelectDirectory(VideoCapture_Program.Settings.Capture_Directory);
                    }

                    dialog.Dispose();
                    dialog = null;
                }

                
            }

            // Reached after both folder and browse choices, so OK reflects a changed path either
            // way.
            this.OnChangedCapture();
        }

        /// <summary>
        /// Acts only when the quality box's enabled state disagrees with high resolution.
        /// Re-enabling restores the stored preference rather than the last UI state. Setting
        /// Checked there can also raise CommonCheckedChanged, which calls OnChangedCapture again.
        /// </summary>
        private void cbSaveCaptureHighRes_CheckedChanged(object sender, EventArgs e)
        {
            if (this.loading == true) return;

            Boolean qualityBoxEnabled = this.checkBoxMaximumCaptureQuality.Enabled;
            Boolean highResChecked = this.cbSaveCaptureHighRes.Checked;

            if (qualityBoxEnabled != highResChecked)
            {
                this.checkBoxMaximumCaptureQuality.Enabled = this.cbSaveCaptureHighRes.Checked;

                if (this.checkBoxMaximumCaptureQuality.Enabled)
                {
                    this.checkBoxMaximumCaptureQuality.Checked = VideoCapture_Program.Settings.Capture_PreserveSourceFormat;
                }
                else
                {
                    this.checkBoxMaximumCaptureQuality.Checked = false;
                }
            }

            this.OnChangedCapture();
        }

        /// <summary>
        /// Wired to checkBoxMaximumCaptureQuality. It only recomputes OK, because that flag has no
        /// device preview.
        /// </summary>
        private void CommonCheckedChanged(object sender, EventArgs e)
        {
            if (this.loading == true) return;

            this.OnChangedCapture();
        }

        private void checkBoxCheckforUpdatesonstart_CheckedChanged(object sender, EventArgs e)
        {
            if (this.loading == true) return;

            this.OnChangedCapture();
        }

        /// <summary>
        /// Enables OK only when at least one control differs from VideoCapture_Program.Settings. The first
        /// difference found is enough, which is why the checks form an else-if chain.
        /// </summary>
        private void OnChangedCapture()
        {
            if (VideoCapture_Program.Settings == null) return;

            Boolean needsUpdate = false;

            // Plain string equality, so paths that differ only in case or a trailing backslash
            // count as a change.
            if (VideoCapture_Program.Settings.Capture_Directory != this.advancedPathControlSaveCapture.Path)
            {
                needsUpdate = true;
            }
            else if (VideoCapture_Program.Settings.Capture_HighResolution != this.cbSaveCaptureHighRes.Checked)
            {
                needsUpdate = true;
            }
            else if (this.cbSaveCaptureHighRes.Checked && VideoCapture_Program.Settings.Capture_PreserveSourceFormat != this.checkBoxMaximumCaptureQuality.Checked)
            {
                needsUpdate = true;
            }
            else if (VideoCapture_Program.Settings.Application_CheckForUpdates != this.checkBoxCheckforUpdatesonstart.Checked)
            {
                needsUpdate = true;
            }
            else if (VideoCapture_Program.Settings.Video_Brightness != this.SliderValueToValue(this.trackBarImageBrightness))
            {
                needsUpdate = true;
            }
            else if (VideoCapture_Program.Settings.Video_Contrast != this.SliderValueToValue(this.trackBarImageContrast))
            {
                needsUpdate = true;
            }
            else if (VideoCapture_Program.Settings.Video_Saturation != this.SliderValueToValue(this.trackBarImageSaturation))
            {
                needsUpdate = true;
            }
            else if (VideoCapture_Program.Settings.Video_Hue != this.SliderValueToValue(this.trackBarImageHue))
            {
                needsUpdate = true;
            }
            else if (VideoCapture_Program.Settings.Audio_Gain != this.trackBarAudioGain.Value)
            {
                needsUpdate = true;
            }
            else if (VideoCapture_Program.Settings.Preview_ForceYUY2 != this.checkBoxForceYUY2.Checked)
            {
                needsUpdate = true;
            }

            this.buttonOK.Enabled = needsUpdate;
        }

        /// <summary>
        /// Adds a combo item whose text is the shell display name and whose ItemData is the raw
        /// path, and returns false without adding when the folder is missing. Common.GetPathIcon
        /// supplies the item's icon.
        /// </summary>
        private Boolean AddDirectory(String path)
        {
            if (Directory.Exists(path) == false)
            {
                return (false);
            }

            Win32.SHFILEINFO info = new Win32.SHFILEINFO();

            Win32.SHGetFileInfo(path, FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf(typeof(Win32.SHFILEINFO)), SHGFI_DISPLAYNAME);

            String displayName = info.szDisplayName;

            Icon icon = Common.GetPathIcon(path);
            
            Obvoto.BaseClasses.UI.AdvancedComboBoxItem newItem = new Obvoto.BaseClasses.UI.AdvancedComboBoxItem(displayName, path, icon);
        
            this.comboBoxSave.Items.Add(newItem);


            return (true);
        }

        /// <summary>
        /// First looks for an item whose ItemData equals path exactly. Failing that, it selects the
        /// first item with null ItemData, the browse entry. A null path already matches that entry
        /// in the first loop. If nothing matches, the selection is left unchanged.
        /// </summary>
        private void SelectDirectory(String path)
        {
            foreach (Obvoto.BaseClasses.UI.AdvancedComboBoxItem comboBoxItem in this.comboBoxSave.Items)
            {
                String comboBoxPath = (String)comboBoxItem.ItemData;

                if (comboBoxPath == path)
                {
                    this.comboBoxSave.SelectedItem = comboBoxItem;
                    return;
                }
            }

            if (this.comboBoxSave.Items.Count > 0)
            {
                foreach (Obvoto.BaseClasses.UI.AdvancedComboBoxItem comboBoxItem in this.comboBoxSave.Items)
                {
                    if (comboBoxItem.ItemData == null)
                    {
                        this.comboBoxSave.SelectedItem = comboBoxItem;
                        return;
                    }
                }
            }
        }

        #endregion

        #region Image

        /// <summary>
        /// Maps a Settings value on a 0 to 10000 scale linearly onto the slider's Minimum..Maximum
        /// and rounds. For brightness (-100..100, range 200), 5000 gives -100 + 5000*200/10000 = 0.
        /// For hue (-180..180, range 360), 2500 gives -180 + 90 = -90. A null slider yields 0.
        /// </summary>
        private int ValueToSliderValue(int value, TrackBar slider)
        {
            if (slider == null) return (0);

            const double valueRange = 10000.0;
            double controlRange = slider.Maximum - slider.Minimum;
            Double sliderPosition = (value * controlRange) / valueRange;
            return ((int)Math.Round(slider.Minimum + sliderPosition));
        }

        /// <summary>
        /// Inverse of ValueToSliderValue, giving a value on the 0 to 10000 scale. Brightness slider
        /// 50 gives (50+100)*10000/200 = 7500. Hue slider 1 gives 181*10000/360 = 5027.8, rounded
        /// to 5028.
        /// </summary>
        private int SliderValueToValue(TrackBar slider)
        {
            if (slider == null) return (0);

            const double valueRange = 10000.0;
            double controlRange = slider.Maximum - slider.Minimum;
            double value = ((slider.Value - slider.Minimum) * valueRange) / controlRange;
            return ((Int32)Math.Round(value));
        }

        /// <summary>
        /// Each assignment raises the slider's ValueChanged handler. That handler updates the
        /// number label but skips the device, since loading is set. A slider left at its default 0
        /// raises nothing, and its label keeps its designer text "0".
        /// </summary>
        private void OnUpdateVideo_UI()
        {
            if (VideoCapture_Program.Settings == null) return;

            this.trackBarImageBrightness.Value = this.ValueToSliderValue(VideoCapture_Program.Settings.Video_Brightness, this.trackBarImageBrightness);
            this.trackBarImageContrast.Value = this.ValueToSliderValue(VideoCapture_Program.Settings.Video_Contrast, this.trackBarImageContrast);
            this.trackBarImageSaturation.Value = this.ValueToSliderValue(VideoCapture_Program.Settings.Video_Saturation, this.trackBarImageSaturation);
            this.trackBarImageHue.Value = this.ValueToSliderValue(VideoCapture_Program.Settings.Video_Hue, this.trackBarImageHue);
        }

        /// <summary>
        /// Converts each slider back to the 0 to 10000 scale before storing. Only slider steps are
        /// stored, so brightness moves in 50-unit steps on that scale.
        /// </summary>
        private void OnESCSaveImageSettings()
        {
            if (VideoCapture_Program.Settings == null) return;

            VideoCapture_Program.Settings.Video_Brightness = this.SliderValueToValue(this.trackBarImageBrightness);
            VideoCapture_Program.Settings.Video_Contrast = this.SliderValueToValue(this.trackBarImageContrast);
            VideoCapture_Program.Settings.Video_Saturation = this.SliderValueToValue(this.trackBarImageSaturation);
            VideoCapture_Program.Settings.Video_Hue = this.SliderValueToValue(this.trackBarImageHue);
        }

        /// <summary>
        /// Pushes the stored image values back to the device, replacing any preview made by the
        /// sliders.
        /// </summary>
        private void OnESCApplyImageSettings()
        {
            if (VideoCapture_Program.Settings == null) return;

            VideoCapture_Program.Device.Video_SetBrightness(VideoCapture_Program.Settings.Video_Brightness);
            VideoCapture_Program.Device.Video_SetContrast(VideoCapture_Program.Settings.Video_Contrast);
            VideoCapture_Program.Device.Video_SetSaturation(VideoCapture_Program.Settings.Video_Saturation);
            VideoCapture_Program.Device.Video_SetHue(VideoCapture_Program.Settings.Video_Hue);
        }

        private void BrightnessSliderValueChanged(object sender, EventArgs e)
        {
            // The value label is updated before the loading check, so it also shows the loaded
            // value while the dialog is being filled.
            this.ImageBrightness.Text = this.trackBarImageBrightness.Value.ToString();
            if (loading == false)
            {
                VideoCapture_Program.Device.Video_SetBrightness(this.SliderValueToValue(this.trackBarImageBrightness));
            }
            this.OnChangedCapture();
        }

        private void ContrastSliderValueChanged(object sender, EventArgs e)
        {
            this.ImageContrast.Text = this.trackBarImageContrast.Value.ToString();
            if (this.loading == false)
            {
                VideoCapture_Program.Device.Video_SetContrast(this.SliderValueToValue(this.trackBarImageContrast));
            }
            this.OnChangedCapture();
        }

        private void SaturationSliderValueChanged(object sender, EventArgs e)
        {
            this.ImageSaturation.Text = this.trackBarImageSaturation.Value.ToString();
            if (loading == false)
            {
                VideoCapture_Program.Device.Video_SetSaturation(this.SliderValueToValue(this.trackBarImageSaturation));
            }
            this.OnChangedCapture();
        }

        private void HueSliderValueChanged(object sender, EventArgs e)
        {
            this.ImageHue.Text = this.trackBarImageHue.Value.ToString();
            if (loading == false)
            {
                VideoCapture_Program.Device.Video_SetHue(this.SliderValueToValue(this.trackBarImageHue));
            }
            this.OnChangedCapture();
        }

        /// <summary>
        /// Moves each slider to the middle of its range using integer division: brightness -100 +
        /// 200/2 = 0, which becomes device value 5000. Each move raises its ValueChanged handler,
        /// so the device previews the reset and OK is recomputed, but nothing is stored until OK.
        /// </summary>
        private void buttonImageReset_Click(object sender, EventArgs e)
        {
            this.trackBarImageBrightness.Value = this.trackBarImageBrightness.Minimum + (this.trackBarImageBrightness.Maximum - this.trackBarImageBrightness.Minimum) / 2;
            this.trackBarImageContrast.Value = this.trackBarImageContrast.Minimum + (this.trackBarImageContrast.Maximum - this.trackBarImageContrast.Minimum) / 2;
            this.trackBarImageSaturation.Value = this.trackBarImageSaturation.Minimum + (this.trackBarImageSaturation.Maximum - this.trackBarImageSaturation.Minimum) / 2;
            this.trackBarImageHue.Value = this.trackBarImageHue.Minimum + (this.trackBarImageHue.Maximum - this.trackBarImageHue.Minimum) / 2;
        }

        #endregion

        #region Audio

        /// <summary>
        /// Audio gain uses slider units directly with no scaling. The designer range is -12..12,
        /// which the label shows as dB.
        /// </summary>
        private void OnUpdateAudio_Controls()
        {
            if (VideoCapture_Program.Settings == null) return;

            this.trackBarAudioGain.Value = (Int32)VideoCapture_Program.Settings.Audio_Gain;
        }

        private void OnESCSaveAudioSettings()
        {
            if (VideoCapture_Program.Settings == null) return;

            // Stored as the raw slider value, the same units Audio_SetAnalogGain receives during
            // preview.
            VideoCapture_Program.Settings.Audio_Gain = this.trackBarAudioGain.Value;
        }

        /// <summary>
        /// Restores the stored analog gain on the device when the dialog closes without OK.
        /// </summary>
        private void OnESCApplyAudioSettings()
        {
            if (VideoCapture_Program.Settings == null) return;

            VideoCapture_Program.Device.Audio_SetAnalogGain(VideoCapture_Program.Settings.Audio_Gain);
        }

        /// <summary>
        /// The label updates even while loading. The device is only called for user moves, and it
        /// receives the slider value unchanged.
        /// </summary>
        private void trackBarAudioGain_BasicValueChanged(object sender, EventArgs e)
        {
            this.labelAudioGainValue.Text = this.trackBarAudioGain.Value.ToString() + "dB";

            if (loading == false)
            {
                VideoCapture_Program.Device.Audio_SetAnalogGain(this.trackBarAudioGain.Value);
            }

            this.OnChangedCapture();
        }

        #endregion

        #region Advanced

        /// <summary>
        /// The checkbox is filled even when the Advanced tab was removed in the constructor.
        /// </summary>
        private void OnUpdateAdvanced_UI()
        {
            if (VideoCapture_Program.Settings == null) return;

            this.checkBoxForceYUY2.Checked = VideoCapture_Program.Settings.Preview_ForceYUY2;
        }

        private void OnESCSaveAdvancedSettings()
        {
            if (VideoCapture_Program.Settings == null) return;

            VideoCapture_Program.Settings.Preview_ForceYUY2 = this.checkBoxForceYUY2.Checked;
        }

        /// <summary>
        /// Sends the stored YUY2 flag back to the device on the non-OK close path, undoing any
        /// preview from OnChangedForceYUY2.
        /// </summary>
        private void OnESCApplyAdvancedSettings()
        {
            VideoCapture_Program.Device.SetForceYUY2(VideoCapture_Program.Settings.Preview_ForceYUY2);
        }

        /// <summary>
        /// Unlike the General checkboxes, this one previews at once by switching the device's YUY2
        /// setting before OK is recomputed.
        /// </summary>
        private void OnChangedForceYUY2(object sender, EventArgs e)
        {
            if (this.loading == true) return;

            VideoCapture_Program.Device.SetForceYUY2(this.checkBoxForceYUY2.Checked);

            this.OnChangedCapture();
        }
        #endregion

        /// <summary>
        /// toolTips is created in the constructor rather than added to components, so it is
        /// disposed separately here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                toolTips.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires every change handler used above. CancelButton and
        /// buttonCancel.DialogResult give Esc and Cancel the Cancel result, and AcceptButton maps
        /// Enter to buttonOK, which OnChangedCapture may disable.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelMain = new Obvoto.BaseClasses.UI.AdvancedTableLayoutPanel();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.tableLayoutPanelGeneral = new Obvoto.BaseClasses.UI.AdvancedTableLayoutPanel();
            this.labelSaveCapture = new System.Windows.Forms.Label();
            this.comboBoxSave = new Obvoto.BaseClasses.UI.AdvancedComboBox();
            this.advancedPathControlSaveCapture = new Obvoto.BaseClasses.UI.PathBreadCrumbControl();
            this.checkBoxCheckforUpdatesonstart = new System.Windows.Forms.CheckBox();
            this.cbSaveCaptureHighRes = new System.Windows.Forms.CheckBox();
            this.checkBoxMaximumCaptureQuality = new System.Windows.Forms.CheckBox();
            this.tabPageImage = new System.Windows.Forms.TabPage();
            this.tableLayoutPanelImage = new Obvoto.BaseClasses.UI.AdvancedTableLayoutPanel();
            this.ImageHue = new System.Windows.Forms.Label();
            this.ImageSaturation = new System.Windows.Forms.Label();
            this.ImageContrast = new System.Windows.Forms.Label();
            this.ImageBrightness = new System.Windows.Forms.Label();
            this.labelImageHue = new System.Windows.Forms.Label();
            this.labelImageSaturation = new System.Windows.Forms.Label();
            this.labelImageContrast = new System.Windows.Forms.Label();
            this.trackBarImageBrightness = new Obvoto.BaseClasses.UI.AdvancedTrackBar();
            this.trackBarImageContrast = new Obvoto.BaseClasses.UI.AdvancedTrackBar();
            this.trackBarImageSaturation = new Obvoto.BaseClasses.UI.AdvancedTrackBar();
            this.trackBarImageHue = new Obvoto.BaseClasses.UI.AdvancedTrackBar();
            this.labelImageBrightness = new System.Windows.Forms.Label();
            this.buttonImageReset = new System.Windows.Forms.Button();
            this.tabPageAudio = new System.Windows.Forms.TabPage();
            this.tableLayoutPanelAudio = new Obvoto.BaseClasses.UI.AdvancedTableLayoutPanel();
            this.trackBarAudioGain = new Obvoto.BaseClasses.UI.AdvancedTrackBar();
            this.labelAudioGain = new System.Windows.Forms.Label();
            this.labelAudioGainValue = new System.Windows.Forms.Label();
            this.tabPageAdvanced = new System.Windows.Forms.TabPage();
            this.tableLayoutPanelAdvanced = new Obvoto.BaseClasses.UI.AdvancedTableLayoutPanel();
            this.checkBoxForceYUY2 = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.tableLayoutPanelMain.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.tableLayoutPanelGeneral.SuspendLayout();
            this.tabPageImage.SuspendLayout();
            this.tableLayoutPanelImage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarImageBrightness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarImageContrast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarImageSaturation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarImageHue)).BeginInit();
            this.tabPageAudio.SuspendLayout();
            this.tableLayoutPanelAudio.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarAudioGain)).BeginInit();
            this.tabPageAdvanced.SuspendLayout();
            this.tableLayoutPanelAdvanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tableLayoutPanelMain.ColumnCount = 6;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 6F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 354F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 6F));
            this.tableLayoutPanelMain.Controls.Add(this.tabControl, 1, 1);
            this.tableLayoutPanelMain.Controls.Add(this.buttonCancel, 4, 3);
            this.tableLayoutPanelMain.Controls.Add(this.buttonOK, 2, 3);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.ImageLeftOrTop = null;
            this.tableLayoutPanelMain.ImageMiddle = null;
            this.tableLayoutPanelMain.ImageRightOrBottom = null;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.tableLayoutPanelMain.RowCount = 5;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 6F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 228F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 6F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 6F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(581, 269);
            this.tableLayoutPanelMain.TabIndex = 0;
            // 
            // tabControl
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.tabControl, 4);
            this.tabControl.Controls.Add(this.tabPageGeneral);
            this.tabControl.Controls.Add(this.tabPageImage);
            this.tabControl.Controls.Add(this.tabPageAudio);
            this.tabControl.Controls.Add(this.tabPageAdvanced);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Font = new System.Drawing.Font("", 9F);
            this.tabControl.Location = new System.Drawing.Point(6, 6);
            this.tabControl.Margin = new System.Windows.Forms.Padding(0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(569, 228);
            this.tabControl.TabIndex = 0;
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.Controls.Add(this.tableLayoutPanelGeneral);
            this.tabPageGeneral.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabPageGeneral.Location = new System.Drawing.Point(4, 24);
            this.tabPageGeneral.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.Size = new System.Drawing.Size(561, 200);
            this.tabPageGeneral.TabIndex = 0;
            this.tabPageGeneral.Text = "VideoCaptureSettingsDialog_TabGeneral";
            this.tabPageGeneral.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanelGeneral
            // 
            this.tableLayoutPanelGeneral.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tableLayoutPanelGeneral.ColumnCount = 5;
            this.tableLayoutPanelGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 194F));
            this.tableLayoutPanelGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 6F));
            this.tableLayoutPanelGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 201F));
            this.tableLayoutPanelGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140F));
            this.tableLayoutPanelGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelGeneral.Controls.Add(this.labelSaveCapture, 0, 1);
            this.tableLayoutPanelGeneral.Controls.Add(this.comboBoxSave, 2, 1);
            this.tableLayoutPanelGeneral.Controls.Add(this.advancedPathControlSaveCapture, 2, 3);
            this.tableLayoutPanelGeneral.Controls.Add(this.checkBoxCheckforUpdatesonstart, 2, 9);
            this.tableLayoutPanelGeneral.Controls.Add(this.cbSaveCaptureHighRes, 2, 5);
            this.tableLayoutPanelGeneral.Controls.Add(this.checkBoxMaximumCaptureQuality, 2, 7);
            this.tableLayoutPanelGeneral.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelGeneral.ImageLeftOrTop = null;
            this.tableLayoutPanelGeneral.ImageMiddle = null;
            this.tableLayoutPanelGeneral.ImageRightOrBottom = null;
            this.tableLayoutPanelGeneral.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelGeneral.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelGeneral.Name = "tableLayoutPanelGeneral";
            this.tableLayoutPanelGeneral.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.tableLayoutPanelGeneral.RowCount = 11;
            this.tableLayoutPanelGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanelGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanelGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanelGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanelGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 13F));
            this.tableLayoutPanelGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 19F));
            this.tableLayoutPanelGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanelGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 19F));
            this.tableLayoutPanelGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 13F));
            this.tableLayoutPanelGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 19F));
            this.tableLayoutPanelGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 54F));
            this.tableLayoutPanelGeneral.Size = new System.Drawing.Size(561, 200);
            this.tableLayoutPanelGeneral.TabIndex = 0;
            // 
            // labelSaveCapture
            // 
            this.labelSaveCapture.AutoSize = true;
            this.labelSaveCapture.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelSaveCapture.Location = new System.Drawing.Point(0, 22);
            this.labelSaveCapture.Margin = new System.Windows.Forms.Padding(0);
            this.labelSaveCapture.Name = "labelSaveCapture";
            this.labelSaveCapture.Size = new System.Drawing.Size(194, 24);
            this.labelSaveCapture.TabIndex = 0;
            this.labelSaveCapture.Text = "VideoCaptureSettingsDialog_SaveCapture";
            this.labelSaveCapture.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comboBoxSave
            // 
            this.comboBoxSave.BackColor = System.Drawing.SystemColors.Window;
            this.comboBoxSave.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBoxSave.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxSave.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.comboBoxSave.FormattingEnabled = true;
            this.comboBoxSave.Location = new System.Drawing.Point(200, 22);
            this.comboBoxSave.Margin = new System.Windows.Forms.Padding(0);
            this.comboBoxSave.Name = "comboBoxSave";
            this.comboBoxSave.Size = new System.Drawing.Size(201, 24);
            this.comboBoxSave.TabIndex = 1;
            this.comboBoxSave.SelectedIndexChanged += new System.EventHandler(this.OnLocationSelect);
            // 
            // advancedPathControlSaveCapture
            // 
            this.advancedPathControlSaveCapture.ArrowColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.tableLayoutPanelGeneral.SetColumnSpan(this.advancedPathControlSaveCapture, 2);
            this.advancedPathControlSaveCapture.Dock = System.Windows.Forms.DockStyle.Fill;
            this.advancedPathControlSaveCapture.Location = new System.Drawing.Point(200, 56);
            this.advancedPathControlSaveCapture.Margin = new System.Windows.Forms.Padding(0);
            this.advancedPathControlSaveCapture.Name = "advancedPathControlSaveCapture";
            this.advancedPathControlSaveCapture.Path = "";
            this.advancedPathControlSaveCapture.Size = new System.Drawing.Size(341, 23);
            this.advancedPathControlSaveCapture.TabIndex = 2;
            // 
            // checkBoxCheckforUpdatesonstart
            // 
            this.checkBoxCheckforUpdatesonstart.AutoSize = true;
            this.tableLayoutPanelGeneral.SetColumnSpan(this.checkBoxCheckforUpdatesonstart, 2);
            this.checkBoxCheckforUpdatesonstart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBoxCheckforUpdatesonstart.Location = new System.Drawing.Point(200, 148);
            this.checkBoxCheckforUpdatesonstart.Margin = new System.Windows.Forms.Padding(0);
            this.checkBoxCheckforUpdatesonstart.Name = "checkBoxCheckforUpdatesonstart";
            this.checkBoxCheckforUpdatesonstart.Size = new System.Drawing.Size(341, 19);
            this.checkBoxCheckforUpdatesonstart.TabIndex = 5;
            this.checkBoxCheckforUpdatesonstart.Text = "VideoCaptureSettingsDialog_CheckForUpdates";
            this.checkBoxCheckforUpdatesonstart.UseVisualStyleBackColor = true;
            this.checkBoxCheckforUpdatesonstart.CheckedChanged += new System.EventHandler(this.checkBoxCheckforUpdatesonstart_CheckedChanged);
            // 
            // cbSaveCaptureHighRes
            // 
            this.cbSaveCaptureHighRes.AutoSize = true;
            this.tableLayoutPanelGeneral.SetColumnSpan(this.cbSaveCaptureHighRes, 2);
            this.cbSaveCaptureHighRes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbSaveCaptureHighRes.Location = new System.Drawing.Point(200, 92);
            this.cbSaveCaptureHighRes.Margin = new System.Windows.Forms.Padding(0);
            this.cbSaveCaptureHighRes.Name = "cbSaveCaptureHighRes";
            this.cbSaveCaptureHighRes.Size = new System.Drawing.Size(341, 19);
            this.cbSaveCaptureHighRes.TabIndex = 3;
            this.cbSaveCaptureHighRes.Text = "VideoCaptureSettingsDialog_HighResolution";
            this.cbSaveCaptureHighRes.UseVisualStyleBackColor = true;
            this.cbSaveCaptureHighRes.CheckedChanged += new System.EventHandler(this.cbSaveCaptureHighRes_CheckedChanged);
            // 
            // checkBoxMaximumCaptureQuality
            // 
            this.checkBoxMaximumCaptureQuality.AutoSize = true;
            this.tableLayoutPanelGeneral.SetColumnSpan(this.checkBoxMaximumCaptureQuality, 2);
            this.checkBoxMaximumCaptureQuality.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBoxMaximumCaptureQuality.Location = new System.Drawing.Point(200, 116);
            this.checkBoxMaximumCaptureQuality.Margin = new System.Windows.Forms.Padding(0);
            this.checkBoxMaximumCaptureQuality.Name = "checkBoxMaximumCaptureQuality";
            this.checkBoxMaximumCaptureQuality.Size = new System.Drawing.Size(341, 19);
            this.checkBoxMaximumCaptureQuality.TabIndex = 4;
            this.checkBoxMaximumCaptureQuality.Text = "VideoCaptureSettingsDialog_PreserveSourceFormat";
            this.checkBoxMaximumCaptureQuality.UseVisualStyleBackColor = true;
            this.checkBoxMaximumCaptureQuality.CheckedChanged += new System.EventHandler(this.CommonCheckedChanged);
            // 
            // tabPageImage
            // 
            this.tabPageImage.Controls.Add(this.tableLayoutPanelImage);
            this.tabPageImage.Font = new System.Drawing.Font("", 9F);
            this.tabPageImage.Location = new System.Drawing.Point(4, 24);
            this.tabPageImage.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageImage.Name = "tabPageImage";
            this.tabPageImage.Size = new System.Drawing.Size(561, 200);
            this.tabPageImage.TabIndex = 1;
            this.tabPageImage.Text = "VideoCaptureSettingsDialog_TabImage";
            this.tabPageImage.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanelImage
            // 
            this.tableLayoutPanelImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tableLayoutPanelImage.ColumnCount = 8;
            this.tableLayoutPanelImage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 154F));
            this.tableLayoutPanelImage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 6F));
            this.tableLayoutPanelImage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanelImage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanelImage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLayoutPanelImage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 6F));
            this.tableLayoutPanelImage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanelImage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanelImage.Controls.Add(this.ImageHue, 6, 7);
            this.tableLayoutPanelImage.Controls.Add(this.ImageSaturation, 6, 5);
            this.tableLayoutPanelImage.Controls.Add(this.ImageContrast, 6, 3);
            this.tableLayoutPanelImage.Controls.Add(this.ImageBrightness, 6, 1);
            this.tableLayoutPanelImage.Controls.Add(this.labelImageHue, 0, 7);
            this.tableLayoutPanelImage.Controls.Add(this.labelImageSaturation, 0, 5);
            this.tableLayoutPanelImage.Controls.Add(this.labelImageContrast, 0, 3);
            this.tableLayoutPanelImage.Controls.Add(this.trackBarImageBrightness, 2, 1);
            this.tableLayoutPanelImage.Controls.Add(this.trackBarImageContrast, 2, 3);
            this.tableLayoutPanelImage.Controls.Add(this.trackBarImageSaturation, 2, 5);
            this.tableLayoutPanelImage.Controls.Add(this.trackBarImageHue, 2, 7);
            this.tableLayoutPanelImage.Controls.Add(this.labelImageBrightness, 0, 1);
            this.tableLayoutPanelImage.Controls.Add(this.buttonImageReset, 3, 9);
            this.tableLayoutPanelImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelImage.ImageLeftOrTop = null;
            this.tableLayoutPanelImage.ImageMiddle = null;
            this.tableLayoutPanelImage.ImageRightOrBottom = null;
            this.tableLayoutPanelImage.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelImage.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelImage.Name = "tableLayoutPanelImage";
            this.tableLayoutPanelImage.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.tableLayoutPanelImage.RowCount = 11;
            this.tableLayoutPanelImage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanelImage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanelImage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 7F));
            this.tableLayoutPanelImage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanelImage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 7F));
            this.tableLayoutPanelImage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanelImage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 7F));
            this.tableLayoutPanelImage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanelImage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanelImage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanelImage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanelImage.Size = new System.Drawing.Size(561, 200);
            this.tableLayoutPanelImage.TabIndex = 0;
            // 
            // ImageHue
            // 
            this.ImageHue.AutoSize = true;
            this.ImageHue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ImageHue.Location = new System.Drawing.Point(406, 112);
            this.ImageHue.Margin = new System.Windows.Forms.Padding(0);
            this.ImageHue.Name = "ImageHue";
            this.ImageHue.Size = new System.Drawing.Size(35, 23);
            this.ImageHue.TabIndex = 11;
            this.ImageHue.Text = "0";
            this.ImageHue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ImageSaturation
            // 
            this.ImageSaturation.AutoSize = true;
            this.ImageSaturation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ImageSaturation.Location = new System.Drawing.Point(406, 82);
            this.ImageSaturation.Margin = new System.Windows.Forms.Padding(0);
            this.ImageSaturation.Name = "ImageSaturation";
            this.ImageSaturation.Size = new System.Drawing.Size(35, 23);
            this.ImageSaturation.TabIndex = 8;
            this.ImageSaturation.Text = "0";
            this.ImageSaturation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ImageContrast
            // 
            this.ImageContrast.AutoSize = true;
            this.ImageContrast.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ImageContrast.Location = new System.Drawing.Point(406, 52);
            this.ImageContrast.Margin = new System.Windows.Forms.Padding(0);
            this.ImageContrast.Name = "ImageContrast";
            this.ImageContrast.Size = new System.Drawing.Size(35, 23);
            this.ImageContrast.TabIndex = 5;
            this.ImageContrast.Text = "0";
            this.ImageContrast.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ImageBrightness
            // 
            this.ImageBrightness.AutoSize = true;
            this.ImageBrightness.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ImageBrightness.Location = new System.Drawing.Point(406, 22);
            this.ImageBrightness.Margin = new System.Windows.Forms.Padding(0);
            this.ImageBrightness.Name = "ImageBrightness";
            this.ImageBrightness.Size = new System.Drawing.Size(35, 23);
            this.ImageBrightness.TabIndex = 2;
            this.ImageBrightness.Text = "0";
            this.ImageBrightness.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelImageHue
            // 
            this.labelImageHue.AutoSize = true;
            this.labelImageHue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelImageHue.Location = new System.Drawing.Point(0, 112);
            this.labelImageHue.Margin = new System.Windows.Forms.Padding(0);
            this.labelImageHue.Name = "labelImageHue";
            this.labelImageHue.Size = new System.Drawing.Size(154, 23);
            this.labelImageHue.TabIndex = 9;
            this.labelImageHue.Text = "";
            this.labelImageHue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelImageSaturation
            // 
            this.labelImageSaturation.AutoSize = true;
            this.labelImageSaturation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelImageSaturation.Location = new System.Drawing.Point(0, 82);
            this.labelImageSaturation.Margin = new System.Windows.Forms.Padding(0);
            this.labelImageSaturation.Name = "labelImageSaturation";
            this.labelImageSaturation.Size = new System.Drawing.Size(154, 23);
            this.labelImageSaturation.TabIndex = 6;
            this.labelImageSaturation.Text = "";
            this.labelImageSaturation.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelImageContrast
            // 
            this.labelImageContrast.AutoSize = true;
            this.labelImageContrast.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelImageContrast.Location = new System.Drawing.Point(0, 52);
            this.labelImageContrast.Margin = new System.Windows.Forms.Padding(0);
            this.labelImageContrast.Name = "labelImageContrast";
            this.labelImageContrast.Size = new System.Drawing.Size(154, 23);
            this.labelImageContrast.TabIndex = 3;
            this.labelImageContrast.Text = "";
            this.labelImageContrast.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // trackBarImageBrightness
            // 
            this.trackBarImageBrightness.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelImage.SetColumnSpan(this.trackBarImageBrightness, 3);
            this.trackBarImageBrightness.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBarImageBrightness.Location = new System.Drawing.Point(160, 22);
            this.trackBarImageBrightness.Margin = new System.Windows.Forms.Padding(0);
            this.trackBarImageBrightness.Maximum = 100;
            this.trackBarImageBrightness.Minimum = -100;
            this.trackBarImageBrightness.Name = "trackBarImageBrightness";
            this.trackBarImageBrightness.Size = new System.Drawing.Size(240, 23);
            this.trackBarImageBrightness.TabIndex = 1;
            this.trackBarImageBrightness.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarImageBrightness.ValueChanged += new System.EventHandler(this.BrightnessSliderValueChanged);
            // 
            // trackBarImageContrast
            // 
            this.trackBarImageContrast.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelImage.SetColumnSpan(this.trackBarImageContrast, 3);
            this.trackBarImageContrast.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBarImageContrast.Location = new System.Drawing.Point(160, 52);
            this.trackBarImageContrast.Margin = new System.Windows.Forms.Padding(0);
            this.trackBarImageContrast.Maximum = 100;
            this.trackBarImageContrast.Minimum = -100;
            this.trackBarImageContrast.Name = "trackBarImageContrast";
            this.trackBarImageContrast.Size = new System.Drawing.Size(240, 23);
            this.trackBarImageContrast.TabIndex = 4;
            this.trackBarImageContrast.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarImageContrast.ValueChanged += new System.EventHandler(this.ContrastSliderValueChanged);
            // 
            // trackBarImageSaturation
            // 
            this.trackBarImageSaturation.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelImage.SetColumnSpan(this.trackBarImageSaturation, 3);
            this.trackBarImageSaturation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBarImageSaturation.Location = new System.Drawing.Point(160, 82);
            this.trackBarImageSaturation.Margin = new System.Windows.Forms.Padding(0);
            this.trackBarImageSaturation.Maximum = 100;
            this.trackBarImageSaturation.Minimum = -100;
            this.trackBarImageSaturation.Name = "trackBarImageSaturation";
            this.trackBarImageSaturation.Size = new System.Drawing.Size(240, 23);
            this.trackBarImageSaturation.TabIndex = 7;
            this.trackBarImageSaturation.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarImageSaturation.ValueChanged += new System.EventHandler(this.SaturationSliderValueChanged);
            // 
            // trackBarImageHue
            // 
            this.trackBarImageHue.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelImage.SetColumnSpan(this.trackBarImageHue, 3);
            this.trackBarImageHue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBarImageHue.Location = new System.Drawing.Point(160, 112);
            this.trackBarImageHue.Margin = new System.Windows.Forms.Padding(0);
            this.trackBarImageHue.Maximum = 180;
            this.trackBarImageHue.Minimum = -180;
            this.trackBarImageHue.Name = "trackBarImageHue";
            this.trackBarImageHue.Size = new System.Drawing.Size(240, 23);
            this.trackBarImageHue.TabIndex = 10;
            this.trackBarImageHue.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarImageHue.ValueChanged += new System.EventHandler(this.HueSliderValueChanged);
            // 
            // labelImageBrightness
            // 
            this.labelImageBrightness.AutoSize = true;
            this.labelImageBrightness.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelImageBrightness.Location = new System.Drawing.Point(0, 22);
            this.labelImageBrightness.Margin = new System.Windows.Forms.Padding(0);
            this.labelImageBrightness.Name = "labelImageBrightness";
            this.labelImageBrightness.Size = new System.Drawing.Size(154, 23);
            this.labelImageBrightness.TabIndex = 0;
            this.labelImageBrightness.Text = "";
            this.labelImageBrightness.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // buttonImageReset
            // 
            this.buttonImageReset.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonImageReset.Location = new System.Drawing.Point(220, 157);
            this.buttonImageReset.Margin = new System.Windows.Forms.Padding(0);
            this.buttonImageReset.Name = "buttonImageReset";
            this.buttonImageReset.Size = new System.Drawing.Size(120, 23);
            this.buttonImageReset.TabIndex = 12;
            this.buttonImageReset.Text = "VideoCaptureSettingsDialog_Reset";
            this.buttonImageReset.UseVisualStyleBackColor = true;
            this.buttonImageReset.Click += new System.EventHandler(this.buttonImageReset_Click);
            // 
            // tabPageAudio
            // 
            this.tabPageAudio.Controls.Add(this.tableLayoutPanelAudio);
            this.tabPageAudio.Font = new System.Drawing.Font("", 9F);
            this.tabPageAudio.Location = new System.Drawing.Point(4, 24);
            this.tabPageAudio.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageAudio.Name = "tabPageAudio";
            this.tabPageAudio.Size = new System.Drawing.Size(561, 200);
            this.tabPageAudio.TabIndex = 2;
            this.tabPageAudio.Text = "VideoCaptureSettingsDialog_TabAudio";
            this.tabPageAudio.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanelAudio
            // 
            this.tableLayoutPanelAudio.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tableLayoutPanelAudio.ColumnCount = 5;
            this.tableLayoutPanelAudio.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 154F));
            this.tableLayoutPanelAudio.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 6F));
            this.tableLayoutPanelAudio.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 240F));
            this.tableLayoutPanelAudio.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 6F));
            this.tableLayoutPanelAudio.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 155F));
            this.tableLayoutPanelAudio.Controls.Add(this.trackBarAudioGain, 2, 1);
            this.tableLayoutPanelAudio.Controls.Add(this.labelAudioGain, 0, 1);
            this.tableLayoutPanelAudio.Controls.Add(this.labelAudioGainValue, 4, 1);
            this.tableLayoutPanelAudio.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelAudio.ImageLeftOrTop = null;
            this.tableLayoutPanelAudio.ImageMiddle = null;
            this.tableLayoutPanelAudio.ImageRightOrBottom = null;
            this.tableLayoutPanelAudio.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelAudio.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelAudio.Name = "tableLayoutPanelAudio";
            this.tableLayoutPanelAudio.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.tableLayoutPanelAudio.RowCount = 4;
            this.tableLayoutPanelAudio.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanelAudio.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanelAudio.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 7F));
            this.tableLayoutPanelAudio.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanelAudio.Size = new System.Drawing.Size(561, 200);
            this.tableLayoutPanelAudio.TabIndex = 0;
            // 
            // trackBarAudioGain
            // 
            this.trackBarAudioGain.BackColor = System.Drawing.Color.Transparent;
            this.trackBarAudioGain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBarAudioGain.Location = new System.Drawing.Point(160, 22);
            this.trackBarAudioGain.Margin = new System.Windows.Forms.Padding(0);
            this.trackBarAudioGain.Maximum = 12;
            this.trackBarAudioGain.Minimum = -12;
            this.trackBarAudioGain.Name = "trackBarAudioGain";
            this.tableLayoutPanelAudio.SetRowSpan(this.trackBarAudioGain, 2);
            this.trackBarAudioGain.Size = new System.Drawing.Size(240, 30);
            this.trackBarAudioGain.TabIndex = 0;
            this.trackBarAudioGain.TickFrequency = 2;
            this.trackBarAudioGain.ValueChanged += new System.EventHandler(this.trackBarAudioGain_BasicValueChanged);
            // 
            // labelAudioGain
            // 
            this.labelAudioGain.AutoSize = true;
            this.labelAudioGain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelAudioGain.Location = new System.Drawing.Point(0, 22);
            this.labelAudioGain.Margin = new System.Windows.Forms.Padding(0);
            this.labelAudioGain.Name = "labelAudioGain";
            this.labelAudioGain.Size = new System.Drawing.Size(154, 23);
            this.labelAudioGain.TabIndex = 1;
            this.labelAudioGain.Text = "";
            this.labelAudioGain.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelAudioGainValue
            // 
            this.labelAudioGainValue.AutoSize = true;
            this.labelAudioGainValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelAudioGainValue.Location = new System.Drawing.Point(406, 22);
            this.labelAudioGainValue.Margin = new System.Windows.Forms.Padding(0);
            this.labelAudioGainValue.Name = "labelAudioGainValue";
            this.labelAudioGainValue.Size = new System.Drawing.Size(155, 23);
            this.labelAudioGainValue.TabIndex = 2;
            this.labelAudioGainValue.Text = "0dB";
            this.labelAudioGainValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabPageAdvanced
            // 
            this.tabPageAdvanced.Controls.Add(this.tableLayoutPanelAdvanced);
            this.tabPageAdvanced.Location = new System.Drawing.Point(4, 24);
            this.tabPageAdvanced.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageAdvanced.Name = "tabPageAdvanced";
            this.tabPageAdvanced.Size = new System.Drawing.Size(561, 200);
            this.tabPageAdvanced.TabIndex = 3;
            this.tabPageAdvanced.Text = "VideoCaptureSettingsDialog_TabAdvanced";
            this.tabPageAdvanced.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanelAdvanced
            // 
            this.tableLayoutPanelAdvanced.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tableLayoutPanelAdvanced.ColumnCount = 5;
            this.tableLayoutPanelAdvanced.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 154F));
            this.tableLayoutPanelAdvanced.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 6F));
            this.tableLayoutPanelAdvanced.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 251F));
            this.tableLayoutPanelAdvanced.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140F));
            this.tableLayoutPanelAdvanced.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelAdvanced.Controls.Add(this.checkBoxForceYUY2, 2, 1);
            this.tableLayoutPanelAdvanced.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelAdvanced.ImageLeftOrTop = null;
            this.tableLayoutPanelAdvanced.ImageMiddle = null;
            this.tableLayoutPanelAdvanced.ImageRightOrBottom = null;
            this.tableLayoutPanelAdvanced.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelAdvanced.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelAdvanced.Name = "tableLayoutPanelAdvanced";
            this.tableLayoutPanelAdvanced.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.tableLayoutPanelAdvanced.RowCount = 3;
            this.tableLayoutPanelAdvanced.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanelAdvanced.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 19F));
            this.tableLayoutPanelAdvanced.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelAdvanced.Size = new System.Drawing.Size(561, 200);
            this.tableLayoutPanelAdvanced.TabIndex = 1;
            // 
            // checkBoxForceYUY2
            // 
            this.checkBoxForceYUY2.AutoSize = true;
            this.tableLayoutPanelAdvanced.SetColumnSpan(this.checkBoxForceYUY2, 2);
            this.checkBoxForceYUY2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBoxForceYUY2.Location = new System.Drawing.Point(160, 22);
            this.checkBoxForceYUY2.Margin = new System.Windows.Forms.Padding(0);
            this.checkBoxForceYUY2.Name = "checkBoxForceYUY2";
            this.checkBoxForceYUY2.Size = new System.Drawing.Size(391, 19);
            this.checkBoxForceYUY2.TabIndex = 6;
            this.checkBoxForceYUY2.Text = "VideoCaptureSettingsDialog_ForceYUY2";
            this.checkBoxForceYUY2.UseVisualStyleBackColor = true;
            this.checkBoxForceYUY2.CheckedChanged += new System.EventHandler(this.OnChangedForceYUY2);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonCancel.Font = new System.Drawing.Font("", 9F);
            this.buttonCancel.Location = new System.Drawing.Point(475, 240);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(0);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonOK.Font = new System.Drawing.Font("", 9F);
            this.buttonOK.Location = new System.Drawing.Point(360, 240);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(0);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(100, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // VideoCaptureFormSettings
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(581, 269);
            this.Controls.Add(this.tableLayoutPanelMain);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VideoCaptureFormSettings";
            this.Text = "";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.VideoCaptureFormSettings_FormClosing);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.tableLayoutPanelGeneral.ResumeLayout(false);
            this.tableLayoutPanelGeneral.PerformLayout();
            this.tabPageImage.ResumeLayout(false);
            this.tableLayoutPanelImage.ResumeLayout(false);
            this.tableLayoutPanelImage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarImageBrightness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarImageContrast)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarImageSaturation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarImageHue)).EndInit();
            this.tabPageAudio.ResumeLayout(false);
            this.tableLayoutPanelAudio.ResumeLayout(false);
            this.tableLayoutPanelAudio.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarAudioGain)).EndInit();
            this.tabPageAdvanced.ResumeLayout(false);
            this.tableLayoutPanelAdvanced.ResumeLayout(false);
            this.tableLayoutPanelAdvanced.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
