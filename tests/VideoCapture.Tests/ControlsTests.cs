/*
 * Tests the custom controls: the positions, marks and mouse handling of TimelineControl, the
 * images of ImageButton, the stacked actions of ActionControlsPanel and the handle event of
 * VideoPanel. Record turns each timeline event into a short string, so a test can check the exact
 * order and count of events against one list. MouseTimeline reaches the protected mouse handlers,
 * so a test can press, drag and release at chosen pixels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Obvoto.BaseClasses.UI;
using VideoCapture.Controls;
using Xunit;

namespace VideoCapture.Tests
{
	/// <summary>
	/// The controls the forms and pages are built from.
	/// </summary>
	public class ControlsTests
	{
		/// <summary>
		/// Gives the tests the mouse of a timeline.
		/// </summary>
		private sealed class MouseTimeline : TimelineControl
		{
			public void Press(int x, int y) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
			public void MoveTo(int x, int y) { OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x, y, 0)); }
			public void Release(int x, int y) { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
		}

		private static List<string> Record(TimelineControl timeline)
		{
			List<string> events = new List<string>();
			timeline.CurrentPositionChanged += p => events.Add("current " + p);
			// Note the names: changes of TrimBeforeEndPosition are recorded as "start" and changes
			// of TrimAfterBeginPosition as "end".
			timeline.TrimBeforeEndPositionChanged += p => events.Add("start " + p);
			timeline.TrimAfterBeginPositionChanged += p => events.Add("end " + p);
			timeline.TrimBeforeEndSelected += (s, e) => events.Add("start selected");
			timeline.SeekingBegin += (s, e) => events.Add("seeking");
			timeline.SeekingEnd += (s, e) => events.Add("sought");
			return events;
		}

		[Fact]
		public void TimelinePositionsRaiseOneEventEachAndStayInRangeAndOrder()
		{
			using (TimelineControl timeline = new TimelineControl())
			{
				timeline.MaxPosition = 100;
				List<string> events = Record(timeline);

				timeline.TrimAfterBeginPosition = 150;
				timeline.CurrentPosition = 150;
				timeline.TrimBeforeEndPosition = 120;	// not past the end mark
				timeline.TrimAfterBeginPosition = 40;	// not before the start mark: no change
				timeline.TrimBeforeEndPosition = 20;
				timeline.TrimAfterBeginPosition = 40;
				timeline.MaxPosition = 30;				// pulls the end mark and the cursor back
				timeline.CurrentPosition = 30;			// no change

				// Trace: 150 is clamped to the maximum 100 for the end mark and for the cursor,
				// and 120 to the end mark's 100 for the start mark. Then 20 and 40 are taken, and
				// MaxPosition 30 moves the end mark down from 40 and the cursor down from 100.
				Assert.Equal(new[] { "end 100", "current 100", "start 100", "start 20", "end 40", "end 30", "current 30" }, events);
			}
		}

		[Fact]
		public void TimelinePressOnAMarkSelectsItAndDraggingElsewhereSeeks()
		{
			using (MouseTimeline timeline = new MouseTimeline())
			{
				// without images: markers 8 px, so step n sits at x = 4 + n with 407 steps
				timeline.Size = new Size(416, 44);
				timeline.MaxPosition = 407;
				timeline.TrimAfterBeginPosition = 300;
				timeline.TrimBeforeEndPosition = 100;
				List<string> events = Record(timeline);

				// The start mark is at step 100, so x = 4 + 100 = 104; the press selects it and
				// also moves the cursor there.
				timeline.Press(104, 16);		// the start mark's marker, below the slider
				timeline.Release(104, 16);
				Assert.True(timeline.TrimBeforeSelected);
				// A press off the markers at step 200 clears the selection, starts seeking and
				// moves the cursor there; the drag to step 250 moves it again, and the release
				// ends seeking.
				timeline.Press(204, 10);		// the slider
				timeline.MoveTo(254, 10);
				timeline.Release(254, 10);

				Assert.False(timeline.TrimBeforeSelected);
				Assert.Equal(new[] { "start selected", "current 100", "seeking", "current 200", "current 250", "sought" }, events);
			}
		}

		[Fact]
		public void ImageButtonShowsTheDisabledImageWhenDisabled()
		{
			Bitmap regular = new Bitmap(4, 4), disabled = new Bitmap(4, 4);
			using (ImageButton button = new ImageButton { ImageRegular = regular, ImageDisabled = disabled })
			{
				Assert.Same(regular, button.Image);
				button.Enabled = false;
				Assert.Same(disabled, button.Image);
			}
		}

		[Fact]
		public void ActionsStackAndAClickRunsItsCallback()
		{
			using (ActionControlsPanel panel = new ActionControlsPanel { Width = 600 })
			{
				string clicked = null;
				panel.AddAction(new Bitmap(32, 32), "Play", () => clicked = "Play");
				panel.AddAction(null, "Upload", () => clicked = "Upload");

				// Each action is a row placed 70 pixels below the one before, as wide as the panel
				// less a vertical scroll bar.
				Assert.Equal(new[] { 0, 70 }, panel.Controls.Cast<Control>().Select(c => c.Top));
				Assert.All(panel.Controls.Cast<Control>(), c => Assert.Equal(600 - SystemInformation.VerticalScrollBarWidth, c.Width));
				// OnClick is protected on Control, so reflection raises the click on the second
				// row, which the test expects to run the Upload callback.
				typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(panel.Controls[1], new object[] { EventArgs.Empty });
				Assert.Equal("Upload", clicked);
			}
		}

		[Fact]
		public void VideoPanelHandsItsHandleOnWhenResized()
		{
			using (VideoPanel panel = new VideoPanel())
			{
				// Reading Handle creates it before the handler is added, so every handed value can
				// be compared with it; a resize may hand it on more than once.
				IntPtr handle = panel.Handle;
				List<IntPtr> handed = new List<IntPtr>();
				panel.OnUpdateVideoWindow += h => handed.Add(h);

				panel.Size = new Size(320, 240);

				Assert.NotEmpty(handed);
				Assert.All(handed, h => Assert.Equal(handle, h));
			}
		}
	}
}
