namespace VALSAFEN.Client.Core.Web
{
    /// <summary>Who calls the service: the login with its password, or a token the service gave.</summary>
    public class Credentials
    {
        public string Login { get; set; }

        public string Password { get; set; }

        public string AuthToken { get; set; }
    }
}
