/*
 * Moves file data to and from the upload server. Upload reads the stream in order on the calling
 * thread, feeds each chunk to the CRC and sends it on the thread pool, with a semaphore capping
 * how many chunks are in flight. After every chunk has ended it posts the total size and CRC to
 * finish. Send and Download both go through NewRequest, which builds each URL with the login and
 * the query from Query, and a cancelled token aborts the open request.
 */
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
    /// File data to and from the upload server over HTTP(S): an upload goes in chunks (PUT
    /// restransfer/chunk, several at a time) closed by POST restransfer/finish, which checks size
    /// and CRC and answers where the data is kept; GET restransfer/file returns kept data.
    /// </summary>
    public class Restransfer
    {
        /// <summary>
        /// Every chunk is 4 MiB except the last: a 10 MiB upload sends offsets 0, 4194304 and
        /// 8388608, and the last chunk holds 2 MiB.
        /// </summary>
        public const int ChunkSize = 4 * 1024 * 1024;

        private readonly string baseUrl;

        public Restransfer(string login, string uploadServerName, bool useSsl)
        {
            if (string.IsNullOrEmpty(uploadServerName)) throw new ArgumentNullException(nameof(uploadServerName));
            Login = login ?? throw new ArgumentNullException(nameof(login));
            // The base ends with "/restransfer/", so an action name such as "chunk" is appended as
            // it is.
            baseUrl = Web.WebBinding.ToUrl(uploadServerName, useSsl) + "/restransfer/";
        }

        public string Login { get; }

        public string UserAgent { get; set; }

        /// <summary>
        /// Uploads length bytes of data, parallelChunks chunks at a time. Throws
        /// SizeMismatchException when the server got other data than was sent.
        /// </summary>
        public UploadedFile Upload(Stream data, long length, ProgressItem progress, int parallelChunks, CancellationToken token)
        {
            // The id ties all chunks of this upload to its finish call, so concurrent uploads of
            // the same login stay apart.
            var id = Guid.NewGuid().ToString("N");
            var crc = new Crc32();
            var tasks = new List<Task>();
            // A parallelChunks of 0 or less still lets one chunk go at a time.
            using (var slots = new SemaphoreSlim(Math.Max(1, parallelChunks)))
            {
                try
                {
                    // A failed chunk stops the reading of the next ones.
                    for (long offset = 0; offset < length && !tasks.Any(t => t.IsFaulted); offset += ChunkSize)
                    {
                        // The cast is in range because the size is at most ChunkSize. Each chunk
                        // gets its own buffer because the tasks of earlier chunks may still be
                        // sending theirs.
                        var buffer = new byte[(int)Math.Min(ChunkSize, length - offset)];
                        // Read may return fewer bytes than asked, so this loops until the buffer
                        // is full; a stream that ends before length throws EndOfStreamException.
                        for (int read = 0, n; read < buffer.Length; read += n)
                            if ((n = data.Read(buffer, read, buffer.Length - read)) == 0)
                                throw new EndOfStreamException();
                        // The CRC is fed here in reading order, so chunks that finish out of order
                        // do not change it.
                        crc.Append(buffer, 0, buffer.Length);
                        // Blocks reading until a slot is free; a cancelled token throws
                        // OperationCanceledException here.
                        slots.Wait(token);
                        // The query is built before the lambda because the loop's offset variable
                        // is shared by all iterations and would have moved on by the time the task
                        // runs.
                        var query = Query("id", id, "offset", offset);
                        tasks.Add(Task.Run(() =>
                        {
                            try
                            {
                                Send("PUT", "chunk", query, buffer, token);
                                progress?.Advance(buffer.Length);
                            }
                            finally
                            {
                                // Released in finally, so a chunk that fails still frees its slot.
                                slots.Release();
                            }
                        }));
                    }
                }
                finally
                {
                    // Waits for every started chunk even when reading threw, so no task touches
                    // the semaphore after it is disposed; chunk errors are swallowed here and
                    // looked at below.
                    try { Task.WaitAll(tasks.ToArray()); } catch (AggregateException) { }
                }
            }

            // Cancellation is checked before chunk errors, so a cancelled upload reports
            // cancellation and not the errors of its aborted requests.
            token.ThrowIfCancellationRequested();
            // The first failed chunk's own exception is rethrown with its original stack trace,
            // not the AggregateException around it.
            var error = tasks.FirstOrDefault(t => t.IsFaulted)?.Exception.InnerException;
            if (error != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();

            try
            {
                // The finish call sends an empty body. The first line of the answer is the server
                // folder and the second the file name; without a second line the name is "".
                var lines = Send("POST", "finish", Query("id", id, "size", length, "crc", crc.Value), new byte[0], token).Split('\n');
                return new UploadedFile(lines[0].Trim(), lines.Length > 1 ? lines[1].Trim() : "", length, crc.Value);
            }
            catch (WebException e) when ((e.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Conflict)
            {
                // A 409 Conflict answer from finish means the server's size or CRC differs; its
                // body becomes the SizeMismatchException message.
                using (var reader = new StreamReader(e.Response.GetResponseStream()))
                    throw new SizeMismatchException(reader.ReadToEnd());
            }
        }

        /// <summary>Writes the data kept under the server's folder and name to output.</summary>
        public void Download(string serverFolderPath, string serverFileName, Stream output, ProgressItem progress, CancellationToken token)
        {
            var request = NewRequest("GET", "file", Query("folder", serverFolderPath, "name", serverFileName));
            // Cancelling aborts the request, which shows up as a WebException; the catch below
            // turns it into OperationCanceledException.
            using (token.Register(request.Abort))
            {
                try
                {
                    using (var response = request.GetResponse())
                    using (var stream = response.GetResponseStream())
                    {
                        // Copies in pieces of up to 81920 bytes and advances progress by each
                        // piece as it is written.
                        var buffer = new byte[81920];
                        for (int n; (n = stream.Read(buffer, 0, buffer.Length)) > 0;)
                        {
                            output.Write(buffer, 0, n);
                            progress?.Advance(n);
                        }
                    }
                }
                catch (WebException e) when (token.IsCancellationRequested)
                {
                    throw new OperationCanceledException("The download was cancelled", e, token);
                }
            }
        }

        private string Send(string method, string action, string query, byte[] body, CancellationToken token)
        {
            // Checked before building the request, so a cancelled upload starts no new chunk.
            token.ThrowIfCancellationRequested();
            var request = NewRequest(method, action, query);
            request.ContentType = "application/octet-stream";
            // The whole body is in memory, so its length is set before writing it; for finish it
            // is 0.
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
                catch (WebException e) when (token.IsCancellationRequested)
                {
                    throw new OperationCanceledException("The upload was cancelled", e, token);
                }
            }
        }

        private HttpWebRequest NewRequest(string method, string action, string query)
        {
            // The query from Query starts with '&', so it follows the login directly: action
            // "chunk" gives ".../restransfer/chunk?login=...&id=...&offset=0".
            var request = (HttpWebRequest)WebRequest.Create(baseUrl + action + "?login=" + Uri.EscapeDataString(Login) + query);
            request.Method = method;
            // 600000 ms is ten minutes, both for the whole request and for each read or write.
            request.Timeout = request.ReadWriteTimeout = 600000;
            if (!string.IsNullOrEmpty(UserAgent))
                request.UserAgent = UserAgent;
            // Chunks and files go up side by side; two connections per server would queue them.
            request.ServicePoint.ConnectionLimit = Math.Max(request.ServicePoint.ConnectionLimit, 16);
            return request;
        }

        private static string Query(params object[] pairs)
        {
            var sb = new StringBuilder();
            // Takes the arguments as name and value pairs; a trailing odd item is ignored. Values
            // are written in the invariant culture and escaped, names are not: Query("id", "x",
            // "offset", 4194304) gives "&id=x&offset=4194304", and a negative CRC goes as "-" and
            // its digits.
            for (int i = 0; i + 1 < pairs.Length; i += 2)
                sb.Append('&').Append(pairs[i]).Append('=').Append(Uri.EscapeDataString(Convert.ToString(pairs[i + 1], System.Globalization.CultureInfo.InvariantCulture)));
            return sb.ToString();
        }
    }

    /// <summary>Where the server keeps uploaded data, as the protect registration names it.</summary>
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
        /// <summary>
        /// The signed form of Crc32.Value, the same number that was sent to finish.
        /// </summary>
        public int Crc { get; }
    }
}
