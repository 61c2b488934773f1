/*
 * Tests the helpers the finish page uses to pass a video on, calling them directly rather than
 * through the page. One is a YouTubeStreamingManager that signs in and uploads; the other is an
 * iTunesHelper that checks registration and adds files to a library. Each test writes a 300 KiB
 * file into its own temp folder, which VIDEOCAPTURE_STANDIN_DIR also points to, so whatever the
 * helpers hand over can be read back there. The registry tests first confirm MONO_REGISTRY_PATH
 * names the tests' registry copy, because they delete keys in it and restore them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Win32;
using Obvoto.BaseClasses.iTunes;
using Obvoto.BaseClasses.Streaming.YouTubeStreaming;
using Xunit;

namespace VideoCapture.Tests
{
	/// <summary>
	/// The finish page's helpers that hand a video to other programs, with the stand-ins recording into a
	/// folder of the test's own (VIDEOCAPTURE_STANDIN_DIR). The registry is the tests' copy of
	/// stubs/registry in their output folder, named by MONO_REGISTRY_PATH in the test command.
	/// </summary>
	public class HandOffTests : IDisposable
	{
		private const string ITunesProgId = @"iTunes.Application\CLSID";

		private readonly string folder = Path.Combine(Path.GetTempPath(), "vc-handoff-" + Guid.NewGuid().ToString("N"));
		private readonly string video;

		public HandOffTests()
		{
			Directory.CreateDirectory(folder);
			Environment.SetEnvironmentVariable("VIDEOCAPTURE_STANDIN_DIR", folder);
			video = Path.Combine(folder, "My movie.mp4");
			// 307200 bytes of 0 to 255 repeating.
			File.WriteAllBytes(video, Enumerable.Range(0, 300 * 1024).Select(i => (byte)i).ToArray());
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("VIDEOCAPTURE_STANDIN_DIR", null);
			Directory.Delete(folder, true);
		}

		private static void RequireTestRegistry()
		{
			string testRegistry = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "registry");
			string registry = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") ?? "";
			// Compares the full path, without a trailing slash, to stubs/registry next to the test
			// binaries. An unset variable becomes the empty string and fails with the message.
			Assert.True(registry.Length > 0 && Path.GetFullPath(registry).TrimEnd('/') == testRegistry,
				"The test command must set MONO_REGISTRY_PATH to " + testRegistry);
		}

		private static YouTubeStreamingManager NewManager()
		{
			// The code pattern is taken from a new SettingsContainer's YouTubeAuthCodeRegEx.
			return new YouTubeStreamingManager("client", "secret") { AuthCodeRegEx = new SettingsContainer().YouTubeAuthCodeRegEx };
		}

		[Fact]
		public void SignInAndUploadLeaveTheCopyAndItsMetadataWithTheService()
		{
			YouTubeStreamingManager manager = NewManager();
			string token = manager.SignIn("someone@example.com");
			List<int> progress = new List<int>();

			// The tags "home, ,video," contain an empty entry and a trailing comma, and only home
			// and video reach the metadata. progress.Add collects the progress reports.
			string id = manager.Upload(token, "Capture app", video, "My movie", "Two\nlines", "home, ,video,", "22", true, progress.Add, CancellationToken.None);

			string service = Path.Combine(folder, "YouTube");
			Assert.Equal(File.ReadAllBytes(video), File.ReadAllBytes(Path.Combine(service, id + ".mp4")));
			XElement metadata = XElement.Load(Path.Combine(service, id + ".xml"));
			Assert.Equal("someone@example.com", (string)metadata.Element("account"));
			Assert.Equal("My movie", (string)metadata.Element("title"));
			Assert.Equal("Two\nlines", (string)metadata.Element("description"));
			Assert.Equal(new[] { "home", "video" }, metadata.Element("tags").Elements("tag").Select(t => t.Value));
			Assert.Equal("22", (string)metadata.Element("category"));
			Assert.Equal("private", (string)metadata.Element("privacy"));
			// This upload must report progress exactly twice: 85, then 100.
			Assert.Equal(new[] { 85, 100 }, progress);
		}

		[Fact]
		public void SignInFailsWhenTheCodePatternFindsNoCode()
		{
			// A pattern that matches nothing in the sign-in reply makes SignIn throw
			// InvalidOperationException.
			YouTubeStreamingManager manager = new YouTubeStreamingManager("client", "secret") { AuthCodeRegEx = @"token=(\w+)" };
			Assert.Throws<InvalidOperationException>(() => manager.SignIn("someone"));
		}

		[Fact]
		public void ITunesHelperAddsToTheRegisteredITunesLibraryOnce()
		{
			RequireTestRegistry();
			Assert.True(iTunesHelper.IsiTunesInstalled());
			iTunesHelper helper = new iTunesHelper();
			Assert.True(helper.Initialize());
			Assert.NotEqual("", helper.Version);
			// Adding the same file twice succeeds both times, yet the library file lists it only
			// once. A missing file returns false and is not listed.
			Assert.True(helper.AddFileToLibrary(video));
			Assert.True(helper.AddFileToLibrary(video));
			Assert.False(helper.AddFileToLibrary(video + ".missing"));
			Assert.True(helper.SetView_Movies());
			helper.Release();

			Assert.Equal(new[] { video }, File.ReadAllLines(Path.Combine(folder, "itunes-library.txt")));
		}

		[Fact]
		public void ITunesHelperFindsNoITunesWithoutItsRegistration()
		{
			RequireTestRegistry();
			// The CLSID default value is read before the delete so the finally block can recreate
			// the key under the ProgID.
			string classId = (string)Registry.ClassesRoot.OpenSubKey(ITunesProgId).GetValue("");
			Registry.ClassesRoot.DeleteSubKeyTree(@"iTunes.Application");
			try
			{
				Assert.False(iTunesHelper.IsiTunesInstalled());
				Assert.False(new iTunesHelper().Initialize());
			}
			finally
			{
				using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(ITunesProgId))
					key.SetValue("", classId);
			}
		}
	}
}
