// Stand-in for the school portal that NetworkManager talks to (the portal server can't be had here): a plain web server
// on loopback answering the game API under /api/ with form posts, as NetworkManager sends them, and JSON replies
// {"code": 1, ...} (-1 with "error" when refused):
//   game/login     loginId, loginPw        -> data.uuid of the account (the first login with an ID makes the account)
//   game/userInfo  gameNo, uuid            -> data {userNo, uuid, userId, isGuest}, firstLogin (the user's first time in
//                                             the game); a uuid the portal has not seen is a new user
//   game/prog/save userNo, gameNo, object  -> kept in the user's progress (also grade, stageNum, level)
//   game/over      userNo, gameNo, uuid    -> the user's play end time kept
//   mc/save        userNo, gameNo, file    -> the uploaded file kept (multipart)
//   mc/download    userNo, gameNo          -> the bytes kept, or 404 {"code": -1} when nothing was uploaded
// What it keeps (users, progress, uploads) lives in files in its folder, so a later run of the portal has it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace SchoolPortal
{
    public sealed class PortalServer : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();

        public readonly int Port;
        public readonly string Folder;

        /// <summary>Each request as "path field=value ..." (files as their length), in arrival order (lock it to read it).</summary>
        public readonly List<string> Requests = new List<string>();

        public string Url => "http://127.0.0.1:" + Port;

        public PortalServer(int port, string folder)
        {
            Port = port;
            Folder = folder;
            Directory.CreateDirectory(Folder);
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            _ = Task.Run(serve);
        }

        public void Dispose()
        {
            try { _listener.Close(); } catch (ObjectDisposedException) { }
        }

        async Task serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await _listener.GetContextAsync().ConfigureAwait(false); }
                catch (Exception) { return; }
                _ = Task.Run(() => answer(context));
            }
        }

        void answer(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                byte[] body;
                using (var read = new MemoryStream())
                {
                    context.Request.InputStream.CopyTo(read);
                    body = read.ToArray();
                }
                var form = parseForm(context.Request.ContentType ?? "", body);
                string path = context.Request.Url.AbsolutePath.TrimStart('/');
                if (path.StartsWith("api/")) path = path.Substring(4);
                lock (Requests)
                {
                    Requests.Add(path + string.Concat(form.Select(f => " " + f.Key + "=" + (f.Value is byte[] b ? b.Length + " bytes" : f.Value))));
                    var (status, reply, type) = route(path, form);
                    response.StatusCode = status;
                    response.ContentType = type;
                    response.OutputStream.Write(reply, 0, reply.Length);
                }
            }
            catch (Exception e)
            {
                response.StatusCode = 500;
                var reply = json(new Dictionary<string, object> { { "code", -1 }, { "error", e.Message } });
                response.OutputStream.Write(reply, 0, reply.Length);
            }
            finally
            {
                response.Close();
            }
        }

        (int, byte[], string) route(string path, Dictionary<string, object> form)
        {
            string text(string key) => form.TryGetValue(key, out var v) ? v as string ?? "" : "";
            var users = loadUsers();
            switch (path)
            {
                case "game/login":
                {
                    string id = text("loginId"), password = text("loginPw");
                    var user = users.FirstOrDefault(u => u.UserId == id);
                    if (user == null)
                    {
                        user = newUser(users, Guid.NewGuid().ToString("N"), id);
                        user.Password = password;
                        saveUsers(users);
                    }
                    else if (user.Password != password)
                        return ok(-1, new Dictionary<string, object> { { "error", "아이디 또는 비밀번호가 맞지 않습니다." } });
                    return ok(1, new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "uuid", user.Uuid } } } });
                }
                case "game/userInfo":
                {
                    string uuid = text("uuid");
                    if (uuid == "")
                        return ok(-1, new Dictionary<string, object> { { "error", "로그인 정보가 없습니다." } });
                    var user = users.FirstOrDefault(u => u.Uuid == uuid) ?? newUser(users, uuid, null);
                    string game = text("gameNo");
                    bool first = !user.Games.Contains(game);
                    user.Games.Add(game);
                    saveUsers(users);
                    return ok(1, new Dictionary<string, object>
                    {
                        { "firstLogin", first },
                        { "data", new Dictionary<string, object> { { "userNo", user.UserNo }, { "uuid", user.Uuid }, { "userId", user.UserId }, { "isGuest", false } } },
                    });
                }
                case "game/prog/save":
                    File.AppendAllText(fileOf("progress", form, ".txt"), string.Join(" ", form.Select(f => f.Key + "=" + f.Value)) + "\n");
                    return ok(1, null);
                case "game/over":
                    File.WriteAllText(fileOf("over", form, ".txt"), DateTime.Now.ToString("o", CultureInfo.InvariantCulture));
                    return ok(1, null);
                case "mc/save":
                    if (!(form.TryGetValue("file", out var file) && file is byte[] bytes))
                        return ok(-1, new Dictionary<string, object> { { "error", "no file" } });
                    File.WriteAllBytes(fileOf("save", form, ".dat"), bytes);
                    return ok(1, null);
                case "mc/download":
                {
                    string saved = fileOf("save", form, ".dat");
                    if (!File.Exists(saved))
                        return (404, json(new Dictionary<string, object> { { "code", -1 }, { "error", "no save" } }), "application/json");
                    return (200, File.ReadAllBytes(saved), "application/octet-stream");
                }
                default:
                    return (404, json(new Dictionary<string, object> { { "code", -1 }, { "error", "unknown path " + path } }), "application/json");
            }
        }

        string fileOf(string kind, Dictionary<string, object> form, string extension)
        {
            string part(string key) => form.TryGetValue(key, out var v) && v is string s && s != "" ? Uri.EscapeDataString(s) : "none";
            return Path.Combine(Folder, kind + "-" + part("gameNo") + "-" + part("userNo") + extension);
        }

        static (int, byte[], string) ok(int code, Dictionary<string, object> fields)
        {
            var reply = new Dictionary<string, object> { { "code", code } };
            if (fields != null)
                foreach (var f in fields) reply[f.Key] = f.Value;
            return (200, json(reply), "application/json");
        }

        // ---- users: one line each, "userNo uuid userId password games" (games comma separated) ----

        class User
        {
            public int UserNo;
            public string Uuid, UserId, Password = "";
            public HashSet<string> Games = new HashSet<string>();
        }

        string usersFile => Path.Combine(Folder, "users.txt");

        List<User> loadUsers()
        {
            if (!File.Exists(usersFile)) return new List<User>();
            return File.ReadAllLines(usersFile).Where(l => l != "").Select(l => l.Split('\t')).Select(p => new User
            {
                UserNo = int.Parse(p[0], CultureInfo.InvariantCulture),
                Uuid = p[1],
                UserId = p[2],
                Password = p[3],
                Games = new HashSet<string>(p[4].Split(',', StringSplitOptions.RemoveEmptyEntries)),
            }).ToList();
        }

        void saveUsers(List<User> users)
        {
            File.WriteAllLines(usersFile, users.Select(u => string.Join("\t", u.UserNo.ToString(CultureInfo.InvariantCulture), u.Uuid, u.UserId, u.Password, string.Join(",", u.Games))));
        }

        static User newUser(List<User> users, string uuid, string userId)
        {
            int number = users.Count == 0 ? 1 : users.Max(u => u.UserNo) + 1;
            var user = new User { UserNo = number, Uuid = uuid, UserId = userId ?? "student" + number };
            users.Add(user);
            return user;
        }

        // ---- forms: url-encoded or multipart (a part with a file name is kept as bytes) ----

        static Dictionary<string, object> parseForm(string contentType, byte[] body)
        {
            var form = new Dictionary<string, object>();
            if (contentType.StartsWith("multipart/form-data"))
            {
                string boundary = contentType.Substring(contentType.IndexOf("boundary=", StringComparison.Ordinal) + 9).Trim('"');
                byte[] mark = Encoding.ASCII.GetBytes("--" + boundary);
                int at = indexOf(body, mark, 0);
                while (at >= 0)
                {
                    int start = at + mark.Length;
                    if (start + 2 <= body.Length && body[start] == '-' && body[start + 1] == '-') break;
                    start += 2;
                    int headerEnd = indexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                    int next = indexOf(body, mark, headerEnd);
                    if (headerEnd < 0 || next < 0) break;
                    string headers = Encoding.UTF8.GetString(body, start, headerEnd - start);
                    var data = new byte[next - 2 - (headerEnd + 4)];
                    Array.Copy(body, headerEnd + 4, data, 0, data.Length);
                    string name = headerValue(headers, "name");
                    if (name != null)
                        form[name] = headerValue(headers, "filename") != null ? data : (object)Encoding.UTF8.GetString(data);
                    at = next;
                }
            }
            else
            {
                foreach (var pair in Encoding.UTF8.GetString(body).Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = pair.IndexOf('=');
                    string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                    form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
                }
            }
            return form;
        }

        static string headerValue(string headers, string key)
        {
            string find = " " + key + "=\"";
            int at = headers.IndexOf(find, StringComparison.Ordinal);
            if (at < 0) return null;
            at += find.Length;
            return headers.Substring(at, headers.IndexOf('"', at) - at);
        }

        static int indexOf(byte[] data, byte[] find, int from)
        {
            if (from < 0) return -1;
            for (int i = from; i <= data.Length - find.Length; i++)
            {
                int j = 0;
                while (j < find.Length && data[i + j] == find[j]) j++;
                if (j == find.Length) return i;
            }
            return -1;
        }

        // ---- JSON of the replies (numbers, booleans, strings and nested objects) ----

        static byte[] json(Dictionary<string, object> value) => Encoding.UTF8.GetBytes(write(value));

        static string write(object value)
        {
            switch (value)
            {
                case null: return "null";
                case bool b: return b ? "true" : "false";
                case int i: return i.ToString(CultureInfo.InvariantCulture);
                case string s: return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r") + "\"";
                case Dictionary<string, object> d: return "{" + string.Join(",", d.Select(p => write(p.Key) + ":" + write(p.Value))) + "}";
                default: return write(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }
    }
}
