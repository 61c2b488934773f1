/*
 * Tests helpers of the base library: command-line matching, extension lookup, capped memory dumps,
 * the timeout of WebClientTimeOut and the once-per-interval system-info report. The report test
 * borrows AutoUpdateTests.LocalHttpServer to count requests and to read what was sent. Temporary
 * folders get a new GUID in their names and are deleted in finally blocks, so runs never see each
 * other's files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Obvoto.BaseClasses;
using Xunit;

namespace VideoCapture.Tests
{
	/// <summary>
	/// Common, WebClientTimeOut and the system-info report of the base library.
	/// </summary>
	public class BaseLibraryTests
	{
		[Fact]
		public void CommandLineIncludesIgnoresCase()
		{
			string[] commandLine = { "/SilentInit", "movie.mp4" };
			Assert.True(Common.CommandLineIncludes(commandLine, VideoCaptureGlobals.COMMAND_LINE_ARG_SILENT_INIT));
			Assert.False(Common.CommandLineIncludes(commandLine, VideoCaptureGlobals.COMMAND_LINE_ARG_SILENT_RELEASE));
			// A null command line is expected to give false rather than throw.
			Assert.False(Common.CommandLineIncludes(null, VideoCaptureGlobals.COMMAND_LINE_ARG_BETA));
		}

		[Fact]
		public void NoApplicationForAnUnregisteredExtension()
		{
			// It starts out non-empty so the test can see the description being cleared for an
			// extension no application claims.
			string description = "before";
			Assert.Equal("", Common.GetApplicationForExtension(".x" + Guid.NewGuid().ToString("N"), ref description));
			Assert.Equal("", description);
		}

		[Fact]
		public void MemoryDumpsKeepTheNewest()
		{
			string folder = Path.Combine(Path.GetTempPath(), "vc-dumps-" + Guid.NewGuid().ToString("N"));
			try
			{
				for (int i = 0; i < 3; i++)
				{
					Common.WriteMemoryDump(folder, 2);
					// Spaces the writes apart in time, so each dump is later than the one before.
					Thread.Sleep(10);
				}
				string[] dumps = Directory.GetFiles(folder);
				Assert.Equal(2, dumps.Length);
				Assert.Contains("Loaded assemblies:", File.ReadAllText(dumps[0]));
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void WebClientTimeOutGivesUpOnAServerThatNeverAnswers()
		{
			// Started but never accepting, this listener takes the connection and never answers,
			// so only the client's timeout can end the read.
			TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
			silent.Start();
			try
			{
				Stopwatch watch = Stopwatch.StartNew();
				using (WebClientTimeOut client = new WebClientTimeOut())
				{
					client.TimeOut = 500;
					WebException ex = Assert.Throws<WebException>(() => client.OpenRead("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/"));
					Assert.Equal(WebExceptionStatus.Timeout, ex.Status);
				}
				// The bound sits far above the 500 timeout, leaving room for a slow machine.
				Assert.True(watch.ElapsedMilliseconds < 5000);
			}
			finally
			{
				silent.Stop();
			}
		}

		[Fact]
		public void SystemInfoIsReportedOncePerInterval()
		{
			string folder = Path.Combine(Path.GetTempPath(), "vc-report-" + Guid.NewGuid().ToString("N"));
			string oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
			// With a fresh config folder, anything Report stores there starts empty; the old value
			// is put back in finally.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
			try
			{
				using (AutoUpdateTests.LocalHttpServer server = new AutoUpdateTests.LocalHttpServer())
				{
					Assert.True(SystemInfo.Report(server.Url, TimeSpan.FromHours(24)));
					Assert.Contains("OperatingSystem=", server.LastRequestBody);
					Assert.False(SystemInfo.Report(server.Url, TimeSpan.FromHours(24)));
					// Trace: the first report is sent, the second within 24 hours is not, and a
					// zero interval sends again, which gives 2 requests.
					Assert.True(SystemInfo.Report(server.Url, TimeSpan.Zero));
					Assert.Equal(2, server.Requests);
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfigHome);
				Directory.Delete(folder, true);
			}
		}
	}
}
