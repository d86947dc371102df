/*
 * Describes an installation as it reports itself: its id and folder, the computer, the operating
 * system with its version, edition and culture, and the product build. OsPlatform names the three
 * operating system families.
 */
using System;

namespace VALSAFEN.Client.Core.Web
{
    /// <summary>The installation of the program, as it describes itself to the service at sign-in.</summary>
    public interface IAppInfo
    {
        Guid InstallationId { get; }

        string InstallationDir { get; }

        int EntityID { get; }

        string ComputerName { get; }

        OsPlatform OsPlatform { get; }

        string OsVersion { get; }

        string OperatingSystem { get; }

        bool OsIs64Bits { get; }

        string OsServicePack { get; }

        string OsCulture { get; }

        long OsWinProductType { get; }

        long OsWinSuiteMask { get; }

        string ProductName { get; }

        string ProductVersion { get; }

        string ProductBuildType { get; }

        int ProductBuildForEntityId { get; }

        string ClrVersion { get; }

        string PowerShellVersion { get; }
    }

    /// <summary>
    /// The members have no explicit values, so they are numbered by position (Windows 0, OSX 1,
    /// Linux 2), and inserting one in between renumbers the ones after it.
    /// </summary>
    public enum OsPlatform
    {
        Windows,
        OSX,
        Linux,
    }
}
