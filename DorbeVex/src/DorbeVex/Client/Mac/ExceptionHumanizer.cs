/*
 * Maps an exception to a localized message for the user. It checks the exception's runtime type
 * against a fixed series of cases and returns the resource string of the first match, filling in a
 * size or status where the message needs one. Any type not listed falls through to the exception's
 * own Message. Callers reach the method through one static instance.
 */
using System;
using System.Net;
using VALSAFEN.Client.Core;
using VALSAFEN.Client.Core.Exceptions;
using VALSAFEN.Client.Core.Web.Impl;
using VALSAFEN.Client.Mac.Properties;
using VALSAFEN.SharedEverywhere;
using System.ServiceModel;

namespace DorbeVex.Client.Mac
{
    /// <summary>
    /// Exception "humanizer" - tries to convert technical messages to human-understandable ones.
    /// </summary>
    public class ExceptionHumanizer
    {
        /// <summary>
        /// It's a singleton, in fact.
        /// </summary>
        /// <value>The singleton instance.</value>
        public static ExceptionHumanizer Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Humanizes the exception message. This is where "magic" happens,
        /// magic of translating programming errero messages to normal language.
        /// </summary>
        /// <returns>Human-understandable message.</returns>
        /// <param name="exception">Exception object with information.</param>
        public string Humanize(Exception exception)
        {
            // Null input throws, and the parameter name passed to the exception comes from a
            // resource string rather than a literal.
            if (exception == null)
                throw new ArgumentNullException(Resources.exception);

            // Each check uses is, so a subclass of a listed type also matches. The first matching
            // case wins, which means reordering these checks can change the message returned.
            if (exception is AccountSizeExceededException)
            {
                return Resources.Youve_used_all_your_available_space_Please_upgrade;
            }
            if (exception is EndpointNotFoundException)
            {
                return Resources.Were_sorry_but_remote_server_is_currently_unavailable_Please_check_your_internet_connection_or_try_again_later;
            }
            if (exception is CannotRetrieveEncryptionKeyException)
            {
                return Resources.There_was_an_error_while_trying_to_retrieve_encryption_key_Please_relogin_to_the_application;
            }
            // Two unrelated exception types share the same connection message.
            if (exception is OperationFailedException || exception is WebException)
            {
                return Resources.There_was_a_problem_with_Internet_connection;
            }
            if (exception is FileWasModifiedException)
            {
                return Resources.This_file_was_in_use_by_another_program_and_could_not_be_backed_up_Please_close_the_file_and_run_the_backup_again;
            }
            // This returns the same message as the FileWasModifiedException case.
            if (exception is FileAccessException)
            {
                return Resources.This_file_was_in_use_by_another_program_and_could_not_be_backed_up_Please_close_the_file_and_run_the_backup_again;
            }
            if (exception is SizeMismatchException)
            {
                return Resources.Internal_backup_server_error_occured_Files_will_be_uploaded_next_time;
            }
            if (exception is SnapshotCreationException)
            {
                return Resources.ExceptionHumanizer_SnapshotCreationException_Msg;
            }
            if (exception is NotEnoughSpaceException)
            {
                NotEnoughSpaceException notEnoughSpaceException = exception as NotEnoughSpaceException;
                // The format string receives FileSize rendered by the ToSizeString extension.
                return string.Format(Resources.ExceptionHumanizer_NotEnoughSpaceException_Msg,
                    notEnoughSpaceException.FileSize.ToSizeString());
            }
            // The as cast plus the null check act like an is check, and also give typed access to
            // Status, which fills the format placeholder.
            var badAccountStatusException = exception as BadAccountStatusException;
            if (badAccountStatusException != null)
            {
                return string.Format(Resources.
                    Were_sorry_but_you_cannot_login_with_this_account_because_it_is_0_Please_contact_support_for_more_details,
                    badAccountStatusException.Status);
            }
            // This is the fallback: the technical message reaches the user unchanged.
            return exception.Message;
        }

        /// <summary>
        /// The instance is created once during type initialization and returned by Instance.
        /// Humanize reads no fields, so callers share no mutable state through it.
        /// </summary>
        private static ExceptionHumanizer instance = new ExceptionHumanizer();
    }
}
