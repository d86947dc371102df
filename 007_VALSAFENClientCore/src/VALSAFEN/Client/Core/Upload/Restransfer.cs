using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using VALSAFEN.Client.Core.Engine.Events;
using VALSAFEN.Client.Core.Exceptions;

namespace VALSAFEN.Client.Core.Upload
{
    /// <summary>
    /// Moves file data to and from the account's upload server over plain HTTP(S):
    /// an upload is sent in chunks (PUT restransfer/chunk, several at a time) and closed with
    /// POST restransfer/finish, which checks size and CRC and names where the service keeps it;
    /// GET restransfer/file returns stored data. Registering an upload as a file version is the
    /// backup server's part (IProtectSvc).
    /// </summary>
    public class Restransfer
    {
        public const int ChunkSize = 4 * 1024 * 1024;

        private readonly string baseUrl;

        public Restransfer(string login, string uploadServerName, bool useSsl)
        {
            if (string.IsNullOrEmpty(login))
                throw new ArgumentNullException(nameof(login));
            if (string.IsNullOrEmpty(uploadServerName))
                throw new ArgumentNullException(nameof(uploadServerName));

            Login = login;
            UploadServerName = uploadServerName;
            UseSsl = useSsl;
            // A server name given with its scheme (http://127.0.0.1:8080) is taken as it is.
            baseUrl = (uploadServerName.Contains("://") ? uploadServerName : (useSsl ? "https://" : "http://") + uploadServerName)
                .TrimEnd('/') + "/restransfer/";
        }

        public string Login { get; }

        public string UploadServerName { get; }

        public bool UseSsl { get; }

        public string UserAgent { get; set; }

        /// <summary>Time allowed for one request, in milliseconds.</summary>
        public int Timeout { get; set; } = 600000;

        /// <summary>
        /// Uploads length bytes of data, up to parallelChunks chunks at a time, advancing progress
        /// as chunks arrive. Throws SizeMismatchException when the service got other data than sent.
        /// </summary>
        public UploadedFile Upload(Stream data, long length, ProgressItem progress, int parallelChunks, CancellationToken token)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            var id = Guid.NewGuid().ToString("N");
            var crc = new Crc32();
            var tasks = new List<Task>();
            using (var slots = new SemaphoreSlim(Math.Max(1, parallelChunks)))
            {
                try
                {
                    for (long offset = 0; offset < length; offset += ChunkSize)
                    {
                        var buffer = new byte[(int)Math.Min(ChunkSize, length - offset)];
                        ReadExactly(data, buffer);
                        crc.Append(buffer, 0, buffer.Length);

                        slots.Wait(token);
                        // A chunk that failed stops the reading of further chunks.
                        var failed = tasks.FirstOrDefault(t => t.IsFaulted || t.IsCanceled);
                        if (failed != null)
                        {
                            slots.Release();
                            break;
                        }

                        var chunkOffset = offset;
                        tasks.Add(Task.Run(() =>
                        {
                            try
                            {
                                Send("PUT", "chunk", Query("id", id, "offset", chunkOffset), buffer, token);
                                progress?.Advance(buffer.Length);
                            }
                            finally
                            {
                                slots.Release();
                            }
                        }));
                    }
                }
                finally
                {
                    // Waits for the chunks in flight before the semaphore goes away.
                    try { Task.WaitAll(tasks.ToArray()); } catch (AggregateException) { }
                }
            }

            token.ThrowIfCancellationRequested();
            var error = tasks.Where(t => t.IsFaulted).Select(t => t.Exception.InnerException).FirstOrDefault();
            if (error != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();

            string answer;
            try
            {
                answer = Send("POST", "finish", Query("id", id, "size", length, "crc", crc.Value), new byte[0], token);
            }
            catch (WebException e) when ((e.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Conflict)
            {
                throw new SizeMismatchException(ReadError(e));
            }

            var lines = answer.Split('\n');
            return new UploadedFile(lines[0].Trim(), lines.Length > 1 ? lines[1].Trim() : string.Empty, length, crc.Value);
        }

        /// <summary>Writes the stored data at the service's folder and name to output.</summary>
        public void Download(string serverFolderPath, string serverFileName, Stream output, ProgressItem progress, CancellationToken token)
        {
            if (output == null)
                throw new ArgumentNullException(nameof(output));

            var request = NewRequest("GET", "file", Query("folder", serverFolderPath, "name", serverFileName));
            using (token.Register(request.Abort))
            {
                try
                {
                    using (var response = request.GetResponse())
                    using (var stream = response.GetResponseStream())
                    {
                        var buffer = new byte[81920];
                        int n;
                        while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            token.ThrowIfCancellationRequested();
                            output.Write(buffer, 0, n);
                            progress?.Advance(n);
                        }
                    }
                }
                catch (WebException) when (token.IsCancellationRequested)
                {
                    throw new OperationCanceledException(token);
                }
            }
        }

        private string Send(string method, string action, string query, byte[] body, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            var request = NewRequest(method, action, query);
            request.ContentType = "application/octet-stream";
            request.ContentLength = body.Length;
            using (token.Register(request.Abort))
            {
                try
                {
                    using (var stream = request.GetRequestStream())
                        stream.Write(body, 0, body.Length);
                    using (var response = request.GetResponse())
                    using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        return reader.ReadToEnd();
                }
                catch (WebException) when (token.IsCancellationRequested)
                {
                    throw new OperationCanceledException(token);
                }
            }
        }

        private HttpWebRequest NewRequest(string method, string action, string query)
        {
            var request = (HttpWebRequest)WebRequest.Create(baseUrl + action + "?login=" + Uri.EscapeDataString(Login) + query);
            request.Method = method;
            request.Timeout = Timeout;
            request.ReadWriteTimeout = Timeout;
            request.KeepAlive = true;
            // Chunks and files go up side by side; the framework's default of two connections per
            // server would queue them.
            if (request.ServicePoint.ConnectionLimit < 16)
                request.ServicePoint.ConnectionLimit = 16;
            if (!string.IsNullOrEmpty(UserAgent))
                request.UserAgent = UserAgent;
            return request;
        }

        private static string Query(params object[] pairs)
        {
            var sb = new StringBuilder();
            for (int i = 0; i + 1 < pairs.Length; i += 2)
                sb.Append('&').Append(pairs[i]).Append('=').Append(Uri.EscapeDataString(Convert.ToString(pairs[i + 1], System.Globalization.CultureInfo.InvariantCulture)));
            return sb.ToString();
        }

        private static string ReadError(WebException e)
        {
            try
            {
                using (var reader = new StreamReader(e.Response.GetResponseStream(), Encoding.UTF8))
                    return reader.ReadToEnd();
            }
            catch (Exception)
            {
                return e.Message;
            }
        }

        private static void ReadExactly(Stream stream, byte[] buffer)
        {
            var read = 0;
            while (read < buffer.Length)
            {
                var n = stream.Read(buffer, read, buffer.Length - read);
                if (n == 0)
                    throw new EndOfStreamException("The data to upload ended early.");
                read += n;
            }
        }
    }

    /// <summary>Where the service keeps uploaded data, as the protect registration names it.</summary>
    public class UploadedFile
    {
        public UploadedFile(string serverFolderPath, string serverFileName, long size, int crc)
        {
            ServerFolderPath = serverFolderPath;
            ServerFileName = serverFileName;
            Size = size;
            Crc = crc;
        }

        public string ServerFolderPath { get; }
        public string ServerFileName { get; }
        public long Size { get; }
        public int Crc { get; }
    }
}
