/*
 * Runs JobsProcessing end to end in three settings: against the test server for a good and a
 * failed conversion, against a fake plain-HTTP endpoint that answers only the status and download
 * calls, and for the mailing of finished PDFs. xUnit makes a new instance for each test, so each
 * test gets its own folder, and that folder also receives the log. Log lines and results of one
 * test therefore never mix with another's. Run collects every status event a JobsProcessing
 * raises.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using ConvertToPDF;
using FCproExplorerExtension;
using FCproExplorerExtension.ServiceReference1;
using Xunit;

namespace FCpro.Tests
{
    [Collection("server")]
    public class ConversionTests
    {
        private readonly ProcessingSettings settings;
        private readonly string folder = TestFolder.Create();

        public ConversionTests(ServerFixture server)
        {
            settings = new ProcessingSettings("ConversionTest");
            // The log is read back as log.txt in the test's folder.
            settings.DestinationLogFolder = folder;
            settings.DestinationLogFilename = "log";
        }

        /// <summary>
        /// Runs the jobs as ConvertToPDF's start does: workers and the log writer until the list empties.
        /// </summary>
        private List<JobEventArgs> Run(JobsProcessing processing)
        {
            List<JobEventArgs> events = new List<JobEventArgs>();
            // Events arrive from the worker threads, so the list is locked while adding.
            processing.UpdateStatusEvent += (sender, e) => { lock (events) events.Add(e); };
            Thread[] threads = { new Thread(processing.ProcessJobs), new Thread(processing.ProcessJobs), new Thread(processing.WriteLog) };
            foreach (Thread thread in threads) thread.Start();
            // Each join is bounded at two minutes, so a hanging worker fails the test instead of
            // blocking the run.
            foreach (Thread thread in threads) Assert.True(thread.Join(120000));
            return events;
        }

        private string MakeFile(string name, string text)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void Convert_WritesPdfNextToSource_RaisesStatusEvents_WritesLog()
        {
            string source = MakeFile("letter.txt", "Hello from a text file");
            string result = Path.Combine(folder, "letter.pdf");
            JobsProcessing processing = new JobsProcessing(new List<Job> { new Job(source, result, false, false, settings) }, settings);

            List<JobEventArgs> events = Run(processing);

            // A successful job raises exactly these three events, in this order.
            Assert.Equal(new[] { JobStatus.uploaded, JobStatus.converted, JobStatus.downloaded }, events.Select(e => e.Status).ToArray());
            Assert.Equal(result, processing.Results.Values.Single());
            Assert.StartsWith("%PDF", File.ReadAllText(result));
            string[] log = File.ReadAllLines(Path.Combine(folder, "log.txt"));
            // The single job must leave four OK lines, one of them ending with its download path.
            Assert.Equal(4, log.Count(l => l.Contains("\"OK\"")));
            Assert.Contains(log, l => l.EndsWith("Downloaded to " + result));
        }

        [Fact]
        public void FailedUpload_EndsAsError_WithLogLine_OthersStillConvert()
        {
            // These bytes hold no readable document. The job must end in error with a log line
            // ending in "| Upload error", while the good job beside it is still downloaded.
            string broken = Path.Combine(folder, "broken.xyz");
            File.WriteAllBytes(broken, new byte[] { 0, 1, 2, 0, 255 });
            string good = MakeFile("good.txt", "Fine");
            JobsProcessing processing = new JobsProcessing(new List<Job>
            {
                new Job(broken, Path.Combine(folder, "broken.pdf"), false, false, settings),
                new Job(good, Path.Combine(folder, "good.pdf"), false, false, settings),
            }, settings);

            List<JobEventArgs> events = Run(processing);

            Assert.Contains(events, e => e.OriginalPath == broken && e.Status == JobStatus.error);
            Assert.Contains(events, e => e.OriginalPath == good && e.Status == JobStatus.downloaded);
            // No PDF is left behind for the failed job.
            Assert.False(File.Exists(Path.Combine(folder, "broken.pdf")));
            Assert.Contains(File.ReadAllLines(Path.Combine(folder, "log.txt")), l => l.Contains("\"ERROR\"") && l.Contains("broken.xyz") && l.EndsWith("| Upload error"));
        }

        /// <summary>
        /// Answers the status calls over plain HTTP as a server does for a job that has ended: the
        /// job "ended" has status 6 and no errors (nil), any other job id gets a fault.
        /// </summary>
        private static void AnswerStatusCalls(HttpListener listener)
        {
            // Runs until Stop. GetContext then throws, the catch swallows it, and IsListening ends
            // the loop.
            while (listener.IsListening)
            {
                try
                {
                    HttpListenerContext context = listener.GetContext();
                    string request = new StreamReader(context.Request.InputStream).ReadToEnd();
                    // The operation is the first element in the tempuri.org namespace, for example
                    // GetStatus.
                    string op = Regex.Match(request, "<(\\w+) xmlns=\"http://tempuri.org/\"").Groups[1].Value;
                    // Only requests that carry "ended" as an element value are answered; any other
                    // job id gets the fault.
                    bool known = request.Contains(">ended<");
                    // Any operation other than the three named here gets the base64 PDF bytes,
                    // which is the answer DownloadResult expects.
                    string result = op == "GetStatus" ? "6"
                        : op == "GetJob" ? "<a:Errors i:nil=\"true\"/><a:JobGuid>ended</a:JobGuid><a:PageCount>1</a:PageCount>"
                        : op == "GetResultExt" ? "pdf" : Convert.ToBase64String(Encoding.ASCII.GetBytes("%PDF-1.4 ended"));
                    // The fault string "Unknown job" is what the failed job's log line must end
                    // with.
                    string body = known ? "<" + op + "Response xmlns=\"http://tempuri.org/\"><" + op + "Result xmlns:a=\"http://schemas.datacontract.org/2004/07/FCproExplorerExtension.ServiceReference1\" xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\">" + result + "</" + op + "Result></" + op + "Response>"
                        : "<s:Fault><faultcode>s:Client</faultcode><faultstring>Unknown job</faultstring></s:Fault>";
                    byte[] answer = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>" + body + "</s:Body></s:Envelope>");
                    context.Response.StatusCode = known ? 200 : 500;
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
                catch { }
            }
        }

        [Fact]
        public void EndedJobWithoutErrors_IsDownloaded_FailedStatusRequest_EndsAsError()
        {
            // Binding to port 0 finds a free port, which is released again so the HttpListener can
            // take it.
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            new Thread(() => AnswerStatusCalls(listener)) { IsBackground = true }.Start();
            // A plain-HTTP client replaces the one the settings would make, so the jobs talk to
            // the fake endpoint.
            settings.Client = new FileConverterProService2Client(new BasicHttpBinding(), new EndpointAddress("http://localhost:" + port + "/"));
            // Opened before the workers share it, as the program's first call (GetServerVersion) does.
            settings.Client.Open();
            List<Job> jobs = new List<Job>();
            foreach (string id in new[] { "ended", "unknown" })
            {
                Job job = new Job(MakeFile(id + ".txt", id), Path.Combine(folder, id + ".pdf"), false, false, settings);
                job.JobId = id;
                // The jobs start as already uploaded with their ids set, so only status and
                // download calls reach the fake endpoint; each last check is dated five seconds
                // back.
                job.Status = JobStatus.uploaded;
                job.LastStatusCheck = DateTime.Now.AddSeconds(-5);
                jobs.Add(job);
            }

            // A copy is passed because the workers empty their list; jobs keeps both entries for
            // the asserts.
            List<JobEventArgs> events = Run(new JobsProcessing(new List<Job>(jobs), settings));
            listener.Stop();

            Assert.Contains(events, e => e.OriginalPath == jobs[0].OriginalPath && e.Status == JobStatus.downloaded);
            Assert.Equal("%PDF-1.4 ended", File.ReadAllText(Path.Combine(folder, "ended.pdf")));
            Assert.Contains(events, e => e.OriginalPath == jobs[1].OriginalPath && e.Status == JobStatus.error);
            Assert.Contains(File.ReadAllLines(Path.Combine(folder, "log.txt")), l => l.Contains("\"ERROR\"") && l.EndsWith("Unknown job"));
        }

        [Fact]
        public void SendPDFResultAsEmail_LeavesOneMailWithThePdfs()
        {
            string outbox = Path.Combine(folder, "outbox");
            // The outbox variable points the mail at a folder, where it lands as one subfolder
            // that the asserts read.
            Environment.SetEnvironmentVariable("OUTLOOK_OUTBOX", outbox);
            // Each PDF sits in its own new folder, so its removal after sending can be checked on
            // its own.
            string first = Path.Combine(TestFolder.Create(), "first.pdf");
            string second = Path.Combine(TestFolder.Create(), "second.pdf");
            File.WriteAllText(first, "%PDF-1.4 first");
            File.WriteAllText(second, "%PDF-1.4 second");

            new JobsProcessing(new List<Job>(), settings).SendPDFResultAsEmail(new List<string> { first, second });

            string mail = Directory.GetDirectories(outbox).Single();
            // The subject is every file name followed by a space, so it ends with one.
            Assert.Equal("first.pdf second.pdf ", File.ReadAllText(Path.Combine(mail, "subject.txt")));
            Assert.Equal("%PDF-1.4 second", File.ReadAllText(Path.Combine(mail, "second.pdf")));
            // The folder of a sent PDF is deleted after sending.
            Assert.False(Directory.Exists(Path.GetDirectoryName(first)));
        }
    }
}
