// Stand-in for the maker's content and registration server, which can't be had. It serves the
// lesson data and essay content that GlobalDatabase.SyncData reads, records the registrations
// that CommonMethod.PostKey sends and the text of the report-an-issue form, and shows a plain
// home page for the website links. It grants nothing: no key, no unlock, no purchase.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

string address = args.FirstOrDefault() ?? Environment.GetEnvironmentVariable("TYPINGMASTER_SERVER") ?? "http://localhost:5080/";
if (!address.EndsWith("/"))
    address += "/";
string data = Path.Combine(AppContext.BaseDirectory, "data");

using var listener = new HttpListener();
listener.Prefixes.Add(address);
listener.Start();
Console.WriteLine($"Content server stand-in listening on {address} (records in {data})");

while (true)
{
    HttpListenerContext context = listener.GetContext();
    HttpListenerRequest request = context.Request;
    string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
    var form = HttpUtility.ParseQueryString(body);
    string path = request.Url.AbsolutePath.TrimEnd('/');
    Console.WriteLine($"{request.HttpMethod} {request.Url.AbsolutePath}");

    (int status, string type, string text) answer = (request.HttpMethod, path) switch
    {
        ("GET", "/api/lessons") => (200, "application/json", File.ReadAllText(Path.Combine(data, "lessons.json"))),
        ("GET", "/api/content") => (200, "application/json", File.ReadAllText(Path.Combine(data, "content.json"))),
        ("POST", "/api/register") => Record("registrations.log", $"{form["email"]}\t{form["info"]}\t{form["language"]}\t{form["key"]}", "Registered."),
        ("GET", "/report") => (200, "text/html", Page("Report an issue",
            "<form method=\"post\" action=\"/report\"><p>Tell us what went wrong:</p>" +
            "<textarea name=\"issue\" rows=\"8\" cols=\"60\"></textarea><p><button type=\"submit\">Send</button></p></form>")),
        ("POST", "/report") => Record("issues.log", (form["issue"] ?? "").Replace("\r", " ").Replace("\n", " "), Page("Thank you", "<p>Your report is recorded.</p>")),
        ("GET", "") => (200, "text/html", Page("Typing tutor", "<p>Learn to touch type, one row of keys at a time.</p><p><a href=\"/report\">Report an issue</a></p>")),
        _ => (404, "text/plain", "Not found.")
    };

    byte[] bytes = Encoding.UTF8.GetBytes(answer.text);
    context.Response.StatusCode = answer.status;
    context.Response.ContentType = answer.type + "; charset=utf-8";
    context.Response.OutputStream.Write(bytes);
    context.Response.Close();
}

(int, string, string) Record(string file, string line, string reply)
{
    File.AppendAllText(Path.Combine(data, file), $"{DateTime.Now:yyyy-MM-dd HH:mm:ss}\t{line}{Environment.NewLine}");
    return (200, reply.StartsWith("<") ? "text/html" : "text/plain", reply);
}

static string Page(string title, string content) =>
    $"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{title}</title></head><body><h1>{title}</h1>{content}</body></html>";
