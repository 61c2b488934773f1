/*
 * Stacks action controls in one auto-scrolling column, each placed below the last.
 */
using System.Drawing;
using System.Windows.Forms;

namespace VideoCapture.Controls
{
    internal sealed class ActionControlsPanel : Panel
    {
        private const int baseActionControlHeight = 70;
        private const int emptyBoxHeight = baseActionControlHeight - 25;
        private readonly System.Collections.Generic.Dictionary<Control, ActionControlClickHandler> actions = new System.Collections.Generic.Dictionary<Control, ActionControlClickHandler>();


        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Lets a scrollbar appear once the stack outgrows the panel.
            AutoScroll = true;
        }

        public bool AddAction(Image icon, string title, ActionControlClickHandler callback)
        {
            ActionControl actionControl = new ActionControl(icon, title, callback);
            // With two children already added, the new one starts at twice its own height.
            actionControl.Location = new Point(0, Controls.Count * actionControl.Height);

            // Reserves room so a vertical scrollbar does not cover the control.
            int desiredWidth = Width - SystemInformation.VerticalScrollBarWidth;
            actionControl.Width = desiredWidth;

            Controls.Add(actionControl);

            return true;
        }
    }
}
