namespace Obvoto.BaseClasses.UI
{
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// A message box with a heading, a text and buttons captioned by the caller. It needs no owner form
  /// and works before Application.Run and on any thread: it runs its own modal loop.
  /// </summary>
  public static class AdvancedMessageBox
  {
    private const int TextWidth = 440;

    /// <summary>
    /// Show a box with one button.
    /// </summary>
    /// <param name="caption">Window caption; "" shows the heading there.</param>
    /// <returns>OK for the button or Esc, Cancel when the box is closed with its close box.</returns>
    public static DialogResult Show(string caption, string heading, string text, string button, MessageBoxIcon icon)
    {
      return Ask(caption, heading, text, IconOf(icon), button);
    }

    /// <summary>
    /// Show a box with two buttons.
    /// </summary>
    /// <param name="caption">Window caption; "" shows the heading there.</param>
    /// <returns>OK for the first button, Cancel for the second or when the box is closed otherwise.</returns>
    public static DialogResult Show(string caption, string heading, string text, string button1, string button2, MessageBoxIcon icon)
    {
      return Ask(caption, heading, text, IconOf(icon), button1, button2);
    }

    /// <summary>
    /// Show the box with any number of buttons, the first one the default. The first gives OK, the last
    /// Cancel (as do Esc and closing the box), any between No.
    /// </summary>
    internal static DialogResult Ask(string caption, string heading, string text, Icon icon, params string[] buttons)
    {
      using (Form form = new Form())
      {
        form.Text = (caption.Length > 0) ? caption : heading;
        form.FormBorderStyle = FormBorderStyle.FixedDialog;
        form.MinimizeBox = false;
        form.MaximizeBox = false;
        form.ShowIcon = false;
        form.StartPosition = FormStartPosition.CenterScreen;
        form.AutoSize = true;
        form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        form.Font = SystemFonts.MessageBoxFont;

        TableLayoutPanel layout = new TableLayoutPanel();
        layout.AutoSize = true;
        layout.ColumnCount = 2;
        layout.RowCount = 3;
        layout.Padding = new Padding(12);
        if (icon != null)
        {
          PictureBox picture = new PictureBox();
          picture.Image = icon.ToBitmap();
          picture.SizeMode = PictureBoxSizeMode.AutoSize;
          picture.Margin = new Padding(0, 0, 12, 0);
          layout.Controls.Add(picture, 0, 0);
          layout.SetRowSpan(picture, 2);
        }
        if (heading.Length > 0)
        {
          Label headingLabel = NewLabel(heading);
          headingLabel.Font = new Font(form.Font.FontFamily, form.Font.Size * 1.25f, FontStyle.Bold);
          headingLabel.Margin = new Padding(0, 0, 0, 8);
          layout.Controls.Add(headingLabel, 1, 0);
        }
        layout.Controls.Add(NewLabel(text), 1, 1);

        FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
        buttonPanel.FlowDirection = FlowDirection.RightToLeft;
        buttonPanel.AutoSize = true;
        buttonPanel.Dock = DockStyle.Fill;
        buttonPanel.Margin = new Padding(0, 16, 0, 0);
        // Right to left: the last button is added first, so the first one stands leftmost.
        for (int i = buttons.Length - 1; i >= 0; i--)
        {
          Button button = new Button();
          button.Text = buttons[i];
          button.AutoSize = true;
          button.MinimumSize = new Size(88, 26);
          button.TabIndex = i;
          button.DialogResult = (i == 0) ? DialogResult.OK : (i == buttons.Length - 1) ? DialogResult.Cancel : DialogResult.No;
          buttonPanel.Controls.Add(button);
          if (i == 0)
            form.AcceptButton = button;
          if (i == buttons.Length - 1)
            form.CancelButton = button;
        }
        layout.Controls.Add(buttonPanel, 0, 2);
        layout.SetColumnSpan(buttonPanel, 2);

        form.Controls.Add(layout);
        return form.ShowDialog();
      }
    }

    private static Label NewLabel(string text)
    {
      Label label = new Label();
      label.Text = text;
      label.AutoSize = true;
      label.MaximumSize = new Size(TextWidth, 0);
      return label;
    }

    private static Icon IconOf(MessageBoxIcon icon)
    {
      switch (icon)
      {
        case MessageBoxIcon.Error:
          return SystemIcons.Error;
        case MessageBoxIcon.Warning:
          return SystemIcons.Warning;
        case MessageBoxIcon.Question:
          return SystemIcons.Question;
        case MessageBoxIcon.Information:
          return SystemIcons.Information;
        default:
          return null;
      }
    }
  }
}
