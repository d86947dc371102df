using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using VALSAFEN.Client.Core.Exceptions;
using VALSAFEN.Client.Core.Helpers;
using VALSAFEN.Contracts.BackupServer.RDSS;

namespace VALSAFEN.Client.Core.Web.Impl
{
	/// <summary>
	/// The account's backup server (named by the binding), called for this computer with the
	/// session's credentials.
	/// </summary>
	public partial class BackupServer : IBackupServer
	{
		readonly ICredentialsProvider credentialsProvider;
		readonly string computerName;
		readonly IWebBinding binding;

		public BackupServer (ICredentialsProvider credentialsProvider, string computerName, IWebBinding binding)
		{
			if (credentialsProvider == null)
				throw new ArgumentNullException (nameof (credentialsProvider));
			if (string.IsNullOrEmpty (computerName))
				throw new ArgumentNullException (nameof (computerName));
			if (binding == null)
				throw new ArgumentNullException (nameof (binding));

			this.credentialsProvider = credentialsProvider;
			this.computerName = computerName;
			this.binding = binding;
		}

		/// <summary>Where the backup server gives out the account's encryption key.</summary>
		public const string EncryptionKeyPath = "/RDSS/protect/encryptionkey";

		public string SystemName => computerName;

		public ProtectResult Protect (ProtectFileInfo[] files, WebExecutorFactory executorFactory)
		{
			if (files == null)
				throw new ArgumentNullException (nameof (files));
			if (executorFactory == null)
				throw new ArgumentNullException (nameof (executorFactory));

			var credentials = credentialsProvider.GetCredentials ();
			var request = new ProtectRequest {
				UserName = credentials.Login,
				Password = credentials.Password,
				Token = credentials.AuthToken,
				SystemName = computerName,
				ClientProtectDate = DateTime.UtcNow,
				Files = files
			};

			var executor = executorFactory.CreateExecutor ();
			return executor.Execute (binding.GetUrl<IProtectSvc> (), "Protect", () => {
				using (var service = binding.CreateWebService<IProtectSvc> ())
				using (executor.Cancel.Register (service.Abort))
					return service.Channel.Protect (request);
			}, null);
		}

		/// <summary>
		/// Asks the backup server (POST EncryptionKeyPath with the session's credentials as form
		/// fields) for the account's key; the answer is the key as text.
		/// </summary>
		public string GetEncryptionKey (CancellationToken token)
		{
			var credentials = credentialsProvider.GetCredentials ();
			var url = new Uri (new Uri (binding.GetUrl<IProtectSvc> ()), EncryptionKeyPath);
			var form = Encoding.UTF8.GetBytes (string.Format ("username={0}&password={1}&token={2}",
				Uri.EscapeDataString (credentials.Login ?? string.Empty),
				Uri.EscapeDataString (credentials.Password ?? string.Empty),
				Uri.EscapeDataString (credentials.AuthToken ?? string.Empty)));

			var executor = new WebExecutorFactory (token).CreateExecutor ();
			try {
				return executor.Execute (url.ToString (), "GetEncryptionKey", () => {
					var request = (HttpWebRequest)WebRequest.Create (url);
					request.Method = "POST";
					request.ContentType = "application/x-www-form-urlencoded";
					request.ContentLength = form.Length;
					using (executor.Cancel.Register (request.Abort)) {
						using (var body = request.GetRequestStream ())
							body.Write (form, 0, form.Length);
						using (var response = request.GetResponse ())
						using (var reader = new StreamReader (response.GetResponseStream (), Encoding.UTF8))
							return reader.ReadToEnd ().Trim ();
					}
				}, null);
			} catch (WebException e) when (e.Response is HttpWebResponse && (int)((HttpWebResponse)e.Response).StatusCode < 500) {
				// The service answered that it has no key to give: for an UltraSafeMAX account, or
				// for credentials it does not take.
				string reason;
				using (var reader = new StreamReader (e.Response.GetResponseStream (), Encoding.UTF8))
					reason = reader.ReadToEnd ();
				throw new CannotRetrieveEncryptionKeyException ("The backup server gave no encryption key: " + reason, e);
			}
		}
	}
}
