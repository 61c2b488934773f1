using System;
using System.Drawing;
using System.Windows.Forms;

namespace VideoCapture.Controls
{
	/// <summary>
	/// One row of an action list: an icon and a title. A click runs the action's callback on the
	/// UI thread.
	/// </summary>
	public class ActionControl : Control
	{
		private const int RowHeight = 70;
		private const int Gap = 10;
		private const int IconSize = 48;

		private readonly Image icon;
		private readonly ActionControlClickHandler callback;
		private bool hot;

		public ActionControl(Image icon, string title, ActionControlClickHandler callback)
		{
			this.icon = icon;
			this.callback = callback;
			Text = title;
			Height = RowHeight;
			Cursor = Cursors.Hand;
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (null != callback)
				callback();
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			hot = true;
			Invalidate();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			hot = false;
			Invalidate();
		}

		/// <summary>
		/// The icon at most IconSize square on the left, the title beside it; the row is
		/// highlighted under the mouse.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (hot)
				e.Graphics.FillRectangle(SystemBrushes.ControlLight, ClientRectangle);
			int textLeft = Gap;
			if (null != icon)
			{
				float scale = Math.Min(1f, (float)IconSize / Math.Max(icon.Width, icon.Height));
				int width = (int)(icon.Width * scale);
				int height = (int)(icon.Height * scale);
				e.Graphics.DrawImage(icon, Gap + (IconSize - width) / 2, (Height - height) / 2, width, height);
				textLeft += IconSize + Gap;
			}
			Rectangle textArea = new Rectangle(textLeft, 0, Math.Max(0, Width - textLeft - Gap), Height);
			TextRenderer.DrawText(e.Graphics, Text, Font, textArea, ForeColor,
				TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
		}
	}
}
