/*
 * Tests the update check of AutoUpdate against a small HTTP server on the loopback address. The
 * server answers every request with a text of key=value lines that each test can set. xUnit builds
 * a new instance of the class for each test, so each test gets its own server and AutoUpdate, and
 * Dispose closes that server afterwards. The Ask callback counts its calls and always declines, so
 * a test sees how often the user would be asked without showing a dialog. BaseLibraryTests also
 * borrows the server, for its request count and last request body.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Obvoto.BaseClasses.AutoUpdate;
using Xunit;

namespace VideoCapture.Tests
{
	/// <summary>
	/// The update check against update information served on this machine.
	/// </summary>
	public class AutoUpdateTests : IDisposable
	{
		private readonly LocalHttpServer server = new LocalHttpServer();
		private readonly AutoUpdate autoUpdate = new AutoUpdate("English");
		private int asked;

		public AutoUpdateTests()
		{
			// Declining is what makes the second test expect the offered version to be recorded as
			// skipped.
			autoUpdate.Ask = delegate { asked++; return DialogResult.No; };
		}

		public void Dispose()
		{
			server.Dispose();
		}

		private bool Check(string url, ref string lastSkipped, bool disabled, ref bool announced)
		{
			return autoUpdate.CheckForUpdates(url, "Product", null, "1.0.0.0", ref lastSkipped, disabled, false, false, ref announced);
		}

		[Fact]
		public void SameOrSkippedVersionIsNotOffered()
		{
			string skipped = "";
			bool announced = false;
			server.Answer = "version=1.0.0.0\ninstaller=setup.exe\n";
			Assert.False(Check(server.Url, ref skipped, false, ref announced));

			skipped = "2.0.0.0";
			server.Answer = "# newest\nversion=2.0.0.0\ninstaller=setup.exe\n";
			Assert.False(Check(server.Url, ref skipped, false, ref announced));

			Assert.Equal(2, server.Requests);
			Assert.Equal(0, asked);
			Assert.False(announced);
		}

		[Fact]
		public void NewerVersionIsOfferedAndSkippingItIsRemembered()
		{
			string skipped = "";
			bool announced = false;
			server.Answer = "version=2.0.0.0\ninstaller=setup.exe\n";
			Assert.False(Check(server.Url, ref skipped, false, ref announced));
			Assert.Equal(1, asked);
			Assert.Equal("2.0.0.0", skipped);

			// Announced without an installer yet: nothing to install, the caller tells the user.
			server.Answer = "version=3.0.0.0\n";
			Assert.False(Check(server.Url, ref skipped, false, ref announced));
			Assert.Equal(1, asked);
			Assert.True(announced);
		}

		[Fact]
		public void NoServerOrDisabledChecksGoOn()
		{
			string skipped = "";
			bool announced = false;
			string url = server.Url;
			server.Answer = "version=2.0.0.0\ninstaller=setup.exe\n";
			// With checking disabled, no request is expected at all, so the server's count stays
			// 0.
			Assert.False(Check(url, ref skipped, true, ref announced));
			Assert.Equal(0, server.Requests);

			server.Dispose();
			// Once the server is closed, the check is expected to return false without throwing
			// and without asking.
			Assert.False(Check(url, ref skipped, false, ref announced));
			Assert.Equal(0, asked);
		}

		/// <summary>
		/// Answers every request on a free loopback port with Answer and counts the requests.
		/// </summary>
		internal sealed class LocalHttpServer : IDisposable
		{
			private readonly HttpListener listener = new HttpListener();
			private int requests;

			public LocalHttpServer()
			{
				// Binding to port 0 makes the system pick a free port, which is read and then
				// released for HttpListener to take.
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
				probe.Stop();
				listener.Prefixes.Add(Url);
				listener.Start();
				new Thread(Serve) { IsBackground = true }.Start();
			}

			public string Url { get; private set; }

			public string Answer { get; set; }

			public string LastRequestBody { get; private set; }

			public int Requests
			{
				get { return requests; }
			}

			public void Dispose()
			{
				listener.Close();
			}

			private void Serve()
			{
				try
				{
					while (true)
					{
						HttpListenerContext context = listener.GetContext();
						// The body and the count are set before the answer is written, so a caller
						// that has its answer also sees both.
						using (StreamReader reader = new StreamReader(context.Request.InputStream))
							LastRequestBody = reader.ReadToEnd();
						// Interlocked, because this thread counts while a test thread reads
						// Requests.
						Interlocked.Increment(ref requests);
						byte[] answer = Encoding.UTF8.GetBytes(Answer ?? "");
						context.Response.OutputStream.Write(answer, 0, answer.Length);
						context.Response.Close();
					}
				}
				catch (Exception)
				{
					// The listener was closed.
				}
			}
		}
	}
}
