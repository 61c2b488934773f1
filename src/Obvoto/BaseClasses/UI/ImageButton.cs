namespace Obvoto.BaseClasses.UI
{
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// A picture that acts as a button: it shows ImageRegular, ImagePushed while the left mouse
  /// button is held on it and ImageDisabled while disabled (ImageRegular where the state's image
  /// is not set), and raises Click. PictureBox gives it ISupportInitialize, which the forms'
  /// designer code calls.
  /// </summary>
  public class ImageButton : PictureBox
  {
    private Image imageRegular;
    private Image imagePushed;
    private Image imageDisabled;
    private bool pushed;

    public ImageButton()
    {
      SizeMode = PictureBoxSizeMode.Zoom;
    }

    public Image ImageRegular
    {
      get { return imageRegular; }
      set { imageRegular = value; ShowState(); }
    }

    public Image ImagePushed
    {
      get { return imagePushed; }
      set { imagePushed = value; ShowState(); }
    }

    public Image ImageDisabled
    {
      get { return imageDisabled; }
      set { imageDisabled = value; ShowState(); }
    }

    private void ShowState()
    {
      Image state = !Enabled ? imageDisabled : (pushed ? imagePushed : null);
      Image = state ?? imageRegular;
    }

    protected override void OnEnabledChanged(System.EventArgs e)
    {
      pushed = false;
      ShowState();
      base.OnEnabledChanged(e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        pushed = true;
        ShowState();
      }
      base.OnMouseDown(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      pushed = false;
      ShowState();
      base.OnMouseUp(e);
    }
  }
}
