// Stand-in for the online backup service: the accounts, kept in accounts.xml of the data folder and written
// back after every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace ServiceStandIn.Accounts
{
    public sealed class AccountStore
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(List<StandInAccount>), new XmlRootAttribute("Accounts"));
        private readonly DataFolder _folder;
        private readonly List<StandInAccount> _accounts;
        private readonly object _sync = new object();

        public AccountStore(DataFolder folder)
        {
            _folder = folder;
            if (File.Exists(folder.AccountsFile))
            {
                using (var stream = File.OpenRead(folder.AccountsFile))
                    _accounts = (List<StandInAccount>)Serializer.Deserialize(stream);
            }
            else
            {
                _accounts = new List<StandInAccount>();
            }
        }

        public DataFolder Folder => _folder;

        /// <summary>
        /// Runs an action on the account with that login (any case; null when there is none) under the store's
        /// lock, and saves the accounts afterwards unless told not to.
        /// </summary>
        public T Use<T>(string login, Func<StandInAccount, T> action, bool save = true)
        {
            lock (_sync)
            {
                var account = Find(login);
                var result = action(account);
                if (save && account != null)
                    Save();
                return result;
            }
        }

        /// <summary>Adds an account; false when the login is taken.</summary>
        public bool TryAdd(StandInAccount account)
        {
            lock (_sync)
            {
                if (Find(account.Login) != null)
                    return false;
                account.EntityId = _accounts.Count == 0 ? 1000 : _accounts.Max(a => a.EntityId) + 1;
                _accounts.Add(account);
                Save();
                return true;
            }
        }

        /// <summary>Adds the account, or replaces the one with its login (start options win over the file).</summary>
        public void Put(StandInAccount account)
        {
            lock (_sync)
            {
                var old = Find(account.Login);
                if (old != null)
                {
                    account.EntityId = old.EntityId;
                    _accounts.Remove(old);
                    _accounts.Add(account);
                    Save();
                }
                else
                {
                    TryAdd(account);
                }
            }
        }

        /// <summary>The account whose current auth token this is.</summary>
        private StandInAccount Find(string login)
        {
            if (string.IsNullOrEmpty(login))
                return null;
            return _accounts.FirstOrDefault(a => string.Equals(a.Login, login, StringComparison.OrdinalIgnoreCase));
        }

        private void Save()
        {
            var temp = _folder.AccountsFile + ".tmp";
            using (var stream = File.Create(temp))
                Serializer.Serialize(stream, _accounts);
            if (File.Exists(_folder.AccountsFile))
                File.Delete(_folder.AccountsFile);
            File.Move(temp, _folder.AccountsFile);
        }
    }
}
