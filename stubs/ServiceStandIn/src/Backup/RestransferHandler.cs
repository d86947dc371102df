// Stand-in for the online backup service: the upload server's file data transfer (what the client's
// Restransfer sends): PUT restransfer/chunk?login&id&offset (one chunk), POST restransfer/finish?login&id&size&crc
// (answers "<server folder>\n<server file name>", 409 when size or CRC differ), GET restransfer/file?login&folder&name.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using ServiceStandIn.Hosting;

namespace ServiceStandIn.Backup
{
    public sealed class RestransferHandler : IRawHandler
    {
        private const string Prefix = "/restransfer/";
        private readonly FileStore _store;
        private readonly StandInLog _log;

        public RestransferHandler(FileStore store, StandInLog log)
        {
            _store = store;
            _log = log;
        }

        public bool TryHandle(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath;
            if (!path.StartsWith(Prefix, StringComparison.OrdinalIgnoreCase))
                return false;

            var action = path.Substring(Prefix.Length).TrimEnd('/').ToLowerInvariant();
            var query = request.QueryString;
            var login = query["login"];
            if (string.IsNullOrEmpty(login))
            {
                Answer(context.Response, 400, "login is missing");
                return true;
            }

            if (action == "chunk" && request.HttpMethod == "PUT")
            {
                _store.WriteChunk(login, query["id"], long.Parse(query["offset"], CultureInfo.InvariantCulture), request.InputStream);
                Answer(context.Response, 200, "ok");
            }
            else if (action == "finish" && request.HttpMethod == "POST")
            {
                string error;
                var stored = _store.FinishUpload(login, query["id"], long.Parse(query["size"], CultureInfo.InvariantCulture),
                    int.Parse(query["crc"], CultureInfo.InvariantCulture), out error);
                if (stored == null)
                {
                    _log.Info("Upload of {0} refused: {1}", login, error);
                    Answer(context.Response, 409, error);
                }
                else
                {
                    _log.Info("Upload of {0} received: {1} bytes as {2}/{3}", login, query["size"], stored.Item1, stored.Item2);
                    Answer(context.Response, 200, stored.Item1 + "\n" + stored.Item2);
                }
            }
            else if (action == "file" && request.HttpMethod == "GET")
            {
                var file = _store.DataPath(login, query["folder"], query["name"]);
                if (file == null || !File.Exists(file))
                {
                    Answer(context.Response, 404, "No such file");
                    return true;
                }
                var response = context.Response;
                response.StatusCode = 200;
                response.ContentType = "application/octet-stream";
                using (var data = File.OpenRead(file))
                {
                    response.ContentLength64 = data.Length;
                    data.CopyTo(response.OutputStream);
                }
                response.Close();
                _log.Info("Download of {0}: {1}/{2}", login, query["folder"], query["name"]);
            }
            else
            {
                Answer(context.Response, 404, "Unknown transfer request");
            }
            return true;
        }

        internal static void Answer(HttpListenerResponse response, int status, string text)
        {
            var body = Encoding.UTF8.GetBytes(text ?? string.Empty);
            response.StatusCode = status;
            response.ContentType = "text/plain; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
