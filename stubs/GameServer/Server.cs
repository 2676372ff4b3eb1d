// Stand-in for the game's server and its download server (http://server.example:88): an HttpListener
// on 127.0.0.1 and a free port that answers the game's requests from its data folder
// (GameServerData/ beside the program, from stubs/GameServer/data/).
//
// Routes (any path prefix before /logic/ is accepted, with or without ".php"; the form comes as a
// POST body, url-encoded or multipart, or in the query string):
//   /logic/getGameConfig  -> {"Result":true,"Message":<ConfigFile>}; notice titles/contents and the
//                            service text are sent in Base64; an empty ResDownloadUrl becomes Url.
//   /logic/getCodeReward  -> Code looked up in GiftCodes.json: {"Result":true,"Message":
//                            {"ExchangeItems":[{"Type","Id","Num"}...]}}; an empty or unknown code
//                            answers {"Result":false,"Message":{"ErrorCode":"code_error"}}, a code
//                            this Uid already redeemed "code_received". The redeemed codes are kept
//                            ("Uid Code" a line) in GameServerCodes.txt beside the game's save (the
//                            folder of PROGRAM_DATA, else save/ under the working folder), so they
//                            outlast a run and a fresh save starts with none.
//   GET /<Dir>/AssetsList.xml -> the list of the files in res/<Dir>/ (Name, Size, MD5), built live.
//   GET /<Dir>/<Name>         -> the file res/<Dir>/<Name>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Xml;

namespace GameServer
{
    public static class Server
    {
        /// <summary>The server's base URL with a trailing slash, e.g. http://127.0.0.1:5123/.</summary>
        public static string Url { get; private set; }

        /// <summary>The folder the answers are read from.</summary>
        public static string DataFolder = Path.Combine(AppContext.BaseDirectory, "GameServerData");

        /// <summary>
        /// The game configuration file answered by getGameConfig: a name in DataFolder or a full path.
        /// Environment variable GAMESERVER_CONFIG, else GameConfig.json. Read on every request.
        /// </summary>
        public static string ConfigFile = Environment.GetEnvironmentVariable("GAMESERVER_CONFIG") ?? "GameConfig.json";

        private const string GiftCodesFile = "GiftCodes.json";
        private const string RedeemedFile = "GameServerCodes.txt";
        private const string ResFolder = "res";
        private const string AssetsListName = "AssetsList.xml";

        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private static readonly object sync = new object();
        private static HttpListener listener;
        private static Thread thread;

        public static void Start()
        {
            lock (sync)
            {
                if (listener != null)
                {
                    return;
                }

                // A free port is taken from the system; another process may grab it between the
                // probe and the listener's start, so a few tries are made.
                for (int attempt = 0; ; attempt++)
                {
                    int port = FreePort();
                    HttpListener candidate = new HttpListener();
                    candidate.Prefixes.Add("http://127.0.0.1:" + port + "/");
                    try
                    {
                        candidate.Start();
                    }
                    catch (HttpListenerException)
                    {
                        candidate.Close();
                        if (attempt >= 4)
                        {
                            throw;
                        }
                        continue;
                    }

                    listener = candidate;
                    Url = "http://127.0.0.1:" + port + "/";
                    break;
                }

                HttpListener current = listener;
                thread = new Thread(() => Serve(current));
                thread.IsBackground = true;
                thread.Name = "GameServer";
                thread.Start();
            }
        }

        public static void Stop()
        {
            Thread oldThread;
            lock (sync)
            {
                if (listener == null)
                {
                    return;
                }
                listener.Close();
                listener = null;
                oldThread = thread;
                thread = null;
                Url = null;
            }
            oldThread.Join(2000);
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static void Serve(HttpListener current)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = current.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }

                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("[server] " + context.Request.Url.AbsolutePath + " failed: " + e.Message);
                    try
                    {
                        Send(context, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            while (path.Contains("//"))
            {
                path = path.Replace("//", "/");
            }
            if (path.EndsWith(".php", StringComparison.OrdinalIgnoreCase))
            {
                path = path.Substring(0, path.Length - 4);
            }

            int logic = path.IndexOf("/logic/", StringComparison.Ordinal);
            if (logic >= 0)
            {
                string action = path.Substring(logic + "/logic/".Length);
                Dictionary<string, string> form = ReadForm(context.Request);
                Console.Error.WriteLine("[server] " + context.Request.HttpMethod + " /logic/" + action);
                if (action == "getGameConfig")
                {
                    SendJson(context, GameConfig());
                }
                else if (action == "getCodeReward")
                {
                    SendJson(context, CodeReward(form));
                }
                else
                {
                    Send(context, 404, "text/plain", Encoding.UTF8.GetBytes("unknown request"));
                }
                return;
            }

            Console.Error.WriteLine("[server] " + context.Request.HttpMethod + " " + path);
            ServeResource(context, path.TrimStart('/'));
        }

        #region logic
        private static JsonObject GameConfig()
        {
            string file = Path.IsPathRooted(ConfigFile) ? ConfigFile : Path.Combine(DataFolder, ConfigFile);
            JsonObject config = JsonNode.Parse(File.ReadAllText(file)).AsObject();

            // Transport encoding the game expects: Base64 of UTF-8 text.
            JsonArray notices = config["Notices"] as JsonArray;
            if (notices != null)
            {
                foreach (JsonNode notice in notices)
                {
                    EncodeField(notice.AsObject(), "Title");
                    EncodeField(notice.AsObject(), "Content");
                }
            }
            JsonObject service = config["Service"] as JsonObject;
            if (service != null)
            {
                EncodeField(service, "Content");
            }

            string resUrl = config["ResDownloadUrl"] != null ? (string)config["ResDownloadUrl"] : null;
            if (string.IsNullOrEmpty(resUrl))
            {
                config["ResDownloadUrl"] = Url;
            }

            return Answer(true, config);
        }

        private static JsonObject CodeReward(Dictionary<string, string> form)
        {
            string code = Field(form, "Code").Trim();
            string uid = Field(form, "Uid");

            JsonObject codes = JsonNode.Parse(File.ReadAllText(Path.Combine(DataFolder, GiftCodesFile))).AsObject();
            JsonNode items = null;
            foreach (KeyValuePair<string, JsonNode> entry in codes)
            {
                if (code.Length > 0 && string.Equals(entry.Key, code, StringComparison.OrdinalIgnoreCase))
                {
                    code = entry.Key;
                    items = entry.Value;
                    break;
                }
            }
            if (items == null)
            {
                return Error("code_error");
            }

            lock (sync)
            {
                string folder = Environment.GetEnvironmentVariable("PROGRAM_DATA");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Directory.GetCurrentDirectory(), "save");
                }
                Directory.CreateDirectory(folder);
                string file = Path.Combine(folder, RedeemedFile);
                string record = uid + " " + code;
                if (File.Exists(file) && Array.IndexOf(File.ReadAllLines(file), record) >= 0)
                {
                    return Error("code_received");
                }
                File.AppendAllText(file, record + Environment.NewLine);
            }

            JsonObject message = new JsonObject();
            message["ExchangeItems"] = items.DeepClone();
            return Answer(true, message);
        }

        private static JsonObject Error(string errorCode)
        {
            JsonObject message = new JsonObject();
            message["ErrorCode"] = errorCode;
            return Answer(false, message);
        }

        private static JsonObject Answer(bool result, JsonObject message)
        {
            JsonObject answer = new JsonObject();
            answer["Result"] = result;
            answer["Message"] = message;
            return answer;
        }

        private static void EncodeField(JsonObject obj, string name)
        {
            JsonNode value = obj[name];
            if (value != null)
            {
                obj[name] = Convert.ToBase64String(Encoding.UTF8.GetBytes((string)value));
            }
        }

        private static string Field(Dictionary<string, string> form, string name)
        {
            string value;
            return form.TryGetValue(name, out value) && value != null ? value : string.Empty;
        }
        #endregion

        #region resources
        private static void ServeResource(HttpListenerContext context, string relative)
        {
            string root = Path.GetFullPath(Path.Combine(DataFolder, ResFolder));
            string full = Path.GetFullPath(Path.Combine(root, relative));
            if (!full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal))
            {
                Send(context, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
                return;
            }

            if (Path.GetFileName(full) == AssetsListName)
            {
                Send(context, 200, "text/xml", Encoding.UTF8.GetBytes(AssetsList(Path.GetDirectoryName(full))));
            }
            else if (File.Exists(full))
            {
                Send(context, 200, "application/octet-stream", File.ReadAllBytes(full));
            }
            else
            {
                Send(context, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
            }
        }

        private static string AssetsList(string folder)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("AssetsList");
            doc.AppendChild(root);

            if (Directory.Exists(folder))
            {
                string[] files = Directory.GetFiles(folder);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    string name = Path.GetFileName(file);
                    if (name == AssetsListName)
                    {
                        continue;
                    }
                    XmlElement asset = doc.CreateElement("Asset");
                    asset.SetAttribute("Name", name);
                    asset.SetAttribute("Size", new FileInfo(file).Length.ToString());
                    asset.SetAttribute("MD5", Md5(file));
                    root.AppendChild(asset);
                }
            }
            return doc.OuterXml;
        }

        private static string Md5(string file)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream stream = File.OpenRead(file))
            {
                return Convert.ToHexString(md5.ComputeHash(stream)).ToLowerInvariant();
            }
        }
        #endregion

        #region http
        private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            AddUrlEncoded(form, request.Url.Query.TrimStart('?'));

            if (!request.HasEntityBody)
            {
                return form;
            }

            string body;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            string contentType = request.ContentType ?? string.Empty;
            int boundaryAt = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) && boundaryAt >= 0)
            {
                AddMultipart(form, body, contentType.Substring(boundaryAt + "boundary=".Length).Trim('"'));
            }
            else
            {
                AddUrlEncoded(form, body);
            }
            return form;
        }

        private static void AddUrlEncoded(Dictionary<string, string> form, string text)
        {
            foreach (string pair in text.Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
                form[Unescape(key)] = Unescape(value);
            }
        }

        private static string Unescape(string text)
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }

        private static void AddMultipart(Dictionary<string, string> form, string body, string boundary)
        {
            foreach (string part in body.Split(new string[] { "--" + boundary }, StringSplitOptions.None))
            {
                int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (headerEnd < 0)
                {
                    continue;
                }
                string headers = part.Substring(0, headerEnd);
                int nameAt = headers.IndexOf("name=\"", StringComparison.OrdinalIgnoreCase);
                if (nameAt < 0)
                {
                    continue;
                }
                nameAt += "name=\"".Length;
                string name = headers.Substring(nameAt, headers.IndexOf('"', nameAt) - nameAt);
                string value = part.Substring(headerEnd + 4);
                if (value.EndsWith("\r\n", StringComparison.Ordinal))
                {
                    value = value.Substring(0, value.Length - 2);
                }
                form[name] = value;
            }
        }

        private static void SendJson(HttpListenerContext context, JsonObject json)
        {
            Send(context, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(json.ToJsonString(JsonOptions)));
        }

        private static void Send(HttpListenerContext context, int status, string contentType, byte[] body)
        {
            HttpListenerResponse response = context.Response;
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.OutputStream.Close();
        }
        #endregion
    }
}
