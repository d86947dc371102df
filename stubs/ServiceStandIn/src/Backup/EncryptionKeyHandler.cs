// Stand-in for the online backup service: the backup server's encryption key of an account
// (POST RDSS/protect/encryptionkey with form fields username, password, token; answers the key as text).
// The key is made at the first request and kept in <data>/keys/<login>.key. An UltraSafeMAX account has no
// key on the service (403), nor do wrong credentials (401).
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Collections.Generic;
using ServiceStandIn.Accounts;
using ServiceStandIn.Hosting;

namespace ServiceStandIn.Backup
{
    public sealed class EncryptionKeyHandler : IRawHandler
    {
        public const string Path = "/RDSS/protect/encryptionkey";
        private readonly AccountService _accounts;
        private readonly DataFolder _data;
        private readonly StandInLog _log;
        private readonly object _sync = new object();

        public EncryptionKeyHandler(AccountService accounts, DataFolder data, StandInLog log)
        {
            _accounts = accounts;
            _data = data;
            _log = log;
        }

        public bool TryHandle(HttpListenerContext context)
        {
            var request = context.Request;
            if (request.HttpMethod != "POST" || !string.Equals(request.Url.AbsolutePath.TrimEnd('/'), Path, StringComparison.OrdinalIgnoreCase))
                return false;

            string body;
            using (var reader = new StreamReader(request.InputStream))
                body = reader.ReadToEnd();
            var form = ParseForm(body);
            string login, password, token;
            form.TryGetValue("username", out login);
            form.TryGetValue("password", out password);
            form.TryGetValue("token", out token);
            var account = string.IsNullOrEmpty(login) ? null : _accounts.Get(login, password, token);
            if (account == null)
            {
                _log.Info("Encryption key of {0}: wrong credentials", login);
                RestransferHandler.Answer(context.Response, 401, "InvalidUserNameOrPassword");
                return true;
            }
            if (string.Equals(account.SecurityType, "UltraSafeMax", StringComparison.OrdinalIgnoreCase))
            {
                _log.Info("Encryption key of {0}: none, the account is UltraSafeMAX", login);
                RestransferHandler.Answer(context.Response, 403, "UserAccountIsUltrasafeMax");
                return true;
            }
            RestransferHandler.Answer(context.Response, 200, KeyOf(account.Login));
            return true;
        }

        private static Dictionary<string, string> ParseForm(string body)
        {
            var form = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var eq = pair.IndexOf('=');
                var name = Uri.UnescapeDataString((eq < 0 ? pair : pair.Substring(0, eq)).Replace('+', ' '));
                form[name] = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
            return form;
        }

        private string KeyOf(string login)
        {
            lock (_sync)
            {
                var folder = System.IO.Path.Combine(_data.Root, "keys");
                var file = System.IO.Path.Combine(folder, DataFolder.SafeName(login.ToLowerInvariant()) + ".key");
                if (File.Exists(file))
                    return File.ReadAllText(file).Trim();
                var key = new byte[32];
                using (var rng = RandomNumberGenerator.Create())
                    rng.GetBytes(key);
                Directory.CreateDirectory(folder);
                File.WriteAllText(file, Convert.ToBase64String(key));
                _log.Info("Encryption key made for {0}", login);
                return Convert.ToBase64String(key);
            }
        }
    }
}
