// Stand-in for the online backup service: its start options.
//   --port <n>            port on 127.0.0.1 (default 8765; 0 picks a free one)
//   --data <folder>       data folder (default ./standin-data)
//   --account <login>:<password>[:<option>,<option>...]   an account made at start (repeatable); options:
//        mfa=pin | mfa=totp      sign-in needs a security code (PIN "sent" to the log, or an authenticator code)
//        sms=<phone>             the PIN goes by SMS to that phone instead of by e-mail
//        security=regular|ultrasafe
//        status=active|cancelled|expired|inactive|locked|suspended
//        trial=<days>            a trial whose plan ends that many days from today (negative: already ended)
//        quota=<MB>              account size
//        delete=yes|no           whether the user may delete backed-up data (default yes)
//   --trial-days <n>      plan length of an account made by sign-up (default 30)
//   --quota-mb <n>        account size of an account made by sign-up or --account (default 5120)
//   --pin-minutes <n>     how long a sent PIN stays valid (default 10)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;

namespace ServiceStandIn.Hosting
{
    public sealed class StandInOptions
    {
        public int Port { get; set; } = 8765;
        public string DataFolder { get; set; } = "standin-data";
        public List<string> Accounts { get; } = new List<string>();
        public int TrialDays { get; set; } = 30;
        public long QuotaMB { get; set; } = 5120;
        public int PinMinutes { get; set; } = 10;

        public static StandInOptions Parse(string[] args)
        {
            var options = new StandInOptions();
            for (int i = 0; i < args.Length; i++)
            {
                string Value() => i + 1 < args.Length ? args[++i] : throw new ArgumentException("Missing value after " + args[i]);
                switch (args[i])
                {
                    case "--port": options.Port = int.Parse(Value(), CultureInfo.InvariantCulture); break;
                    case "--data": options.DataFolder = Value(); break;
                    case "--account": options.Accounts.Add(Value()); break;
                    case "--trial-days": options.TrialDays = int.Parse(Value(), CultureInfo.InvariantCulture); break;
                    case "--quota-mb": options.QuotaMB = long.Parse(Value(), CultureInfo.InvariantCulture); break;
                    case "--pin-minutes": options.PinMinutes = int.Parse(Value(), CultureInfo.InvariantCulture); break;
                    default: throw new ArgumentException("Unknown option " + args[i]);
                }
            }
            if (options.Port == 0)
                options.Port = FreePort();
            return options;
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
