/*
 * Owner-draws each entry. The background comes first; then, for AdvancedComboBoxItem entries with
 * an Icon, a square icon with the text moved to its right; then the text and the focus rectangle.
 */
namespace Obvoto.BaseClasses.UI
{
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// A combo box whose owner-drawn entries show an icon before their text
  /// (DrawMode OwnerDrawFixed, entries of type AdvancedComboBoxItem).
  /// </summary>
  public class AdvancedComboBox : ComboBox
  {
    protected override void OnDrawItem(DrawItemEventArgs e)
    {
      e.DrawBackground();
      // An index outside the list, such as -1, gets only the background and the focus rectangle.
      if (e.Index >= 0 && e.Index < Items.Count)
      {
        object entry = Items[e.Index];
        AdvancedComboBoxItem item = entry as AdvancedComboBoxItem;
        Rectangle text = e.Bounds;
        if (item != null && item.Icon != null)
        {
          // The icon sits one pixel inside the row's top and bottom. An 18-pixel row gives a 16x16
          // icon at Left+2, and the text starts at Left+20.
          int size = e.Bounds.Height - 2;
          e.Graphics.DrawIcon(item.Icon, new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 1, size, size));
          text.X += size + 4;
          text.Width -= size + 4;
        }
        // Entries of any other type show their ToString text across the whole row.
        TextRenderer.DrawText(e.Graphics, entry.ToString(), e.Font, text, e.ForeColor,
          TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis);
      }
      e.DrawFocusRectangle();
      base.OnDrawItem(e);
    }
  }
}
