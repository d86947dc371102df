using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Mono.Unix.Native;
using VALSAFEN.Client.Core.DB.Repositories.Mac;
using Properties = VALSAFEN.Client.Mac.Properties;

namespace DorbeVex.Client.Mac
{
	/// <summary>
	/// The logged-in user's backup set as the backup tab shows it: the files and folders stored in
	/// config.db (BackupsetRepository), whether each is there, and their sizes, worked out in the
	/// background (a folder's size is the sum of the regular files under it; links are not followed).
	/// </summary>
	public class FileFolderContainer
	{
		public class FileFolder
		{
			public FileFolder (string fullPath, bool isDirectory)
			{
				FullPath = fullPath;
				IsDirectory = isDirectory;
				Exists = true;
			}

			public string FullPath { get; }
			public bool IsDirectory { get; }
			public bool Exists { get; internal set; }
			/// <summary>Null while not known.</summary>
			public long? Size { get; internal set; }
		}

		readonly BackupsetRepository repository;
		readonly List<FileFolder> items;
		readonly List<Task> calculations = new List<Task> ();

		public event Action DataUpdated;
		public event Action DataSizeUpdated;

		FileFolderContainer (BackupsetRepository repository)
		{
			this.repository = repository;
			items = repository.LoadBackupset ().Select (r => new FileFolder (r.FullPath, r.IsDirectory)).ToList ();
		}

		public static FileFolderContainer LoadFromDatabase ()
		{
			return new FileFolderContainer (new BackupsetRepository (UserSession.Instance.AccountInfo.Login));
		}

		public int Count {
			get { lock (items) return items.Count; }
		}

		public FileFolder this [int index] {
			get { lock (items) return items [index]; }
		}

		/// <summary>The sum of the sizes of the items that are there; -1 while one is not known.</summary>
		public long TotalSize {
			get {
				lock (items) {
					var present = items.Where (i => i.Exists).ToList ();
					return present.Any (i => !i.Size.HasValue) ? -1 : present.Sum (i => i.Size.Value);
				}
			}
		}

		/// <summary>
		/// Adds a file or folder and starts working out its size (task). A path that is in the set
		/// already, or inside a folder of it, is refused with the reason in error; items inside an
		/// added folder leave the set, the folder covers them.
		/// </summary>
		public bool TryAddAsync (string path, out string error, out Task task)
		{
			task = null;
			error = null;
			path = path.Length > 1 ? path.TrimEnd ('/') : path;
			var item = new FileFolder (path, FileSystemUtilities.DirectoryExists (path));
			lock (items) {
				var covering = items.FirstOrDefault (i => i.FullPath == path || i.IsDirectory && IsInside (path, i.FullPath));
				if (covering != null) {
					error = covering.FullPath == path
						? string.Format (Properties.Resources.FileFolderContainer_TryAdd_already_in_backupset, path)
						: string.Format (Properties.Resources.FileFolderContainer_TryAdd_in_folder_of_backupset, path, covering.FullPath);
					return false;
				}
				if (item.IsDirectory) {
					foreach (var inner in items.Where (i => IsInside (i.FullPath, path)).ToList ()) {
						repository.Remove (inner.FullPath);
						items.Remove (inner);
					}
				}
				repository.Add (new FileFolderRecord (path, item.IsDirectory));
				items.Add (item);
				task = Task.Run (() => { Calculate (item); DataSizeUpdated?.Invoke (); });
				calculations.Add (task);
			}
			DataUpdated?.Invoke ();
			DataSizeUpdated?.Invoke ();
			return true;
		}

		public void RemoveAt (int index)
		{
			lock (items) {
				repository.Remove (items [index].FullPath);
				items.RemoveAt (index);
			}
			DataSizeUpdated?.Invoke ();
		}

		public void CheckAvailabilityAll ()
		{
			foreach (var item in Snapshot ())
				item.Exists = Exists (item);
			DataUpdated?.Invoke ();
		}

		public void RecalculateAllItemsSize ()
		{
			foreach (var item in Snapshot ())
				Calculate (item);
			DataSizeUpdated?.Invoke ();
		}

		/// <summary>Waits up to the given seconds for the sizes of added items; false when they are not done.</summary>
		public bool WaitForFolderCalculation (int seconds)
		{
			Task[] pending;
			lock (items) {
				calculations.RemoveAll (t => t.IsCompleted);
				pending = calculations.ToArray ();
			}
			return pending.Length == 0 || Task.WaitAll (pending, TimeSpan.FromSeconds (seconds));
		}

		List<FileFolder> Snapshot ()
		{
			lock (items) return items.ToList ();
		}

		void Calculate (FileFolder item)
		{
			item.Exists = Exists (item);
			item.Size = item.Exists ? SizeOf (item.FullPath) : 0;
		}

		static bool Exists (FileFolder item)
		{
			return item.IsDirectory ? FileSystemUtilities.DirectoryExists (item.FullPath) : FileSystemUtilities.FileExists (item.FullPath);
		}

		static bool IsInside (string path, string folder)
		{
			return path.StartsWith (folder.TrimEnd ('/') + "/", StringComparison.Ordinal);
		}

		static long SizeOf (string path)
		{
			Stat st;
			if (Syscall.stat (path, out st) != 0)
				return 0;
			if ((st.st_mode & FilePermissions.S_IFMT) != FilePermissions.S_IFDIR)
				return st.st_size;

			long size = 0;
			try {
				foreach (var entry in Directory.EnumerateFileSystemEntries (path)) {
					if (Syscall.lstat (entry, out st) != 0)
						continue;
					var type = st.st_mode & FilePermissions.S_IFMT;
					if (type == FilePermissions.S_IFDIR)
						size += SizeOf (entry);
					else if (type == FilePermissions.S_IFREG)
						size += st.st_size;
				}
			} catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) {
				// An unreadable folder counts with what could be read.
			}
			return size;
		}
	}
}
