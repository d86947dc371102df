/*
 * Reads and writes one user's rows of the backupset table in the config database. Every statement
 * is filtered by, or stamped with, the user name given at construction. Each call asks DB.Config()
 * anew, so it throws InvalidOperationException when no database factory is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using S = VALSAFEN.Client.Core.DB.Repositories.Mac.Schemes.BackupsetScheme;

namespace VALSAFEN.Client.Core.DB.Repositories.Mac
{
	/// <summary>
	/// A user's backup set in config.db of the logged-in profile (DB.Config()).
	/// </summary>
	public class BackupsetRepository
	{
		readonly string userName;

		public BackupsetRepository (string userName)
		{
			if (string.IsNullOrEmpty (userName))
				throw new ArgumentNullException (nameof (userName));

			this.userName = userName;
		}

		/// <summary>The user's files and folders in the order they were added.</summary>
		public List<FileFolderRecord> LoadBackupset ()
		{
			// isDirectory is read back as bool through DatabaseRow's conversion of the stored 1 or
			// 0.
			var sql = string.Format ("SELECT {0}, {1} FROM {2} WHERE {3} = ? ORDER BY id", S.FullPath, S.IsDirectory, S.Table, S.UserName);
			return DB.Config ().ExecuteQuery (sql, userName)
				.Select (row => new FileFolderRecord (row.As<string> (S.FullPath), row.As<bool> (S.IsDirectory)))
				.ToList ();
		}

		public void Add (FileFolderRecord record)
		{
			if (record == null)
				throw new ArgumentNullException (nameof (record));

			var sql = string.Format ("INSERT INTO {0} ({1}, {2}, {3}, {4}) VALUES (?, ?, ?, ?)", S.Table, S.UserName, S.FullPath, S.IsDirectory, S.Added);
			// The flag is stored as 1 or 0 to match that read, and the added time is in UTC.
			DB.Config ().ExecuteNonQuery (sql, userName, record.FullPath, record.IsDirectory ? 1 : 0, DateTime.UtcNow);
		}

		public void Remove (string fullPath)
		{
			var sql = string.Format ("DELETE FROM {0} WHERE {1} = ? AND {2} = ?", S.Table, S.UserName, S.FullPath);
			// This removes this user's rows with exactly this path; other users' rows stay, and an
			// unknown path changes nothing.
			DB.Config ().ExecuteNonQuery (sql, userName, fullPath);
		}
	}
}
