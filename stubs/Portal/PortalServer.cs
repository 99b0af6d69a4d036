// Stand-in for the web portal on this machine (not the real portal): the SOAP ResBackupService,
// the backup page, the upload handler and the download handler. Backups are kept in
// store/<imei>/<name>.xml and <name>.zip, with each item's zip unpacked into store/<imei>/<name>/.
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using PriviZo.ndUtility;
using PriviZo.Plugin;

namespace PriviZo.Portal
{
    public class PortalServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string store;
        private readonly int limit;

        public PortalServer(string prefix, string store, int limit)
        {
            listener.Prefixes.Add(prefix);
            this.store = Path.GetFullPath(store);
            this.limit = limit;
        }

        public static void Main()
        {
            var settings = ConfigurationManager.AppSettings;
            using (PortalServer server = new PortalServer(settings["prefix"], Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings["store"]), int.Parse(settings["backupLimit"])))
            {
                server.Start();
                Console.WriteLine("Portal stand-in on " + settings["prefix"]);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Start()
        {
            Directory.CreateDirectory(store);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception ex)
                {
                    Reply(context, 500, "text/plain", Encoding.UTF8.GetBytes(ex.Message));
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.ToLowerInvariant();
            var query = context.Request.QueryString;
            if (path.EndsWith("/resbackupservice.asmx"))
            {
                XmlDocument request = new XmlDocument();
                request.Load(context.Request.InputStream);
                XmlNode imei = request.SelectSingleNode("//*[local-name()='imei']");
                bool canBackup = Backups(imei != null ? imei.InnerText : "").Length < limit;
                Reply(context, 200, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                    "<ExistCanBackupResponse xmlns=\"http://tempuri.org/\"><ExistCanBackupResult>" + (canBackup ? "true" : "false") +
                    "</ExistCanBackupResult></ExistCanBackupResponse></soap:Body></soap:Envelope>"));
            }
            else if (path.EndsWith("/backup.aspx"))
            {
                Reply(context, 200, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(Page(query["imei"] ?? "")));
            }
            else if (path.EndsWith("/upload.ashx"))
            {
                string imei = SessionImei(query["sessionid"]);
                if (imei == null)
                {
                    Reply(context, 403, "text/plain", Encoding.UTF8.GetBytes("not signed in"));
                    return;
                }
                Upload(context.Request, Path.Combine(store, imei));
                Reply(context, 200, "text/plain", Encoding.UTF8.GetBytes("OK"));
            }
            else if (path.EndsWith("/download.ashx"))
            {
                string file = query["file"] ?? "";
                foreach (string folder in Directory.GetDirectories(store))
                {
                    if (!file.Contains("..") && File.Exists(Path.Combine(folder, file)))
                    {
                        Reply(context, 200, "application/octet-stream", File.ReadAllBytes(Path.Combine(folder, file)));
                        return;
                    }
                }
                Reply(context, 404, "text/plain", Encoding.UTF8.GetBytes("no such file"));
            }
            else
            {
                Reply(context, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
            }
        }

        private static void Reply(HttpListenerContext context, int status, string contentType, byte[] body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private string[] Backups(string imei)
        {
            string folder = Path.Combine(store, imei);
            return imei.Length > 0 && Directory.Exists(folder) ? Directory.GetFiles(folder, "*.xml") : new string[0];
        }

        /// <summary>The signed-in session of a phone, as the portal's sign-in makes it.</summary>
        private static string Session(string imei)
        {
            string time = DateTime.Now.Ticks.ToString();
            string sign = Util.MD5Encrypt(imei + "@!#" + time + "@!#" + "demo");
            return Util.UrlIncrypt(string.Format("imei={0}&time={1}&name=demo&sign={2}", imei, time, sign));
        }

        /// <summary>The IMEI of a correctly signed session, else null.</summary>
        private static string SessionImei(string session)
        {
            if (string.IsNullOrEmpty(Util.GetUserNameFromSessionID(session)))
            {
                return null;
            }
            foreach (string pair in Util.UrlDecrypt(session).Split('&'))
            {
                if (pair.StartsWith("imei=") && pair.Length > 5)
                {
                    return Common.GetLegalWinName(pair.Substring(5));
                }
            }
            return null;
        }

        /// <summary>
        /// The backup page: the session, a link that starts a backup, one that uploads the backup
        /// just made, and the restore links of each stored backup and of each of its items.
        /// </summary>
        private string Page(string imei)
        {
            string session = Session(imei);
            StringBuilder html = new StringBuilder("<html><body>\n");
            html.AppendFormat("<input type=\"hidden\" id=\"viewstate\" value=\"{0}\" />\n", session);
            html.Append("<p><a id=\"create\" href=\"Backup.aspx?action=create&url=\">New backup</a></p>\n");
            html.AppendFormat("<p><a id=\"upload\" href=\"Backup.aspx?action=upload&sessionid={0}\">Upload</a></p>\n<table>\n", session);
            foreach (string xml in Backups(imei))
            {
                string name = Path.GetFileNameWithoutExtension(xml);
                DataSet info = new DataSet();
                info.ReadXml(xml);
                DataRow backup = info.Tables["backupinfo"].Rows[0];
                html.AppendFormat("<tr><td>{0} {1}</td><td><a href=\"Backup.aspx?action=restore&url=Download.ashx?file={2}.zip&infourl=Download.ashx?file={2}.xml\">Restore</a></td></tr>\n",
                    backup["date"], WebUtility.HtmlEncode(backup["description"].ToString()), name);
                foreach (DataRow item in info.Tables["iteminfo"].Rows)
                {
                    html.AppendFormat("<tr><td>{0}</td><td><a href=\"Backup.aspx?action=restoreItem&url=Download.ashx?file={1}/{2}&zipName={2}&device={3}&crossPhone={4}&crossVersion={5}\">Restore item</a></td></tr>\n",
                        item["name"], name, item["file"], backup["device"], item["CrossPhone"], item["CrossVersion"]);
                }
            }
            html.Append("</table>\n<script>if (location.search.indexOf('t=') >= 0) location.href = document.getElementById('upload').href;</script>\n</body></html>");
            return html.ToString();
        }

        /// <summary>Stores the file of a multipart upload; a backup's zip also gets its items unpacked.</summary>
        private static void Upload(HttpListenerRequest request, string folder)
        {
            byte[] body;
            using (MemoryStream memory = new MemoryStream())
            {
                request.InputStream.CopyTo(memory);
                body = memory.ToArray();
            }
            string text = Encoding.GetEncoding(28591).GetString(body);
            string boundary = "--" + request.ContentType.Substring(request.ContentType.IndexOf("boundary=") + 9);
            int nameAt = text.IndexOf("filename=\"");
            if (nameAt < 0)
            {
                throw new InvalidDataException("no file in the upload");
            }
            string fileName = Path.GetFileName(text.Substring(nameAt + 10, text.IndexOf('"', nameAt + 10) - nameAt - 10));
            int start = text.IndexOf("\r\n\r\n", nameAt) + 4;
            int end = text.IndexOf("\r\n" + boundary, start);
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, fileName);
            using (FileStream stream = File.Create(file))
            {
                stream.Write(body, start, end - start);
            }
            if (fileName.EndsWith(".zip"))
            {
                new FastZip().ExtractZip(file, Path.Combine(folder, Path.GetFileNameWithoutExtension(fileName)), null);
            }
        }
    }
}
