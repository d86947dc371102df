using System;
using VALSAFEN.Contracts.Shared;

namespace VALSAFEN.Client.Core.Web.Impl
{
    /// <summary>The account may not sign in in its state (expired, locked, ...).</summary>
    public class BadAccountStatusException : Exception
    {
        public BadAccountStatusException(string status)
            : base("The account is " + status + ".")
        {
            Status = status;
        }

        public string Status { get; }
    }

    /// <summary>A call to the service took too long and was given up.</summary>
    public class OperationTimeoutException : Exception
    {
        public OperationTimeoutException(string message)
            : base(message)
        {
        }
    }

    /// <summary>The service's answer could not be read.</summary>
    public class WebServiceCommunicationError : Exception
    {
        public WebServiceCommunicationError()
            : base("The answer of the online backup service could not be read. Please try again later.")
        {
        }
    }

    /// <summary>
    /// The service answered that it did not do what was asked; Code tells why, and the message is
    /// the service's own text when it gave one.
    /// </summary>
    public class WebServiceException : Exception
    {
        public WebServiceException(ResultCode code, string message)
            : base(string.IsNullOrEmpty(message) ? DefaultMessage(code) : message)
        {
            Code = code;
        }

        public ResultCode Code { get; }

        /// <summary>Throws unless the result says the call succeeded; no result at all is an unreadable answer.</summary>
        public static void ThrowIfFailed(MethodResult result)
        {
            if (result == null)
            {
                throw new WebServiceCommunicationError();
            }

            if (!result.Result)
            {
                throw new WebServiceException(result.Code, result.Message);
            }
        }

        private static string DefaultMessage(ResultCode code)
        {
            switch (code)
            {
                case ResultCode.InvalidUserNameOrPassword:
                case ResultCode.InvalidUserPassword:
                case ResultCode.UserNotFound:
                    return "The user name or password is incorrect.";
                case ResultCode.UserNameAlreadyTaken:
                case ResultCode.AlreadyExists:
                    return "An account with this e-mail address already exists.";
                case ResultCode.AccountIsNotActive:
                case ResultCode.AccountIsSuspended:
                    return "The account is not active.";
                case ResultCode.InvalidEncryptionKeyHash:
                    return "The passphrase does not match the account's.";
                case ResultCode.MfaInvalidPinCode:
                    return "The security code is not valid.";
                case ResultCode.MfaServerIsDown:
                    return "The authentication service is not available. Please try again later.";
                default:
                    return "The online backup service could not complete the request (" + code + ").";
            }
        }
    }
}
