/*
 * Calls the account's client service for two things: recording this installation as a product
 * activation, and checking an encryption key hash against the account. Each call opens its own
 * service client from the binding, registers the caller's token to abort that client, and checks
 * for cancellation before calling. The credentials given at construction supply the login and
 * secrets for the key check and for the report posts.
 */
using System;
using System.Threading;
using Operations.Logger;
using VALSAFEN.Contracts.Infiniscale.ClientApplication;
using VALSAFEN.Contracts.Infiniscale.ProductActivation;
using VALSAFEN.Contracts.Infiniscale.WebAPI.ClientService;
using VALSAFEN.Contracts.Shared;

namespace VALSAFEN.Client.Core.Web.Impl
{
	/// <summary>
	/// The account service (the client service of the binding) called with the credentials the
	/// user logged in with.
	/// </summary>
	public partial class InfiniscaleServer : IInfiniscaleServer
	{
		static readonly ILog log = Context.I.LogManager.GetLog<InfiniscaleServer> ();

		readonly IWebBinding binding;

		public InfiniscaleServer (Credentials credentials, IWebBinding binding)
		{
			if (credentials == null)
				throw new ArgumentNullException (nameof (credentials));
			if (binding == null)
				throw new ArgumentNullException (nameof (binding));

			Credentials = credentials;
			this.binding = binding;
		}

		/// <summary>
		/// This is set only by the constructor, so each call on this instance uses the same login,
		/// password and token.
		/// </summary>
		public Credentials Credentials { get; private set; }

		/// <summary>
		/// Records this installation for the account (AddProductActivation): the computer's name,
		/// operating system and bits, the product and its version, the installation id.
		/// </summary>
		public void SendAppInfo (IAppInfo appInfo, IInfiniscaleAccount account, CancellationToken token)
		{
			if (appInfo == null)
				throw new ArgumentNullException (nameof (appInfo));
			if (account == null)
				throw new ArgumentNullException (nameof (account));

			// The login comes from the account, not from Credentials. OS mapping: OSX gives Mac,
			// Windows gives Windows, and any other platform gives Unix. A 64-bit OS gives x64,
			// otherwise x32.
			var request = new AddProductActivationRequest {
				EntityId = appInfo.EntityID,
				UserName = account.Login,
				OsType = appInfo.OsPlatform == OsPlatform.OSX ? OsType.Mac : appInfo.OsPlatform == OsPlatform.Windows ? OsType.Windows : OsType.Unix,
				OsBits = appInfo.OsIs64Bits ? OsBits.x64 : OsBits.x32,
				OsEdition = appInfo.OperatingSystem,
				OsVersion = appInfo.OsVersion,
				ProductName = appInfo.ProductName,
				ProductVersion = appInfo.ProductVersion,
				InstallationId = appInfo.InstallationId,
				SystemName = appInfo.ComputerName,
			};

			// If the token is already cancelled, Register runs the abort at once and the next line
			// throws OperationCanceledException, so no request goes out. The registration is
			// disposed before the client, so a late cancel cannot abort a client that is already
			// disposed.
			using (var service = binding.CreateWebService<IClientService> ())
			using (token.Register (() => service.Abort ())) {
				token.ThrowIfCancellationRequested ();
				service.Channel.AddProductActivation (request);
			}
			log.Info ("Application info sent for user=[{0}]", account.Login);
		}

		public MethodResult VerifyEncryptionKey (string encryptionKeyHash, CancellationToken token)
		{
			// An empty hash is refused with ArgumentNullException too, not only a null one.
			if (string.IsNullOrEmpty (encryptionKeyHash))
				throw new ArgumentNullException (nameof (encryptionKeyHash));

			var request = new VerifyEncryptionKeyRequest {
				UserName = Credentials.Login,
				Password = Credentials.Password,
				AuthenticationToken = Credentials.AuthToken,
				EncryptionKeyHash = encryptionKeyHash
			};

			using (var service = binding.CreateWebService<IClientService> ())
			using (token.Register (() => service.Abort ())) {
				token.ThrowIfCancellationRequested ();
				// Returns null when the service gives no answer object.
				// WebServiceException.ThrowIfFailed treats that null as an unreadable answer.
				return service.Channel.VerifyEncryptionKey (request)?.Result;
			}
		}
	}
}
