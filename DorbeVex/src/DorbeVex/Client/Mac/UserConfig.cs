using System;
using VALSAFEN.Client.Core;
using Operations.Logger;
using VALSAFEN.Client.Core.DB;

namespace DorbeVex.Client.Mac
{
    /// <summary>
    /// Information about user prefereces for backup app.
    /// The specific settings can be stored in <see cref="VALSAFEN.Client.Core.Settings.Setting"/> object.
    /// <see cref="VALSAFEN.Client.Core.Settings.Setting"/> must be more like global application settings.
    /// </summary>
    public class UserConfig : IUserConfig
    {
        private static readonly ILog Log = Context.I.LogManager.GetLog<UserConfig>();

        /// <summary>
        /// The remove deleted files after days default. In case other value is not specified.
        /// </summary>
        private static readonly decimal RemoveDeletedFilesAfterDaysDefault = 30;

        /// <summary>
        /// Storage for settings.
        /// </summary>
        private readonly IKeyValueStore store;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserConfig"/> class.
        /// </summary>
        /// <param name="store">Store.</param>
        public UserConfig(IKeyValueStore store)
        {
            if (store == null)
            {
                throw new ArgumentNullException("store");
            }
            this.store = store;
        }

        /// <summary>
        /// Loads the user config.
        /// </summary>
        /// <returns>User preferences instance.</returns>
        /// <param name="userName">User name.</param>
        /// <param name="rootDir">Root directory.</param>
        public static IUserConfig LoadUserConfig(string userName, string rootDir = null)
        {
            // Settings live in the "userConfiguration" table, scoped per user name, so each user
            // keeps separate preferences.
            IKeyValueStore store = new DatabaseKeyValueStore(
                                       DB.Config(), "userConfiguration", userName);

            // A missing address marks a store never filled before: the user name is used only when
            // it looks like an email (contains "@"), otherwise an empty string is stored, and
            // reports start as Never.
            if (store.GetValue<string>("SendEmailTo") == null)
            {
                string email = userName.Contains("@") ? userName : string.Empty;
                store.SetValue("SendEmailTo", email);
                store.SetValue("SendEmailReports", EmailReportOptions.DoNotSend);
            }
            // Booleans are read back as decimal?, so the default false is tested through that
            // type; the getter below treats any value above zero as true.
            if (!store.GetValue<decimal?>("FileFolderRemoveDeletedEnabled").HasValue) {
                store.SetValue("FileFolderRemoveDeletedEnabled", false);
            }
            // Seeding the 30-day default here means later reads normally find a stored value.
            if (!store.GetValue<decimal?>("RemoveDeletedFilesAfterDays").HasValue) {
                store.SetValue ("RemoveDeletedFilesAfterDays", RemoveDeletedFilesAfterDaysDefault);
            }
            // Defaults are written before the config is returned, so the getters can assume the
            // keys exist.
            return new UserConfig(store);
        }

        /// <summary>
        /// Gets or sets the send email reports.
        /// </summary>
        /// <value>How often email reports should be sent to the user.</value>
        public EmailReportOptions SendEmailReports
        {
            get
            {
                return store.GetValue<EmailReportOptions>("SendEmailReports");
            }
            set
            {
                store.SetValue("SendEmailReports", value);
            }
        }

        /// <summary>
        /// Gets or sets the send email to.
        /// </summary>
        /// <value>The mail address that recieves notifications.</value>
        public string SendEmailTo
        {
            get
            {
                return store.GetValue<string>("SendEmailTo");
            }
            set
            {
                store.SetValue("SendEmailTo", value);
            }
        }

        /// <summary>
        /// Gets or sets the value indicating is deleted even ocnfiguration enabled.
        /// </summary>
        /// <value>Value indicating is feared enabled.</value>
        public bool FileFolderRemoveDeletedEnabled
        {
            get
            {
                decimal? val = store.GetValue<decimal?>("FileFolderRemoveDeletedEnabled");
                // A missing value counts as disabled, since null becomes 0.
                return (val ?? 0) > 0;
            }
            set
            {
                store.SetValue ("FileFolderRemoveDeletedEnabled", value);
            }
        }

        /// <summary>
        /// Gets or sets the remove deleted files after days.
        /// </summary>
        /// <value>Days to wait before system removes unused files.</value>
        public int RemoveDeletedFilesAfterDays
        {
            get
            {
                decimal? val = store.GetValue<decimal?> ("RemoveDeletedFilesAfterDays");
                // The stored decimal is truncated by the int cast, so 7.9 days becomes 7; a
                // missing value falls back to 30.
                return (int)(!val.HasValue ? RemoveDeletedFilesAfterDaysDefault : val.Value);
            }
            set
            {
                store.SetValue ("RemoveDeletedFilesAfterDays", value);
            }
        }
    }
}
