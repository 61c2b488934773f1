/*
 * Checks the settings stored in their INI file. Each test points XDG_CONFIG_HOME at a folder of
 * its own, so every SettingsContainer starts from an empty store; Dispose restores the variable
 * and deletes the folder. One test writes values, reads them back in a new container and checks an
 * unparsable line, and the other checks where the derived file paths land.
 */
using System;
using System.IO;
using Obvoto.VideoCapture;
using Xunit;

namespace VideoCapture.Tests
{
	/// <summary>
	/// The settings in their INI file, in an application-data folder of the test's own
	/// (Mono's follows XDG_CONFIG_HOME).
	/// </summary>
	public class SettingsContainerTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "vc-settings-" + Guid.NewGuid().ToString("N"));
		private readonly string oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

		public SettingsContainerTests()
		{
			// Set in the constructor, before any container is created, so that Initialize finds no
			// settings file from an earlier run.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(folder, "config"));
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfigHome);
			Directory.Delete(folder, true);
		}

		[Fact]
		public void DefaultsOnFirstStartAndChangesSurviveARestart()
		{
			SettingsContainer settings = new SettingsContainer();
			Assert.True(settings.Initialize());
			Assert.Equal("English", settings.Application_Language);
			Assert.Equal(5000, settings.Video_Brightness);
			Assert.Equal(VideoCapture_AspectRatio.Format_16_9, settings.Video_AspectRatio);
			Assert.True(settings.Capture_MinFreeHardDiskSpaceKB > 0);
			Assert.True(settings.Capture_Duration > 0);

			settings.Video_Brightness = 7000;
			settings.Audio_Gain = -3.5;
			settings.Video_AspectRatio = VideoCapture_AspectRatio.Format_4_3;
			settings.Capture_Directory = folder;
			// The test relies on Dispose(true) to write the file that the second container reads
			// back.
			settings.Dispose(true);
			string file, settingsFolder;
			Assert.True(settings.GetSettingsPath(out file, out settingsFolder));
			// An unparsable value is added by hand; after the restart Video_Contrast is still
			// 5000.
			File.AppendAllText(file, "Video_Contrast=bright\n");

			SettingsContainer restarted = new SettingsContainer();
			Assert.True(restarted.Initialize());
			Assert.Equal(7000, restarted.Video_Brightness);
			Assert.Equal(-3.5, restarted.Audio_Gain);
			Assert.Equal(VideoCapture_AspectRatio.Format_4_3, restarted.Video_AspectRatio);
			Assert.Equal(folder, restarted.Capture_Directory);
			Assert.Equal(5000, restarted.Video_Contrast);
		}

		[Fact]
		public void PathsLandInTheirFolders()
		{
			SettingsContainer settings = new SettingsContainer();
			Assert.True(settings.Initialize());
			string output = Path.Combine(folder, "videos");
			settings.Capture_Directory = output;
			// The slash is not kept in the file name: the output becomes Holiday_Beach.mp4.
			settings.MovieName = "Holiday/Beach";

			Assert.True(Directory.Exists(settings.CapturePathTemp));
			Assert.Equal(settings.CapturePathTemp, Path.GetDirectoryName(settings.CaptureFilename));
			Assert.Equal(settings.CapturePathTemp, Path.GetDirectoryName(settings.CoverFilename));

			string first = settings.GetOutputFilePath(true);
			Assert.Equal(Path.Combine(output, "Holiday_Beach.mp4"), first);
			File.WriteAllText(first, "");
			// Once the first name exists, true picks the next free one, Holiday_Beach (2).mp4;
			// false then gives back that same path.
			string second = settings.GetOutputFilePath(true);
			Assert.Equal(Path.Combine(output, "Holiday_Beach (2).mp4"), second);
			Assert.Equal(second, settings.GetOutputFilePath(false));

			string snapshot = settings.GetSnapshotFilePath();
			Assert.Equal(output, Path.GetDirectoryName(snapshot));
			Assert.Equal(".png", Path.GetExtension(snapshot));

			// The temporary capture folder is emptied after each video: never the output folder.
			settings.Capture_Directory = settings.CapturePathTemp;
			// Even when the output folder is set to the temporary folder, the output path is
			// placed elsewhere.
			Assert.NotEqual(settings.CapturePathTemp, Path.GetDirectoryName(settings.GetOutputFilePath(true)));
		}
	}
}
