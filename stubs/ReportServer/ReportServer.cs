// Stands in for the report server the client's ReportGenerator (033) talks to. It holds report
// templates by id (AddReport) and answers the servlets jrxml (one report), batch (a PDF batch) and
// xml (XML or flat XML) under any base path:
//   POST {base}/{servlet}  form data (report-id, language, country, output-format, options) with
//                          "Authorization: Bearer {token}"; the reply is the server's line
//                          protocol: {"progress":"…"} lines, then {"redirect":"{url}"} to the
//                          document built, or {"error":"…"}
//   GET  {base}/{servlet}?…&access_token={token}   (as the browser opens it) the document itself
//   GET  /documents/{id}   a document built before
// A wrong or missing token is refused with 401. A document holds the report's name and the
// options it was asked with: a one-page PDF, or XML for text/xml and flat XML. Everything is kept
// in memory; it listens on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ReportServer
{
    public sealed class ReportServer : IDisposable
    {
        private static readonly string[] Servlets = { "jrxml", "batch", "xml" };
        private readonly HttpListener listener = new HttpListener();
        private readonly string accessToken;
        private readonly Dictionary<int, string> reports = new Dictionary<int, string>();
        private readonly Dictionary<string, (string ContentType, byte[] Content)> documents = new Dictionary<string, (string, byte[])>();
        private readonly List<ReportRequest> requests = new List<ReportRequest>();
        private readonly object sync = new object();

        /// <param name="accessToken">the token the server accepts (as its identity server issued it)</param>
        public ReportServer(string accessToken)
        {
            this.accessToken = accessToken;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = $"http://127.0.0.1:{port}/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(ServeAsync);
        }

        public string Url { get; }

        /// <summary>The report requests taken so far, in order.</summary>
        public IReadOnlyList<ReportRequest> Requests
        {
            get { lock (sync) { return requests.ToList(); } }
        }

        public void AddReport(int id, string name)
        {
            lock (sync)
            {
                reports[id] = name;
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        private async Task ServeAsync()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    return;
                }

                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Reply(context, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var segments = request.Url.AbsolutePath.Trim('/').Split('/');
            if (request.HttpMethod == "GET" && segments.Length == 2 && segments[0] == "documents")
            {
                (string ContentType, byte[] Content) document;
                bool found;
                lock (sync)
                {
                    found = documents.TryGetValue(segments[1], out document);
                }
                if (found)
                    Reply(context, 200, document.ContentType, document.Content);
                else
                    Reply(context, 404, "text/plain", Encoding.UTF8.GetBytes("no such document"));
                return;
            }

            var servlet = segments.Last();
            if (!Servlets.Contains(servlet) || (request.HttpMethod != "POST" && request.HttpMethod != "GET"))
            {
                Reply(context, 404, "text/plain", Encoding.UTF8.GetBytes("no such servlet"));
                return;
            }

            string data;
            string token;
            if (request.HttpMethod == "POST")
            {
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    data = reader.ReadToEnd();
                var authorization = request.Headers["Authorization"] ?? string.Empty;
                token = authorization.StartsWith("Bearer ", StringComparison.Ordinal) ? authorization.Substring(7) : null;
            }
            else
            {
                data = request.Url.Query.TrimStart('?');
                token = null;
            }

            var form = ParseForm(data);
            if (request.HttpMethod == "GET")
                form.TryGetValue("access_token", out token);

            lock (sync)
            {
                requests.Add(new ReportRequest(request.HttpMethod, servlet, form, token));
            }

            if (token != accessToken)
            {
                Reply(context, 401, "text/plain", Encoding.UTF8.GetBytes("invalid token"));
                return;
            }

            form.TryGetValue("report-id", out var idText);
            string name = null;
            var known = int.TryParse(idText, NumberStyles.Integer, CultureInfo.InvariantCulture, out var id);
            if (known)
            {
                lock (sync)
                {
                    known = reports.TryGetValue(id, out name);
                }
            }

            if (request.HttpMethod == "GET")
            {
                if (!known)
                {
                    Reply(context, 404, "text/plain", Encoding.UTF8.GetBytes($"report {idText} does not exist"));
                    return;
                }
                var built = Build(servlet, name, form);
                Reply(context, 200, built.ContentType, built.Content);
                return;
            }

            var lines = new StringBuilder();
            lines.Append("{\"progress\":\"").Append(Escape($"report {idText}")).Append("\"}\n");
            if (!known)
            {
                lines.Append("{\"error\":\"").Append(Escape($"report {idText} does not exist")).Append("\"}\n");
            }
            else
            {
                var document = Build(servlet, name, form);
                var documentId = Guid.NewGuid().ToString("N");
                lock (sync)
                {
                    documents[documentId] = document;
                }
                lines.Append("{\"finalize_info\":\"100%\"}\n");
                lines.Append("{\"redirect\":\"").Append(Escape($"{Url}documents/{documentId}")).Append("\"}\n");
            }
            Reply(context, 200, "application/json", Encoding.UTF8.GetBytes(lines.ToString()));
        }

        private static Dictionary<string, string> ParseForm(string data)
        {
            var form = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (var pair in data.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var at = pair.IndexOf('=');
                var key = WebUtility.UrlDecode(at < 0 ? pair : pair.Substring(0, at));
                form[key] = at < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(at + 1));
            }
            return form;
        }

        /// <summary>The document of a report: XML for the xml servlet, else a PDF.</summary>
        private static (string ContentType, byte[] Content) Build(string servlet, string name, Dictionary<string, string> form)
        {
            var options = form.Where(p => p.Key != "access_token").ToList();
            if (servlet == "xml")
            {
                var xml = new XElement("report", new XAttribute("name", name),
                    options.Select(p => new XElement("option", new XAttribute("name", p.Key), p.Value)));
                return ("text/xml", Encoding.UTF8.GetBytes(xml.ToString()));
            }
            return ("application/pdf", Pdf(new[] { name }.Concat(options.Select(p => $"{p.Key}: {p.Value}")).ToList()));
        }

        /// <summary>A one-page PDF with one text line per entry.</summary>
        private static byte[] Pdf(IList<string> lines)
        {
            var text = new StringBuilder("BT /F1 12 Tf 50 800 Td 14 TL\n");
            foreach (var line in lines)
            {
                var plain = new string(line.Select(c => c < 32 || c > 126 ? '?' : c).ToArray());
                text.Append('(').Append(plain.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
            }
            text.Append("ET");
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
                $"<< /Length {text.Length} >>\nstream\n{text}\nendstream",
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            var xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (var offset in offsets)
                pdf.Append(offset.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        private static string Escape(string value) => value.Replace("\\", "\\\\").Replace("\"", "\\\"");

        private static void Reply(HttpListenerContext context, int status, string contentType, byte[] content)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = content.Length;
            context.Response.OutputStream.Write(content, 0, content.Length);
            context.Response.Close();
        }
    }

    /// <summary>A report request as the server took it: method, servlet, form values and token.</summary>
    public sealed class ReportRequest
    {
        public ReportRequest(string method, string servlet, IReadOnlyDictionary<string, string> form, string token)
        {
            Method = method;
            Servlet = servlet;
            Form = form;
            Token = token;
        }

        public string Method { get; }
        public string Servlet { get; }
        public IReadOnlyDictionary<string, string> Form { get; }
        public string Token { get; }
    }
}
