// Stand-in for the online backup service: the command line program (see README.md for its options).
using System;
using System.Threading;
using ServiceStandIn.Hosting;

namespace ServiceStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            StandInOptions options;
            try
            {
                options = StandInOptions.Parse(args);
            }
            catch (Exception ex) when (ex is ArgumentException || ex is FormatException)
            {
                Console.Error.WriteLine(ex.Message);
                Console.Error.WriteLine("Usage: ServiceStandIn.exe [--port 8765] [--data <folder>] [--account login:password[:options]]... [--trial-days 30] [--quota-mb 5120] [--pin-minutes 10]");
                return 2;
            }

            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            StandIn standIn;
            try
            {
                standIn = StandIn.Start(options);
            }
            catch (Exception ex) when (ex is System.Net.Sockets.SocketException || ex is System.Net.HttpListenerException)
            {
                Console.Error.WriteLine("Cannot listen on 127.0.0.1:{0}: {1}", options.Port, ex.Message);
                return 1;
            }
            using (standIn)
                stop.WaitOne();
            return 0;
        }
    }
}
