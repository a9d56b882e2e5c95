// Stand-in for the document-to-PDF conversion server that the client reaches through WCF
// (ServiceReference1.IFileConverterProService2). It is not that server: it answers SOAP 1.1 over
// HTTPS with HTTP Basic authentication for the seven operations the client calls, and converts
// uploads for real by handing them to LibreOffice (soffice --headless --convert-to pdf).
//
// Usage: dotnet ConversionServer.dll PORT CERTIFICATE.pfx USER PASSWORD [NAME=DESCRIPTION]...
// The endpoint is https://localhost:PORT/ (any path); the NAME=DESCRIPTION pairs are the
// profiles that GetSettingsCollection lists.
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

// Checks the arguments, then serves every POST on a localhost HTTPS port. A request without
// exactly the expected Basic header gets 401; otherwise the first element of the SOAP body names
// the operation, the switch computes its result, and Answer wraps it as opResponse/opResult, or as
// a 500 fault on any exception. Uploads are converted synchronously under one lock, and only
// successful jobs enter the in-memory jobs map, so status, job or download calls for a failed or
// unknown GUID end in a fault.
if (args.Length < 4)
{
    Console.Error.WriteLine("Usage: ConversionServer PORT CERTIFICATE.pfx USER PASSWORD [NAME=DESCRIPTION]...");
    return 2;
}
int port = int.Parse(args[0]);
X509Certificate2 certificate = X509CertificateLoader.LoadPkcs12FromFile(args[1], null);
string expectedAuthorization = "Basic " + System.Convert.ToBase64String(Encoding.UTF8.GetBytes(args[2] + ":" + args[3]));
var profiles = args.Skip(4).Select(p => p.Split('=', 2)).Select(p => (Name: p[0], Description: p.Length > 1 ? p[1] : "")).ToList();

string workFolder = Path.Combine(Path.GetTempPath(), "fcpro-conversion-server", Guid.NewGuid().ToString("N"));
Directory.CreateDirectory(workFolder);
var jobs = new ConcurrentDictionary<string, string>(); // job GUID -> result PDF
var converter = new object();

XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
XNamespace tempuri = "http://tempuri.org/";
XNamespace contracts = "http://schemas.datacontract.org/2004/07/FCproExplorerExtension.ServiceReference1";
XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";

var builder = WebApplication.CreateBuilder();
builder.Logging.ClearProviders();
builder.WebHost.ConfigureKestrel(k => k.ListenLocalhost(port, l => l.UseHttps(certificate)));
var app = builder.Build();

app.MapPost("/{**path}", async (HttpContext context) =>
{
    if (context.Request.Headers.Authorization.ToString() != expectedAuthorization)
    {
        context.Response.Headers.WWWAuthenticate = "Basic realm=\"ConversionServer\"";
        context.Response.StatusCode = 401;
        return;
    }

    XElement call = (await XDocument.LoadAsync(context.Request.Body, LoadOptions.None, context.RequestAborted)).Root.Element(soap + "Body").Elements().First();
    string op = call.Name.LocalName;
    string Arg(string name) => (string)call.Element(tempuri + name) ?? "";

    object result;
    try
    {
        result = op switch
        {
            "GetServerVersion" => "ConversionServer stand-in 1.0",
            "GetSettingsCollection" => profiles.Select(p => new XElement(contracts + "EngineSettings",
                new XElement(contracts + "Description", p.Description), new XElement(contracts + "Name", p.Name))).ToArray(),
            "UploadJobEx5" => ConvertToPdf(Arg("ext"), System.Convert.FromBase64String(Arg("data"))),
            "GetStatus" => JobPdf(Arg("jobID")) != null ? 4 : 0,
            "GetJob" => JobResult(Arg("jobID"), PageCount(JobPdf(Arg("jobID"))), ""),
            "GetResultExt" => JobPdf(Arg("jobID")) != null ? "pdf" : "",
            "DownloadResult" => System.Convert.ToBase64String(File.ReadAllBytes(JobPdf(Arg("jobID")))),
            _ => throw new NotSupportedException("The operation " + op + " is not supported."),
        };
    }
    catch (Exception ex)
    {
        await Answer(context, 500, new XElement(soap + "Fault",
            new XElement("faultcode", "s:Client"), new XElement("faultstring", ex.Message)));
        return;
    }

    await Answer(context, 200, new XElement(tempuri + (op + "Response"), new XElement(tempuri + (op + "Result"), result)));
});

app.Run();
return 0;

// Converts the uploaded document with LibreOffice, one conversion at a time, each in its own folder.
object[] ConvertToPdf(string ext, byte[] data)
{
    string jobGuid = Guid.NewGuid().ToString();
    string jobFolder = Path.Combine(workFolder, jobGuid);
    Directory.CreateDirectory(jobFolder);
    string input = Path.Combine(jobFolder, "document." + (ext.Length > 0 ? ext : "bin"));
    File.WriteAllBytes(input, data);
    string pdf = Path.ChangeExtension(input, ".pdf");

    lock (converter)
    {
        var start = new ProcessStartInfo("soffice", new[] { "--headless", "--convert-to", "pdf", "--outdir", jobFolder, input })
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        start.Environment["HOME"] = Path.Combine(workFolder, "office-profile");
        using var process = Process.Start(start);
        process.StandardOutput.ReadToEnd();
        process.StandardError.ReadToEnd();
        process.WaitForExit(120000);
    }

    if (!File.Exists(pdf) || new FileInfo(pdf).Length == 0)
        return JobResult(jobGuid, 0, "The document could not be converted to PDF.");
    jobs[jobGuid] = pdf;
    return JobResult(jobGuid, PageCount(pdf), "");
}

string JobPdf(string jobGuid) => jobs.TryGetValue(jobGuid, out string pdf) ? pdf : throw new ArgumentException("Unknown job " + jobGuid + ".");

static int PageCount(string pdf) => Regex.Matches(Encoding.Latin1.GetString(File.ReadAllBytes(pdf)), @"/Type\s*/Page(?![a-zA-Z])").Count;

// Data contract members in alphabetical order, as the client's serializer expects them.
object[] JobResult(string jobGuid, int pageCount, string errors) => new object[]
{
    new XAttribute(XNamespace.Xmlns + "i", xsi),
    new XElement(contracts + "Errors", errors),
    new XElement(contracts + "JobGuid", jobGuid),
    new XElement(contracts + "PageCount", pageCount),
};

async Task Answer(HttpContext context, int status, XElement body)
{
    context.Response.StatusCode = status;
    context.Response.ContentType = "text/xml; charset=utf-8";
    var envelope = new XDocument(new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", soap), new XElement(soap + "Body", body)));
    await context.Response.WriteAsync(envelope.ToString(SaveOptions.DisableFormatting));
}
