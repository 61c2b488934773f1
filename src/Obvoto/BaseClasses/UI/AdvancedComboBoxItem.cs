namespace Obvoto.BaseClasses.UI
{
  using System.Drawing;

  /// <summary>
  /// An entry of an AdvancedComboBox: text, icon and the data it stands for.
  /// </summary>
  public class AdvancedComboBoxItem
  {
    public AdvancedComboBoxItem(string text, object itemData, Icon icon)
    {
      Text = text;
      ItemData = itemData;
      Icon = icon;
    }

    public string Text { get; private set; }

    public object ItemData { get; private set; }

    /// <summary>
    /// May be null: the entry then shows its text alone.
    /// </summary>
    public Icon Icon { get; private set; }

    public override string ToString()
    {
      return Text;
    }
  }
}
