/*
 * Answers IAppInfo queries about the macOS host and this app by reading config, Foundation, native
 * helpers and the runtime afresh on each property access, with nothing cached. Members that have
 * no macOS counterpart return fixed values: 0, null or OsPlatform.OSX.
 */
using System;
using System.IO;
using System.Reflection;
using Foundation;
using VALSAFEN.Client.Core.Web;
using VALSAFEN.Client.Mac.Native;
using DorbeVex.Client.Mac;

namespace VALSAFEN.Client.Mac
{
	#region Class: ThisAppInfo

	class ThisAppInfo : IAppInfo
	{
		#region IAppInfo Members

		public Guid InstallationId
		{
			// With RandomizeDeviceId set, each read returns a new Guid, so two reads never match;
			// otherwise the hardware UUID is returned.
			get { return ThisApp.Config.RandomizeDeviceId ? Guid.NewGuid() : IOKit.GetHardwareUUID(); }
		}

		public string InstallationDir
		{
			get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
		}

		public int EntityID
		{
			get { return 0; }
		}

		public string ComputerName
		{
			get { return ThisApp.Config.GetComputerName(); }
		}

		public OsPlatform OsPlatform
		{
			get { return OsPlatform.OSX; }
		}

		public string OsVersion
		{
			get { return OperatingSystem; }
		}

		public string OperatingSystem
		{
			get { return string.Format("OS X {0}", NSProcessInfo.ProcessInfo.OperatingSystemVersionString); }
		}

		public bool OsIs64Bits
		{
			get { return Sysctl.Is64BitOs(); }
		}

		public string OsServicePack
		{
			get { return Environment.OSVersion.ServicePack; }
		}

		public string OsCulture
		{
			get { return NSLocale.CurrentLocale.Identifier; }
		}

		public long OsWinProductType
		{
			get { return 0; }
		}

		public long OsWinSuiteMask
		{
			get { return 0; }
		}

		public string ProductName
		{
			get { return ThisApp.AppName; }
		}

		public string ProductVersion
		{
			get
			{
				// If reading ThisApp.AppVersion throws, the assembly version is used instead, in
				// four parts such as 1.2.3.4.
				try
				{
					return ThisApp.AppVersion;
				}
				catch (Exception)
				{
				}

				return Assembly.GetExecutingAssembly().GetName().Version.ToString(4);
			}
		}

		public string ProductBuildType
		{
			get { return null; }
		}

		public int ProductBuildForEntityId
		{
			get { return 0; }
		}

		public string ClrVersion
		{
			get
			{
				// The Mono version is appended only when the native lookup gives non-empty text,
				// yielding "<runtime>; Mono:<version>".
				var environmentVersion = Environment.Version.ToString();

				var monoVersion = Native.Mono.Version();
				if (!string.IsNullOrEmpty(monoVersion))
				{
					return string.Format("{0}; Mono:{1}", environmentVersion, monoVersion);
				}

				return environmentVersion;
			}
		}

		public string PowerShellVersion
		{
			// Not implemented on OS X
			get { return null; }
		}

		#endregion
	}

	#endregion
}
