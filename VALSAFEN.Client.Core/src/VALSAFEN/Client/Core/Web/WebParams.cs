namespace VALSAFEN.Client.Core.Web
{
    /// <summary>What a service client is made from: the service's URL and the call timeout.</summary>
    public class WebParams
    {
        public WebParams(string url, int timeoutSec)
        {
            Url = url;
            TimeoutSec = timeoutSec;
        }

        public string Url { get; }

        public int TimeoutSec { get; }
    }
}
