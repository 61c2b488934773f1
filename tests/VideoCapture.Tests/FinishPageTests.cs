/*
 * Drives the finish page of a live main window by invoking its private Action methods through
 * reflection. It then checks what the launched programs and services left in the folder named by
 * VIDEOCAPTURE_STANDIN_DIR: players.log with one command line per start, the library lists, and a
 * YouTube folder holding uploaded copies, metadata and tokens. Each test writes a 1000-byte file
 * at the output path the settings give and deletes it afterwards. Uploads go through the page's
 * own upload form, which dialog hooks fill in and confirm.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using Obvoto.BaseClasses.Localization;
using Obvoto.BaseClasses.YouTube;
using VideoCapture.VideoCaptureUI;
using Xunit;
using static VideoCapture.Tests.ProgramHarness;

namespace VideoCapture.Tests
{
	/// <summary>
	/// The finish page's actions, run through the page's own methods on the page the main window made,
	/// with an output file of the test's own and the stand-ins recording into a folder of the test's own.
	/// The players are found through the tests' copy of stubs/registry (MONO_REGISTRY_PATH).
	/// </summary>
	public class FinishPageTests : IDisposable
	{
		private const string MovieMakerKey = @"SOFTWARE\Windows Live";

		private readonly string standIns = Path.Combine(Path.GetTempPath(), "vc-finish-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// This is the program's static settings object, so values the upload test stores stay in
		/// place for later tests in the same process.
		/// </summary>
		private readonly SettingsContainer settings = VideoCapture_Program.Settings;
		private readonly VideoCaptureFormMain form;
		private readonly VideoCapturePageFinishUp page;
		private readonly string video;

		public FinishPageTests()
		{
			// Set before the main window is created and cleared again in Dispose.
			Environment.SetEnvironmentVariable("VIDEOCAPTURE_STANDIN_DIR", standIns);
			form = ProgramHarness.ShowMainForm();
			page = Find<VideoCapturePageFinishUp>(form);
			// The output path comes from the shared settings, the same place the page reads it
			// from, so the assertions can compare paths.
			video = settings.GetOutputFilePath(false);
			Directory.CreateDirectory(Path.GetDirectoryName(video));
			// 1000 bytes of 0 to 255 repeating, so the uploaded copy can be compared byte for
			// byte.
			File.WriteAllBytes(video, Enumerable.Range(0, 1000).Select(i => (byte)i).ToArray());
		}

		public void Dispose()
		{
			ProgramHarness.Close(form);
			File.Delete(video);
			Environment.SetEnvironmentVariable("VIDEOCAPTURE_STANDIN_DIR", null);
			if (Directory.Exists(standIns))
				Directory.Delete(standIns, true);
		}

		private void Run(string action)
		{
			// Looks up a private instance method by name and calls it with no arguments. A name
			// that does not exist gives a null MethodInfo, and the call then throws.
			typeof(VideoCapturePageFinishUp).GetMethod(action, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, null);
		}

		private string[] Lines(string name)
		{
			string path = Path.Combine(standIns, name);
			// A file that was never written reads as no lines, so Assert.Empty also holds when no
			// program was started.
			return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
		}

		private void AssertStarted(string line)
		{
			// Waits for the first line, then requires exactly one line, so a second start fails
			// the equality.
			Assert.True(ProgramHarness.WaitFor(() => Lines("players.log").Length > 0), "No player was started.");
			Assert.Equal(new[] { line }, Lines("players.log"));
		}

		/// <summary>
		/// Run the YouTube action; on its upload form fill in what the user does and press Upload. A form
		/// still open after a failed upload is cancelled.
		/// </summary>
		private void UploadThroughThePage(Action<YouTubeUploadForm> fill)
		{
			bool pressed = false;
			// The second hook's predicate reads pressed, which only the first hook's action sets,
			// so it cannot match the form before Upload has been clicked.
			using (ProgramHarness.OnDialog<YouTubeUploadForm>(f => true, f => { fill(f); f.AcceptButton.PerformClick(); pressed = true; }))
			using (ProgramHarness.OnDialog<YouTubeUploadForm>(f => pressed && ((Button)f.AcceptButton).Enabled, f => f.CancelButton.PerformClick()))
				Run("ActionYoutube");
		}

		[Fact]
		public void WatchStartsThePlayerWithTheFile()
		{
			Run("ActionPlay");
			// The expected line is the program name followed by the file path in double quotes.
			AssertStarted("wmplayer.exe \"" + video + "\"");
		}

		[Fact]
		public void AddToLibraryRecordsTheFileAndStartsThePlayerWithPt()
		{
			Run("ActionOpenInWindowsMediaCenter");
			Assert.Equal(new[] { video }, Lines("wmp-library.txt"));
			// The file goes into wmp-library.txt, and the player starts with the quoted /pt
			// argument instead of the file.
			AssertStarted("wmplayer.exe \"/pt\"");
		}

		[Fact]
		public void ITunesRecordsTheFile()
		{
			Run("ActionOpenIniTunes");
			// Polled rather than read once, and checked with Contains rather than an exact list.
			Assert.True(ProgramHarness.WaitFor(() => Lines("itunes-library.txt").Contains(video)));
		}

		[Fact]
		public void MovieMakerStartsWithTheFile()
		{
			Run("ActionOpenInWindowsLiveMoviewMaker");
			AssertStarted("MovieMk.exe \"" + video + "\"");
		}

		[Fact]
		public void WithoutMovieMakerTheDownloadQuestionIsAskedInstead()
		{
			string movieMaker;
			// The installation directory is saved so the finally block can recreate the key after
			// the whole tree under MovieMakerKey is removed.
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(MovieMakerKey + @"\Lives\MovieMaker"))
				movieMaker = (string)key.GetValue("InstallationDirectory");
			Registry.LocalMachine.DeleteSubKeyTree(MovieMakerKey);
			string question = null;
			try
			{
				// Any form other than the main window counts as the question: its title is kept
				// and it is cancelled.
				using (ProgramHarness.OnDialog<Form>(f => f != form, f => { question = f.Text; f.CancelButton.PerformClick(); }))
					Run("ActionOpenInWindowsLiveMoviewMaker");
			}
			finally
			{
				using (RegistryKey key = Registry.LocalMachine.CreateSubKey(MovieMakerKey + @"\Lives\MovieMaker"))
					key.SetValue("InstallationDirectory", movieMaker);
			}
			// The question must carry the localized not-found title, and no player may have been
			// started.
			Assert.Equal(Loc.GetString("DialogWindowsLiveMovieMakerNotFoundTitle"), question);
			Assert.Empty(Lines("players.log"));
		}

		[Fact]
		public void UploadLeavesTheCopyWithTheServiceAndTheSettingsKeepTheChoices()
		{
			UploadThroughThePage(f =>
			{
				f.SelectedAccount = "me@example.com";
				// The tags include an empty entry between the commas. Both the metadata and the
				// saved setting drop it, leaving home and holiday.
				f.Tags = "home, , holiday";
				f.PrivateFlag = true;
				ComboBox categories = Find<ComboBox>(f);
				// Selects the category whose key is 27 among the combo box's key/value items.
				categories.SelectedItem = categories.Items.Cast<KeyValuePair<string, string>>().First(c => c.Key == "27");
			});

			string service = Path.Combine(standIns, "YouTube");
			// Exactly one metadata file must exist, and its id attribute names the uploaded copy.
			XElement metadata = XElement.Load(Directory.GetFiles(service, "*.xml").Single());
			Assert.Equal(File.ReadAllBytes(video), File.ReadAllBytes(Path.Combine(service, (string)metadata.Attribute("id") + ".mp4")));
			Assert.Equal(settings.MovieName, (string)metadata.Element("title"));
			Assert.Equal(new[] { "home", "holiday" }, metadata.Element("tags").Elements("tag").Select(t => t.Value));
			Assert.Equal("27", (string)metadata.Element("category"));
			Assert.Equal("private", (string)metadata.Element("privacy"));

			Assert.Equal("home, holiday", settings.YouTubeTags);
			Assert.Equal("27", settings.YouTubeSelectedCategory);
			Assert.True(settings.YouTubePrivateFlag);
			Assert.Equal("me@example.com", settings.YouTubeSelectedAccount);
			// The token is the first tab-separated field of the single line in tokens.txt. The
			// settings store it as the percent-encoded account, an equals sign and the token.
			string token = Lines(@"YouTube/tokens.txt").Single().Split('\t')[0];
			Assert.Equal("me%40example.com=" + token, settings.YouTubeAccessTokens);
		}

		[Fact]
		public void WithoutTheOutputFileNoActionStartsAnything()
		{
			// With the output file deleted, every action below runs without a file to hand over.
			File.Delete(video);
			Run("ActionOpenIniTunes");
			Run("ActionPlay");
			Run("ActionOpenInWindowsMediaCenter");
			Run("ActionOpenInWindowsLiveMoviewMaker");
			// The upload form still opens (the account signs in), but has nothing to hand over.
			UploadThroughThePage(f => f.SelectedAccount = "new@example.com");

			// Only tokens.txt may be in the YouTube folder: the sign-in happened, but no copy or
			// metadata was written.
			Assert.Equal(new[] { "tokens.txt" }, Directory.GetFiles(Path.Combine(standIns, "YouTube")).Select(Path.GetFileName));
			Assert.Empty(Lines("players.log"));
			Assert.Empty(Lines("wmp-library.txt"));
			Assert.Empty(Lines("itunes-library.txt"));
		}
	}
}
