// Stand-in for the macOS host (Xamarin.Mac): NSFileManager over the real file system (file
// attributes through lstat/chmod of Mono.Posix).
using System;
using System.IO;
using System.Linq;
using Mono.Unix;
using Mono.Unix.Native;

namespace Foundation
{
	public enum NSFileType { Directory, Regular, SymbolicLink, Socket, CharacterSpecial, BlockSpecial, Unknown }

	public class NSFileAttributes
	{
		public bool? AppendOnly { get; set; }
		public bool? Busy { get; set; }
		public bool? FileExtensionHidden { get; set; }
		public NSDate CreationDate { get; set; }
		public string OwnerAccountName { get; set; }
		public string GroupOwnerAccountName { get; set; }
		public nint? DeviceIdentifier { get; set; }
		public nuint? FileSystemFileNumber { get; set; }
		public nuint? FileSystemNumber { get; set; }
		public nuint? FileReferenceCount { get; set; }
		public nuint? GroupOwnerAccountID { get; set; }
		public bool? Immutable { get; set; }
		public NSDate ModificationDate { get; set; }
		public nuint? OwnerAccountID { get; set; }
		public nuint? PosixPermissions { get; set; }
		public nuint? HfsCreatorCode { get; set; }
		public nuint? HfsTypeCode { get; set; }
		public ulong? Size { get; set; }
		public NSFileType? Type { get; set; }
		public bool? ProtectedFile { get; set; }

		public static NSFileAttributes FromDictionary (NSDictionary dict)
		{
			if (dict == null)
				return null;
			var a = new NSFileAttributes ();
			if (dict ["NSFilePosixPermissions"] is NSNumber p) a.PosixPermissions = p.NUIntValue;
			if (dict ["NSFileModificationDate"] is NSDate m) a.ModificationDate = m;
			if (dict ["NSFileSize"] is NSNumber s) a.Size = s.UInt64Value;
			return a;
		}

		internal NSDictionary ToDictionary ()
		{
			var d = new NSMutableDictionary ();
			if (PosixPermissions.HasValue) d ["NSFilePosixPermissions"] = new NSNumber (PosixPermissions.Value);
			if (ModificationDate != null) d ["NSFileModificationDate"] = ModificationDate;
			if (Size.HasValue) d ["NSFileSize"] = new NSNumber (Size.Value);
			if (Type.HasValue) d ["NSFileType"] = new NSString ("NSFileType" + Type.Value);
			return d;
		}
	}

	public class NSFileSystemAttributes
	{
		public ulong Size { get; set; }
		public ulong FreeSize { get; set; }
		public long Nodes { get; set; }
		public long FreeNodes { get; set; }
		public uint Number { get; set; }
	}

	[Register ("NSFileManager", true)]
	public class NSFileManager : NSObject
	{
		static readonly NSFileManager defaultManager = new NSFileManager ();

		public NSFileManager () { }

		public static NSFileManager DefaultManager => defaultManager;

		public static string HomeDirectory => MacHost.HostPaths.Home;
		public static string TemporaryDirectory => Path.GetTempPath ();
		public static string UserName => Environment.UserName;
		public static string FullUserName => Environment.UserName;

		public string CurrentDirectory => Directory.GetCurrentDirectory ();

		public NSFileAttributes GetAttributes (string path) => GetAttributes (path, out _);

		/// <summary>The attributes of the item itself (a symbolic link is not followed).</summary>
		public NSFileAttributes GetAttributes (string path, out NSError error)
		{
			error = null;
			if (Syscall.lstat (path, out var st) != 0) {
				error = PosixError (path);
				return null;
			}
			var a = new NSFileAttributes {
				Size = (ulong)st.st_size,
				PosixPermissions = (nuint)(uint)((uint)st.st_mode & 0xfff),
				OwnerAccountID = (nuint)st.st_uid,
				GroupOwnerAccountID = (nuint)st.st_gid,
				FileReferenceCount = (nuint)(ulong)st.st_nlink,
				FileSystemFileNumber = (nuint)st.st_ino,
				FileSystemNumber = (nuint)st.st_dev,
				DeviceIdentifier = (nint)(long)st.st_rdev,
				ModificationDate = NSDate.FromTimeIntervalSince1970 (st.st_mtime + st.st_mtime_nsec / 1e9),
				CreationDate = NSDate.FromTimeIntervalSince1970 (st.st_ctime + st.st_ctime_nsec / 1e9),
				Type = TypeOf (st.st_mode),
				Immutable = false,
				AppendOnly = false,
				Busy = false,
			};
			try { a.OwnerAccountName = new UnixUserInfo ((long)st.st_uid).UserName; } catch (ArgumentException) { }
			try { a.GroupOwnerAccountName = new UnixGroupInfo ((long)st.st_gid).GroupName; } catch (ArgumentException) { }
			return a;
		}

		static NSFileType TypeOf (FilePermissions mode)
		{
			switch (mode & FilePermissions.S_IFMT) {
			case FilePermissions.S_IFDIR: return NSFileType.Directory;
			case FilePermissions.S_IFREG: return NSFileType.Regular;
			case FilePermissions.S_IFLNK: return NSFileType.SymbolicLink;
			case FilePermissions.S_IFSOCK: return NSFileType.Socket;
			case FilePermissions.S_IFCHR: return NSFileType.CharacterSpecial;
			case FilePermissions.S_IFBLK: return NSFileType.BlockSpecial;
			default: return NSFileType.Unknown;
			}
		}

		static NSError PosixError (string path)
		{
			var errno = Stdlib.GetLastError ();
			var info = new NSMutableDictionary ();
			info [NSError.LocalizedDescriptionKey] = new NSString (string.Format ("The file \u201c{0}\u201d couldn\u2019t be opened: {1}", Path.GetFileName (path), Stdlib.strerror (errno)));
			info [NSError.FilePathErrorKey] = new NSString (path ?? "");
			return new NSError (errno == Errno.ENOENT ? NSError.CocoaErrorDomain : NSError.PosixErrorDomain, errno == Errno.ENOENT ? 260 : (int)errno, info);
		}

		public bool SetAttributes (NSFileAttributes attributes, string path) => SetAttributes (attributes, path, out _);

		public bool SetAttributes (NSFileAttributes attributes, string path, out NSError error)
		{
			error = null;
			if (attributes.PosixPermissions.HasValue && Syscall.chmod (path, (FilePermissions)(uint)attributes.PosixPermissions.Value) != 0) {
				error = PosixError (path);
				return false;
			}
			if (attributes.ModificationDate != null) {
				try {
					File.SetLastWriteTimeUtc (path, (DateTime)attributes.ModificationDate);
				} catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) {
					error = new NSError (NSError.CocoaErrorDomain, 512);
					return false;
				}
			}
			return true;
		}

		public NSFileSystemAttributes GetFileSystemAttributes (string path) => GetFileSystemAttributes (path, out _);

		public NSFileSystemAttributes GetFileSystemAttributes (string path, out NSError error)
		{
			error = null;
			if (Syscall.statvfs (path, out var vfs) != 0) {
				error = PosixError (path);
				return null;
			}
			return new NSFileSystemAttributes {
				Size = vfs.f_blocks * vfs.f_frsize, FreeSize = vfs.f_bavail * vfs.f_frsize,
				Nodes = (long)vfs.f_files, FreeNodes = (long)vfs.f_ffree, Number = (uint)vfs.f_fsid
			};
		}

		public bool FileExists (string path) => File.Exists (path) || Directory.Exists (path);

		public bool FileExists (string path, ref bool isDirectory)
		{
			isDirectory = Directory.Exists (path);
			return isDirectory || File.Exists (path);
		}

		public bool IsReadableFile (string path) => Syscall.access (path, AccessModes.R_OK) == 0;
		public bool IsWritableFile (string path) => Syscall.access (path, AccessModes.W_OK) == 0;
		public bool IsExecutableFile (string path) => Syscall.access (path, AccessModes.X_OK) == 0;
		public bool IsDeletableFile (string path) => Syscall.access (Path.GetDirectoryName (Path.GetFullPath (path)), AccessModes.W_OK) == 0;

		public string [] GetDirectoryContent (string path, out NSError error)
		{
			error = null;
			try {
				return Directory.EnumerateFileSystemEntries (path).Select (Path.GetFileName).ToArray ();
			} catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) {
				error = PosixError (path);
				return null;
			}
		}

		public bool CreateDirectory (string path, bool createIntermediates, NSDictionary attributes, out NSError error)
		{
			error = null;
			try {
				if (!createIntermediates && !Directory.Exists (Path.GetDirectoryName (Path.GetFullPath (path))))
					throw new IOException ("no parent");
				Directory.CreateDirectory (path);
				return true;
			} catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) {
				error = new NSError (NSError.CocoaErrorDomain, 513);
				return false;
			}
		}

		public bool CreateDirectory (string path, bool createIntermediates, NSFileAttributes attributes, out NSError error)
			=> CreateDirectory (path, createIntermediates, (NSDictionary)null, out error) && (attributes == null || SetAttributes (attributes, path, out error));

		public bool CreateFile (string path, NSData data, NSFileAttributes attributes)
		{
			try {
				File.WriteAllBytes (path, data?.ToArray () ?? new byte [0]);
				return attributes == null || SetAttributes (attributes, path);
			} catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) {
				return false;
			}
		}

		public NSData Contents (string path) => NSData.FromFile (path);

		public bool Remove (string path, out NSError error)
		{
			error = null;
			try {
				if (Directory.Exists (path)) Directory.Delete (path, true);
				else if (File.Exists (path)) File.Delete (path);
				else { error = new NSError (NSError.CocoaErrorDomain, 4); return false; }
				return true;
			} catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) {
				error = new NSError (NSError.CocoaErrorDomain, 513);
				return false;
			}
		}

		public bool Copy (string srcPath, string dstPath, out NSError error)
		{
			error = null;
			try { File.Copy (srcPath, dstPath); return true; } catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) { error = new NSError (NSError.CocoaErrorDomain, 516); return false; }
		}

		public bool Move (string srcPath, string dstPath, out NSError error)
		{
			error = null;
			try {
				if (Directory.Exists (srcPath)) Directory.Move (srcPath, dstPath); else File.Move (srcPath, dstPath);
				return true;
			} catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) { error = new NSError (NSError.CocoaErrorDomain, 516); return false; }
		}

		public string GetSymbolicLinkDestination (string path, out NSError error)
		{
			error = null;
			var target = UnixPath.TryReadLink (path);
			if (target == null)
				error = PosixError (path);
			return target;
		}

		public bool ChangeCurrentDirectory (string path)
		{
			try { Directory.SetCurrentDirectory (path); return true; } catch (IOException) { return false; }
		}

		public NSUrl [] GetUrls (NSSearchPathDirectory directory, NSSearchPathDomain domains)
			=> NSSearchPath.GetDirectories (directory, domains, true).Select (p => new NSUrl (p, true)).ToArray ();
	}
}
