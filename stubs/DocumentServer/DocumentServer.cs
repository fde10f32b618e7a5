// Stands in for the document service (the SOAP file service wsFile.wsServer, namespace
// http://wsFile.wsServer.galtenix.torvoza.no) that 017's UploadService, DownloadService and
// DeleteService talk to over SOAP 1.1 (BasicHttpBinding). One address answers the operations of
// the three port types, told apart by the body's element:
//   create(server, database, user, password, source, name, type, size, revision) -> new id:
//     inserts the file's row into the table of its kind (source) in that database and answers
//     the id the table gives it
//   replace(server, database, user, password, fileId, name, type, size, revision) -> fileId:
//     sets the row's name, type, size, revision and updated
//   append(fileId, data base64) / appendBase64(fileId, data) -> bytes received so far
//   appendFinished(fileId)        stores what was received as the document's content
//   start(server, database, user, password, fileId) -> the document's size
//   read(fileId, offset, length)  -> up to length bytes from offset
//   delete(server, database, user, password, fileId) -> true: deletes the row as well
// The database is reached on the request's server, at the PostgreSQL port the service is given,
// as the request's user with its password. An unknown document or kind, a failing statement, or
// a transfer not begun, is answered with a SOAP fault. Documents' content is kept in memory,
// with the database and metadata they were sent with; it listens on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Npgsql;

namespace DocumentServer
{
    public sealed class DocumentServer : IDisposable
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Ns = "http://wsFile.wsServer.galtenix.torvoza.no";

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<int, Document> documents = new Dictionary<int, Document>();
        private readonly Dictionary<int, Document> pending = new Dictionary<int, Document>();
        private readonly Dictionary<int, MemoryStream> transfers = new Dictionary<int, MemoryStream>();
        private readonly object sync = new object();
        private readonly int databasePort;

        /// <summary>The kind tables of the file sources (the tables inherit file).</summary>
        private static readonly Dictionary<string, string> Tables = new Dictionary<string, string>
        {
            ["AGREEMENT_FILE"] = "agreement_file", ["ARTICLE_FILE"] = "article_file", ["OCCURENCE_FILE"] = "occurrence_file",
            ["OFFERED_ARTICLE_FILE"] = "offered_article_file", ["SYSTEM_DOCUMENT"] = "system_file", ["ROOM_SHEET"] = "room_file",
            ["ROOM_LEVEL_SHEET"] = "room_function_structure_file", ["PROJECT_FILE"] = "project_file",
            ["RESPONSIBILITY_FILE"] = "article_responsibility_file", ["ROOM_TEMPLATE_SHEET"] = "standard_room_file",
            ["OFFER_FILE"] = "offer_file", ["ORDER_FILE"] = "order_file", ["TENDER_FILE"] = "tender_file",
            ["TENDERGROUP_FILE"] = "tendergroup_file", ["TDB_FILE"] = "tdb_file",
        };

        public DocumentServer(int databasePort = 5432)
        {
            this.databasePort = databasePort;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = $"http://127.0.0.1:{port}/wsFile/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(ServeAsync);
        }

        public string Url { get; }

        /// <summary>A stored document: the database it belongs to, its metadata and content.</summary>
        public sealed class Document
        {
            public string Server, Database, User, Source, Name, Type;
            public int Size, Revision;
            public byte[] Content = Array.Empty<byte>();
        }

        public Document Get(int id)
        {
            lock (sync)
            {
                return documents.TryGetValue(id, out var document) ? document : null;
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

                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            XElement result;
            var status = 200;
            try
            {
                var envelope = XDocument.Load(context.Request.InputStream);
                var call = envelope.Root.Element(Soap + "Body").Elements().First();
                lock (sync)
                {
                    result = new XElement(Ns + (call.Name.LocalName + "Response"), Run(call).Select(value => new XElement(Ns + "return", value)));
                }
            }
            catch (Exception exception)
            {
                status = 500;
                result = new XElement(Soap + "Fault",
                    new XElement("faultcode", "soapenv:Server"),
                    new XElement("faultstring", exception.Message),
                    new XElement("detail", new XElement(Ns + "Exception", new XElement(Ns + "message", exception.Message))));
            }

            var reply = new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soapenv", Soap), new XElement(Soap + "Body", result)));
            var bytes = Encoding.UTF8.GetBytes(reply.ToString(SaveOptions.DisableFormatting));
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>Runs the operation; its return value, if it has one.</summary>
        private IEnumerable<object> Run(XElement call)
        {
            string Text(string name) => (string)call.Element(Ns + name) ?? string.Empty;
            int Number(string name) => int.Parse(Text(name));

            switch (call.Name.LocalName)
            {
                case "create":
                {
                    var table = Tables.TryGetValue(Text("source"), out var kind) ? kind : throw new InvalidOperationException($"unknown file source {Text("source")}");
                    var id = Convert.ToInt32(Execute(call, $"INSERT INTO {table} (document_name, document_type, size, revision) VALUES (@name, @type, @size, @revision) RETURNING fileid",
                        ("name", Text("name")), ("type", Text("type")), ("size", Number("size")), ("revision", Number("revision"))));
                    Begin(id, Text("server"), Text("database"), Text("user"), Text("source"), Text("name"), Text("type"), Number("size"), Number("revision"));
                    return new object[] { id };
                }
                case "replace":
                {
                    var id = Number("fileId");
                    var source = Stored(id).Source;
                    Execute(call, "UPDATE file SET document_name = @name, document_type = @type, size = @size, revision = @revision, updated = now() WHERE fileid = @fileid",
                        ("name", Text("name")), ("type", Text("type")), ("size", Number("size")), ("revision", Number("revision")), ("fileid", id));
                    Begin(id, Text("server"), Text("database"), Text("user"), source, Text("name"), Text("type"), Number("size"), Number("revision"));
                    return new object[] { id };
                }
                case "append":
                    return new object[] { Append(Number("fileId"), Convert.FromBase64String(Text("data"))) };
                case "appendBase64":
                    return new object[] { Append(Number("fileId"), Convert.FromBase64String(Text("data"))) };
                case "appendFinished":
                {
                    var id = Number("fileId");
                    var transfer = Transfer(id);
                    pending[id].Content = transfer.ToArray();
                    documents[id] = pending[id];
                    transfers.Remove(id);
                    pending.Remove(id);
                    return Array.Empty<object>();
                }
                case "start":
                    return new object[] { Stored(Number("fileId")).Content.Length };
                case "read":
                {
                    var content = Stored(Number("fileId")).Content;
                    var offset = Math.Min(Number("offset"), content.Length);
                    var length = Math.Min(Number("length"), content.Length - offset);
                    return new object[] { Convert.ToBase64String(content, offset, length) };
                }
                case "delete":
                {
                    var id = Number("fileId");
                    Stored(id);
                    Execute(call, "DELETE FROM file WHERE fileid = @fileid", ("fileid", id));
                    documents.Remove(id);
                    return new object[] { true };
                }
                default:
                    throw new InvalidOperationException($"unknown operation {call.Name}");
            }
        }

        /// <summary>Runs one statement in the request's database; its first value, if any.</summary>
        private object Execute(XElement call, string sql, params (string Name, object Value)[] parameters)
        {
            var builder = new NpgsqlConnectionStringBuilder
            {
                Host = (string)call.Element(Ns + "server"), Port = databasePort, Database = (string)call.Element(Ns + "database"),
                Username = (string)call.Element(Ns + "user"), Password = (string)call.Element(Ns + "password"),
            };
            using (var connection = new NpgsqlConnection(builder.ConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                foreach (var (name, value) in parameters)
                    command.Parameters.AddWithValue(name, value);
                return command.ExecuteScalar();
            }
        }

        private void Begin(int id, string server, string database, string user, string source, string name, string type, int size, int revision)
        {
            pending[id] = new Document { Server = server, Database = database, User = user, Source = source, Name = name, Type = type, Size = size, Revision = revision };
            transfers[id] = new MemoryStream();
        }

        private int Append(int id, byte[] data)
        {
            var transfer = Transfer(id);
            transfer.Write(data, 0, data.Length);
            return (int)transfer.Length;
        }

        private MemoryStream Transfer(int id)
            => transfers.TryGetValue(id, out var transfer) ? transfer : throw new InvalidOperationException($"no upload of document {id} was begun");

        private Document Stored(int id)
            => documents.TryGetValue(id, out var document) ? document : throw new InvalidOperationException($"document {id} does not exist");
    }
}
