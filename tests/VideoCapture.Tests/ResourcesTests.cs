/*
 * Checks that every image and icon the code loads by name is actually embedded in the program. The
 * named bitmaps are read from the static Resources properties, and each per-form resource key is
 * read from that form's resource set.
 */
using System.Drawing;
using System.Reflection;
using System.Resources;
using VideoCapture.Properties;
using Xunit;

namespace VideoCapture.Tests
{
	/// <summary>
	/// The images and icons the code names are in the program.
	/// </summary>
	public class ResourcesTests
	{
		[Fact]
		public void EveryResourceTheCodeNamesLoads()
		{
			string[] bitmaps = {
				"AboutBackground", "img_bgTop", "btn_config_normal", "btn_config_pressed", "btn_about_normal", "btn_about_pressed",
				"page_background", "cir_rec", "cir_rec_pressed", "cir_rec_disabled", "cir_startTA", "cir_startTA_pressed",
				"cir_startTA_disabled", "app_progress_pattern", "amm", "amn", "amo", "amp", "amq", "amr", "ams", "amu", "amv",
				"amw", "amx", "amy", "amz", "ana", "anb", "anc", "ane", "anf", "ang", "anh", "ani", "anj", "ank", "anl" };
			foreach (string name in bitmaps)
				Assert.True(typeof(Resources).GetProperty(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null) is Bitmap, name);
			Assert.NotNull(Resources.video_capture);

			// what each form's ComponentResourceManager(typeof(form)) reads
			string[][] formKeys = {
				new[] { "VideoCaptureFormMain", "$this.Icon", "_videoPanelPreviewWaiting.BackgroundImage", "_videoPanelPreviewStopped.BackgroundImage" },
				new[] { "VideoCapturePageTrim", "loopPanel.BackgroundImage" },
				new[] { "VideoCaptureFormAbout", "$this.Icon" },
				new[] { "VideoCaptureFormFullscreen", "videoPanel2.BackgroundImage" },
				new[] { "VideoCaptureFormRemultiplex", "$this.Icon" } };
			foreach (string[] form in formKeys)
			{
				// The base name is the form's full type name, which is the resource set that
				// ComponentResourceManager(typeof(form)) reads.
				ResourceManager resources = new ResourceManager("VideoCapture.VideoCaptureUI." + form[0], typeof(Resources).Assembly);
				for (int i = 1; i < form.Length; ++i)
				{
					object value = resources.GetObject(form[i]);
					// The keys for $this.Icon must hold an Icon and every other key an Image; the
					// message names both the form and the key.
					Assert.True(form[i] == "$this.Icon" ? value is Icon : value is Image, form[0] + " " + form[i]);
				}
			}
		}
	}
}
