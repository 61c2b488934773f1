namespace Obvoto.BaseClasses.YouTube
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Linq;
  using System.Threading;
  using System.Windows.Forms;
  using Obvoto.BaseClasses.Localization;
  using Obvoto.BaseClasses.Streaming.YouTubeStreaming;

  /// <summary>
  /// Dialog that uploads a video to YouTube. The user checks title, description, tags, category and
  /// privacy, names the account and signs it in (Upload signs in an account that has no token yet) and
  /// uploads with progress; sign-in and upload run off the UI thread through the manager. ShowDialog gives
  /// OK when the upload is done and Cancel when the user cancels; Cancel during an upload stops it first.
  /// </summary>
  public class YouTubeUploadForm : Form
  {
    /// <summary>
    /// Name of the application, sent with the requests.
    /// </summary>
    public static string PRODUCT_NAME_LONG_FOR_V3 = "";

    private const int FieldWidth = 340;

    private readonly YouTubeStreamingManager manager;
    private readonly TextBox accountBox = new TextBox();
    private readonly Button signInButton = new Button();
    private readonly TextBox titleBox = new TextBox();
    private readonly TextBox descriptionBox = new TextBox();
    private readonly TextBox tagsBox = new TextBox();
    private readonly ComboBox categoryBox = new ComboBox();
    private readonly CheckBox privateBox = new CheckBox();
    private readonly ProgressBar progressBar = new ProgressBar();
    private readonly Label statusLabel = new Label();
    private readonly Button uploadButton = new Button();
    private readonly Button cancelButton = new Button();

    /// <summary>Access token of each signed-in account.</summary>
    private Dictionary<string, string> accessTokens = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    private string selectedCategory = "";
    private string productName = "";
    /// <summary>Cancels the sign-in or upload that runs; null when none runs.</summary>
    private CancellationTokenSource work;
    private bool cancelRequested;

    /// <param name="showPrivateOption">Whether the user may change PrivateFlag.</param>
    public YouTubeUploadForm(YouTubeStreamingManager manager, bool showPrivateOption)
    {
      this.manager = manager;
      FallbackSelectedCategory = "";
      Text = Loc.GetString("YouTubeUpload_Title");
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MinimizeBox = false;
      MaximizeBox = false;
      ShowIcon = false;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterScreen;
      AutoSize = true;
      AutoSizeMode = AutoSizeMode.GrowAndShrink;
      Font = SystemFonts.MessageBoxFont;

      TableLayoutPanel layout = new TableLayoutPanel();
      layout.AutoSize = true;
      layout.ColumnCount = 2;
      layout.Padding = new Padding(12);

      accountBox.Width = FieldWidth - 100;
      accountBox.TextChanged += (s, e) => UpdateButtons();
      signInButton.Text = Loc.GetString("YouTubeUpload_SignIn");
      signInButton.AutoSize = true;
      signInButton.Click += (s, e) => Start(false);
      FlowLayoutPanel accountPanel = new FlowLayoutPanel();
      accountPanel.AutoSize = true;
      accountPanel.Margin = Padding.Empty;
      accountPanel.WrapContents = false;
      accountPanel.Controls.Add(accountBox);
      accountPanel.Controls.Add(signInButton);
      AddRow(layout, "YouTubeUpload_Account", accountPanel);

      titleBox.Width = FieldWidth;
      AddRow(layout, "YouTubeUpload_VideoTitle", titleBox);
      descriptionBox.Width = FieldWidth;
      descriptionBox.Height = 80;
      descriptionBox.Multiline = true;
      descriptionBox.AcceptsReturn = true;
      descriptionBox.ScrollBars = ScrollBars.Vertical;
      AddRow(layout, "YouTubeUpload_Description", descriptionBox);
      tagsBox.Width = FieldWidth;
      AddRow(layout, "YouTubeUpload_Tags", tagsBox);
      categoryBox.Width = FieldWidth;
      categoryBox.DropDownStyle = ComboBoxStyle.DropDownList;
      categoryBox.DisplayMember = "Value";
      AddRow(layout, "YouTubeUpload_Category", categoryBox);
      privateBox.Text = Loc.GetString("YouTubeUpload_Private");
      privateBox.AutoSize = true;
      privateBox.Visible = showPrivateOption;
      AddRow(layout, null, privateBox);

      progressBar.Width = FieldWidth;
      progressBar.Maximum = 100;
      progressBar.Dock = DockStyle.Fill;
      progressBar.Margin = new Padding(0, 12, 0, 4);
      AddWide(layout, progressBar);
      statusLabel.AutoSize = true;
      statusLabel.MaximumSize = new Size(FieldWidth + 100, 0);
      AddWide(layout, statusLabel);

      FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
      buttonPanel.FlowDirection = FlowDirection.RightToLeft;
      buttonPanel.AutoSize = true;
      buttonPanel.Dock = DockStyle.Fill;
      buttonPanel.Margin = new Padding(0, 12, 0, 0);
      foreach (Button button in new[] { cancelButton, uploadButton })
      {
        button.AutoSize = true;
        button.MinimumSize = new Size(88, 26);
        buttonPanel.Controls.Add(button);
      }
      cancelButton.Text = Loc.GetString("YouTubeUpload_Cancel");
      cancelButton.Click += (s, e) => CancelOrClose();
      uploadButton.Text = Loc.GetString("YouTubeUpload_Upload");
      uploadButton.Click += (s, e) => Start(true);
      AddWide(layout, buttonPanel);

      Controls.Add(layout);
      AcceptButton = uploadButton;
      CancelButton = cancelButton;
      // Esc clicks it; closing is up to CancelOrClose, which first stops an upload.
      cancelButton.DialogResult = DialogResult.None;
      UpdateButtons();
    }

    #region Properties set and read by the caller

    /// <summary>
    /// Application name for YouTube's older interface; the requests made here send PRODUCT_NAME_LONG_FOR_V3.
    /// </summary>
    public string YouTubeApplicationName { get; set; }

    /// <summary>
    /// The application's key for requests without an account (the category list).
    /// </summary>
    public string DeveloperKey { get; set; }

    /// <summary>
    /// Language of the category names.
    /// </summary>
    public string ApplicationLanguage { get; set; }

    /// <summary>
    /// Product name, shown in the caption.
    /// </summary>
    public string ProductNameString
    {
      get { return productName; }
      set
      {
        productName = value ?? "";
        Text = Loc.GetString("YouTubeUpload_Title") + ((productName.Length > 0) ? " - " + productName : "");
      }
    }

    /// <summary>
    /// The video to upload.
    /// </summary>
    public string OutputFilePath { get; set; }

    public string Title
    {
      get { return titleBox.Text; }
      set { titleBox.Text = value ?? ""; }
    }

    public string Description
    {
      get { return descriptionBox.Text; }
      set { descriptionBox.Text = value ?? ""; }
    }

    /// <summary>
    /// Tags separated by commas; read back in one line, as ", "-separated list.
    /// </summary>
    public string Tags
    {
      get { return string.Join(", ", YouTubeStreamingManager.SplitTags(tagsBox.Text)); }
      set { tagsBox.Text = value ?? ""; }
    }

    public bool PrivateFlag
    {
      get { return privateBox.Checked; }
      set { privateBox.Checked = value; }
    }

    /// <summary>
    /// The account uploaded to.
    /// </summary>
    public string SelectedAccount
    {
      get { return accountBox.Text.Trim(); }
      set { accountBox.Text = value ?? ""; }
    }

    /// <summary>
    /// Id of the video category: the one chosen in the list, else the one set, else the fallback.
    /// </summary>
    public string SelectedCategory
    {
      get
      {
        if (categoryBox.SelectedItem is KeyValuePair<string, string>)
          return ((KeyValuePair<string, string>)categoryBox.SelectedItem).Key;
        return (selectedCategory.Length > 0) ? selectedCategory : FallbackSelectedCategory;
      }
      set { selectedCategory = value ?? ""; }
    }

    /// <summary>
    /// Category chosen when the list does not hold SelectedCategory.
    /// </summary>
    public string FallbackSelectedCategory { get; set; }

    /// <summary>
    /// Access tokens of the signed-in accounts, in one line: "account=token" pairs separated by ';', each
    /// part escaped as in URLs.
    /// </summary>
    public string YouTubeAccessTokens
    {
      get { return string.Join(";", accessTokens.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value))); }
      set
      {
        accessTokens = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (string pair in (value ?? "").Split(';'))
        {
          int equals = pair.IndexOf('=');
          if (equals > 0)
            accessTokens[Uri.UnescapeDataString(pair.Substring(0, equals))] = Uri.UnescapeDataString(pair.Substring(equals + 1));
        }
      }
    }

    #endregion

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      try
      {
        foreach (KeyValuePair<string, string> category in manager.GetCategories(DeveloperKey, ApplicationLanguage))
          categoryBox.Items.Add(category);
      }
      catch (Exception ex)
      {
        statusLabel.Text = string.Format(Loc.GetString("YouTubeUpload_StatusFailed"), ex.Message);
      }
      int index = IndexOfCategory(selectedCategory);
      if (index < 0)
        index = IndexOfCategory(FallbackSelectedCategory);
      if (index < 0 && categoryBox.Items.Count > 0)
        index = 0;
      categoryBox.SelectedIndex = index;
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      // The dialog closes once the sign-in or upload has stopped (Finish).
      if (work != null)
      {
        e.Cancel = true;
        CancelOrClose();
      }
      base.OnFormClosing(e);
    }

    private static void AddRow(TableLayoutPanel layout, string labelKey, Control control)
    {
      Label label = new Label();
      label.Text = (labelKey == null) ? "" : Loc.GetString(labelKey);
      label.AutoSize = true;
      label.Anchor = AnchorStyles.Left;
      layout.Controls.Add(label);
      layout.Controls.Add(control);
    }

    private static void AddWide(TableLayoutPanel layout, Control control)
    {
      layout.Controls.Add(control);
      layout.SetColumnSpan(control, 2);
    }

    private int IndexOfCategory(string id)
    {
      for (int i = 0; i < categoryBox.Items.Count; i++)
        if (((KeyValuePair<string, string>)categoryBox.Items[i]).Key == id)
          return i;
      return -1;
    }

    /// <summary>
    /// Sign the account in (when asked to, or to upload with an account that has no token), then upload
    /// when asked to, on a worker thread.
    /// </summary>
    private void Start(bool upload)
    {
      string account = SelectedAccount;
      if (account.Length == 0 || work != null)
        return;
      string token = null;
      bool signIn = !upload || !accessTokens.TryGetValue(account, out token);
      string file = OutputFilePath;
      string title = Title;
      string description = Description;
      string tags = Tags;
      string category = SelectedCategory;
      bool privateFlag = PrivateFlag;
      string application = PRODUCT_NAME_LONG_FOR_V3;
      CancellationTokenSource cancel = new CancellationTokenSource();

      work = cancel;
      cancelRequested = false;
      EnableInput(false);
      progressBar.Value = 0;
      statusLabel.Text = signIn ? Loc.GetString("YouTubeUpload_StatusSigningIn") : Uploading(0);
      Thread thread = new Thread(() =>
      {
        Exception error = null;
        try
        {
          if (signIn)
          {
            token = manager.SignIn(account);
            string signedIn = token;
            BeginInvoke((MethodInvoker)delegate { accessTokens[account] = signedIn; });
          }
          if (upload)
            manager.Upload(token, application, file, title, description, tags, category, privateFlag,
              percent => BeginInvoke((MethodInvoker)delegate { ShowProgress(percent); }), cancel.Token);
        }
        catch (Exception ex)
        {
          error = ex;
        }
        BeginInvoke((MethodInvoker)delegate { Finish(upload, error); });
      });
      thread.IsBackground = true;
      thread.Start();
    }

    private void Finish(bool upload, Exception error)
    {
      work.Dispose();
      work = null;
      if (upload && error == null)
      {
        progressBar.Value = 100;
        statusLabel.Text = Loc.GetString("YouTubeUpload_StatusDone");
        DialogResult = DialogResult.OK;
      }
      else if (cancelRequested)
      {
        DialogResult = DialogResult.Cancel;
      }
      else
      {
        progressBar.Value = 0;
        statusLabel.Text = (error == null) ? "" : string.Format(Loc.GetString("YouTubeUpload_StatusFailed"), error.Message);
        EnableInput(true);
      }
    }

    private void CancelOrClose()
    {
      if (work == null)
      {
        DialogResult = DialogResult.Cancel;
        return;
      }
      cancelRequested = true;
      cancelButton.Enabled = false;
      work.Cancel();
    }

    private void ShowProgress(int percent)
    {
      percent = Math.Max(0, Math.Min(100, percent));
      progressBar.Value = percent;
      statusLabel.Text = Uploading(percent);
    }

    private static string Uploading(int percent)
    {
      return string.Format(Loc.GetString("YouTubeUpload_StatusUploading"), percent);
    }

    private void EnableInput(bool enabled)
    {
      foreach (Control control in new Control[] { accountBox, titleBox, descriptionBox, tagsBox, categoryBox, privateBox })
        control.Enabled = enabled;
      cancelButton.Enabled = true;
      UpdateButtons();
    }

    private void UpdateButtons()
    {
      bool ready = work == null && SelectedAccount.Length > 0;
      signInButton.Enabled = ready;
      uploadButton.Enabled = ready;
    }
  }
}
