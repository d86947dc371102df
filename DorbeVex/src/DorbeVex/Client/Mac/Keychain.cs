/*
 * Stores, reads and removes one password per user as generic password items in the macOS keychain.
 * Each item is found by a service name built from NamePrefix and the username. For example, prefix
 * "Backup" and user "ann" give "Backup (ann)", so changing NamePrefix changes which items later
 * calls find. GetPassword and SetPassword both go through FetchRecord, which returns the stored
 * record or null and hands back the query record it used. SetPassword adds an item when none is
 * found and otherwise updates the found one through that same query record.
 */
using System;
using Foundation;
using Operations.Logger;
using Security;
using VALSAFEN.Client.Core.Exceptions;

namespace DorbeVex.Client.Mac
{
    static class Keychain
    {
        #region static fields

        /// <summary>
        /// The logger is fetched when the type initialises, so the log manager must be reachable
        /// before the class is first used.
        /// </summary>
        static readonly ILog log = System.Context.I.LogManager.GetLog ("Keychain");
        static string namePrefix = "Online Backup Credentials";

        #endregion

        #region static properties

        public static string NamePrefix {
            get { return namePrefix; }
            // Null, empty and whitespace-only prefixes are rejected because the prefix is part of
            // every service name.
            set {
                if (string.IsNullOrWhiteSpace (value))
                    throw new ArgumentNullException ("value");

                namePrefix = value;
            }
        }
        #endregion

        #region static methods

        public static string GetPassword (string username)
        {
            string serviceName = string.Format ("{0} ({1})", namePrefix, username);

            SecRecord searchRecord;
            var record = FetchRecord (username, serviceName, out searchRecord);

            // Null means no item was found or the query failed. Otherwise the stored bytes are
            // decoded as UTF-8, the encoding SetPassword writes them in.
            return record == null ? null : NSString.FromData (record.ValueData, NSStringEncoding.UTF8);
        }

        public static void SetPassword (string username, string password)
        {
            string serviceName = string.Format ("{0} ({1})", namePrefix, username);
            SecRecord savedRecord, searchRecord;
            var record = FetchRecord (username, serviceName, out searchRecord);

            SecStatusCode result;
            // Both branches build the same record; only the keychain call differs.
            if (record == null) {
                savedRecord = new SecRecord (SecKind.GenericPassword) {
                    Service = serviceName,
                    Label = serviceName,
                    ApplicationLabel = serviceName,
                    Account = username,
                    ValueData = NSData.FromString (password)
                };
                result = SecKeyChain.Add (savedRecord);
            } else {
                savedRecord = new SecRecord (SecKind.GenericPassword) {
                    Service = serviceName,
                    Label = serviceName,
                    ApplicationLabel = serviceName,
                    Account = username,
                    ValueData = NSData.FromString (password)
                };
                // The update matches items by the search record's service, label, application
                // label and account, then overwrites them with the new record's attributes and
                // data.
                result = SecKeyChain.Update (searchRecord, savedRecord);
            }

            if (log.IsInfoEnabled)
                log.Info ("Saving pass from Keychain for '{0}', result = '{1}'", username, result);

            // Any status other than Success, such as a duplicate item or denied access, is raised
            // as a KeychainException.
            if (result != SecStatusCode.Success)
                throw new KeychainException (string.Format ("Cannot save credentials - {0}", result));
        }

        public static void ClearPassword (string username)
        {
            string serviceName = string.Format ("{0} ({1})", namePrefix, username);

            // Removal matches on service and account only. The status is only logged, so a missing
            // item raises nothing here.
            var result = SecKeyChain.Remove (new SecRecord (SecKind.GenericPassword) {
                Service = serviceName,
                Account = username
            });

            if (log.IsInfoEnabled)
                log.Info ("Removing pass from Keychain for '{0}', result = '{1}'", username, result);
        }

        static SecRecord FetchRecord (string username, string service, out SecRecord searchRecord)
        {
            searchRecord = new SecRecord (SecKind.GenericPassword) {
                Service = service,
                Label = service,
                ApplicationLabel = service,
                Account = username
            };
            // Any status other than Success, including an item not being found, is logged as a
            // warning and treated as absent.
            SecRecord record = SecKeyChain.QueryAsRecord (searchRecord, out var result);

            if (result == SecStatusCode.Success)
                return record;

            log.Warn ("Cannot fetch record from KeyChain - {0}", result);
            return null;
        }

        #endregion
    }

    class KeychainException : VALSAFENException
    {
        public KeychainException (string message)
            : base (message)
        {
        }
    }
}
