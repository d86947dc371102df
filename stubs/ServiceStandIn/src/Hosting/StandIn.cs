// Stand-in for the online backup service: puts it together (data folder, accounts, handlers, dispatchers
// over the project's own proxy and contract types, HTTP server) and starts it. Tests can start it in-process.
using System;
using System.IO;
using ServiceStandIn.Accounts;
using ServiceStandIn.Backup;
using ServiceStandIn.Handlers;
using ServiceStandIn.Soap;

namespace ServiceStandIn.Hosting
{
    public sealed class StandIn : IDisposable
    {
        private readonly StandInServer _server;

        private StandIn(StandInOptions options, TextWriter logWriter)
        {
            Log = new StandInLog(logWriter);
            Data = new DataFolder(options.DataFolder);
            Accounts = new AccountService(new AccountStore(Data), Log, options);
            foreach (var spec in options.Accounts)
                Accounts.AddFromStartOption(spec);

            Files = new FileStore(Data);
            var handlers = new OperationHandlers(new object[]
            {
                new ProtectHandler(Accounts, Files, Log),
                new KeyCheckHandler(Accounts, Log),
                new DeletedFilesHandler(Accounts, Files, Log),
                new FileDeletionHandler(Accounts, Files, Log),
                new BackupDataHandler(Accounts, Files, Data, Log),
                new ClientServiceHandler(Accounts, Data, "http://127.0.0.1:" + options.Port),
            });
            var asmx = new AsmxDispatcher(AsmxDispatcher.ProxyTypesIn(typeof(VALSAFEN.SoapReferences.SoapWebBinding).Assembly), handlers, Log);
            var wcf = new WcfDispatcher(WcfDispatcher.ContractsIn(typeof(VALSAFEN.Contracts.Shared.MethodResult).Assembly), handlers, Log);
            _server = new StandInServer(options.Port, asmx, wcf, new IRawHandler[]
            {
                new RestransferHandler(Files, Log),
                new EncryptionKeyHandler(Accounts, Data, Log),
                new Reports.ReportHandlers(Accounts, Data, Log),
            }, Log);
        }

        public StandInLog Log { get; }
        public DataFolder Data { get; }
        public AccountService Accounts { get; }
        /// <summary>The backed-up files of every account and computer.</summary>
        public FileStore Files { get; }

        /// <summary>http://127.0.0.1:port: the server name to give the program for every service.</summary>
        public string BaseUrl => _server.BaseUrl;

        public static StandIn Start(StandInOptions options, TextWriter logWriter = null)
        {
            var standIn = new StandIn(options, logWriter ?? Console.Out);
            standIn._server.Start();
            standIn.Log.Info("Data folder {0}", standIn.Data.Root);
            return standIn;
        }

        public void Dispose() => _server.Dispose();
    }
}
