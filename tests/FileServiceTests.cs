/*
 * Runs FileService uploads against a ComposerServer.exe child process started under mono, then
 * checks what arrived through the server's one-line-per-request standard output and the copy it
 * writes to disk. The constructor picks a port, starts the process and blocks until it prints its
 * listening line. Each test then triggers a request and reads the next output line through
 * NextLine, so lines are consumed in the order the requests complete. Dispose stops the process
 * and removes the temporary folder, which also holds the server's stored subfolder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using EvroTec.BIM365.BIMComposer.File;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts the stand-in composer server on a free port of this machine.
    /// </summary>
    public class FileServiceTests : IDisposable
    {
        readonly Process server;
        /// <summary>
        /// The GUID suffix gives each test instance its own folder, so stored files from different
        /// tests or runs do not mix.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "composer" + Guid.NewGuid().ToString("N"));
        readonly string url;

        public FileServiceTests()
        {
            // Binding to port 0 lets the operating system choose a free port. The probe is stopped
            // straight away so the server can bind that port itself.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ComposerServer.exe");
            // The arguments are the quoted exe path, the port and the quoted stored folder, and
            // the quotes keep paths containing spaces intact. Standard output is redirected for
            // NextLine, which requires UseShellExecute to be false.
            server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + port + " \"" + Path.Combine(folder, "stored") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // Waiting for the listening line means the socket is bound before any test sends a
            // request.
            Assert.StartsWith("listening", NextLine());
            url = "http://127.0.0.1:" + port;
        }

        string NextLine()
        {
            // The asynchronous read with a 30-second Wait turns a silent or hung server into an
            // assertion failure instead of a blocked test run.
            var line = server.StandardOutput.ReadLineAsync();
            Assert.True(line.Wait(30000), "the server printed nothing");
            return line.Result;
        }

        public void Dispose()
        {
            // The process is stopped before its folder is deleted recursively.
            server.Kill();
            Directory.Delete(folder, true);
        }

        [Theory]
        [InlineData(false, "/api/Project/UploadModel ProjectID=p1 UserName=jane")]
        [InlineData(true, "/api/Prj/UpdateModel ProjectID=p1 ModelID=m7")]
        public void UploadAndUpdateSendTheFileAndItsFieldsWithProgress(bool update, string fields)
        {
            // The source file sits in the test folder outside stored, so the server's copy at
            // stored/House.pbc is a separate file.
            string file = Path.Combine(folder, "House.pbc");
            // Each byte is i*31 truncated to a byte, so index 9 gives 279, which is stored as 23.
            // A reordered or truncated upload therefore changes the compared content.
            byte[] bytes = Enumerable.Range(0, 200000).Select(i => (byte)(i * 31)).ToArray();
            File.WriteAllBytes(file, bytes);
            var service = new FileService(url);
            int reported = 0;
            // Keeping the maximum tolerates progress events that arrive out of order from another
            // thread.
            service.PercentageChange += p => reported = Math.Max(reported, p);

            if (update)
            {
                // Update sends ProjectID and ModelID to /api/Prj/UpdateModel, while Upload sends
                // ProjectID and UserName to /api/Project/UploadModel.
                service.Update(file, "p1", "m7");
            }
            else
            {
                service.Upload(file, "p1", "jane");
            }

            // The server echoes the path, the form fields, the stored name and the byte count.
            Assert.Equal(fields + " stored House.pbc 200000 bytes", NextLine());
            Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(folder, "stored", "House.pbc")));
            // Progress events can lag behind the server's reply, so the loop polls up to 100 times
            // at 100 ms (10 s) for the 100 percent report.
            for (int i = 0; i < 100 && reported < 100; i++)
            {
                Thread.Sleep(100);
            }
            Assert.Equal(100, service.ProgressPercentage);
            Assert.Equal(100, reported);
        }

        [Fact]
        public void AnUploadTheServerRefusesFailsItsTask()
        {
            string file = Path.Combine(folder, "House.pbc");
            File.WriteAllBytes(file, new byte[100]);

            // The /old prefix makes the server answer 404. The returned task is awaited only after
            // the server's line has been read.
            var upload = new FileService(url + "/old").Upload(file, "p1", "jane");

            Assert.Equal("/old/api/Project/UploadModel 404", NextLine());
            // The failed status surfaces as an HttpRequestException, which Wait wraps in an
            // AggregateException.
            Assert.IsType<HttpRequestException>(Assert.Throws<AggregateException>(() => upload.Wait(30000)).InnerException);
        }

        [Fact]
        public void CancellingCurrentTokenSourceStopsTheUpload()
        {
            string cancelled = Path.Combine(folder, "Cancelled.pbc");
            string sent = Path.Combine(folder, "Sent.pbc");
            File.WriteAllBytes(cancelled, new byte[1000]);
            File.WriteAllBytes(sent, new byte[500]);
            var service = new FileService(url);
            // Cancelling before Upload is expected to keep this request from reaching the server,
            // so the next output line belongs to the second upload.
            service.CurrentTokenSource.Cancel();

            service.Upload(cancelled, "p1", "jane");
            // A separate FileService, with its own token source, performs the control upload.
            new FileService(url).Upload(sent, "p1", "jane");

            Assert.Equal("/api/Project/UploadModel ProjectID=p1 UserName=jane stored Sent.pbc 500 bytes", NextLine());
            Assert.False(File.Exists(Path.Combine(folder, "stored", "Cancelled.pbc")));
        }
    }
}
