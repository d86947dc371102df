// Stand-in for the online backup service: the layout of its data folder.
//   <data>/accounts.xml                                   the accounts (StandInAccount)
//   <data>/accounts/<login>/                              everything kept for one account:
//   <data>/accounts/<login>/systems/<system name>/...     backed-up files and their versions, per computer
//   <data>/accounts/<login>/reports/                      e-mail reports the service received
// The account's used space is the size of its systems folder.
using System.IO;
using System.Linq;

namespace ServiceStandIn.Accounts
{
    public sealed class DataFolder
    {
        public DataFolder(string root)
        {
            Root = Path.GetFullPath(root);
            Directory.CreateDirectory(Root);
        }

        public string Root { get; }

        public string AccountsFile => Path.Combine(Root, "accounts.xml");

        public string AccountFolder(string login) => Path.Combine(Root, "accounts", SafeName(login.ToLowerInvariant()));

        /// <summary>Bytes of backed-up data stored for the account.</summary>
        public long UsedBytes(string login)
        {
            var folder = Path.Combine(AccountFolder(login), "systems");
            return Directory.Exists(folder)
                ? new DirectoryInfo(folder).EnumerateFiles("*", SearchOption.AllDirectories).Sum(f => f.Length)
                : 0;
        }

        /// <summary>A name usable as one folder name on any file system (path separators and the like escaped).</summary>
        public static string SafeName(string name)
        {
            var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '%', '/', '\\', ':' }).ToArray();
            return string.Concat(name.Select(c => invalid.Contains(c) ? "%" + ((int)c).ToString("X2") : c.ToString()));
        }
    }
}
