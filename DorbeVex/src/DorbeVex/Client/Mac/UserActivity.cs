/*
 * Keeps the last backup time in UTC in a key-value store supplied at construction. Each get and
 * set goes straight to the store under one fixed key, with no caching.
 */
using System;
using VALSAFEN.Client.Core;
using VALSAFEN.Client.Core.Engine;
using DorbeVex.Client.Mac.Misc;

namespace DorbeVex.Client.Mac
{
    internal class UserActivity : IUserActivity
    {
        public UserActivity(IKeyValueStore store)
        {
            // The store is checked for null once here, so the property accessors need no checks.
            if (store == null)
                throw new ArgumentNullException("store");

            this.store = store;
        }

        public DateTime LastBackupTimeUtc
        {
            get
            {
                return store.GetValue<DateTime>("LastBackupTimeUtc");
            }
            set
            {
                store.SetValue("LastBackupTimeUtc", value);
            }
        }

        private readonly IKeyValueStore store;
    }
}
