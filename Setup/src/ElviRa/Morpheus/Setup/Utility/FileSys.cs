using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace ElviRa.Morpheus.Setup.Utility
{
	/// <summary>
	/// File operations for install steps. The Safe copies move what they replace to a backup beside
	/// it and return the backup's path (null when nothing was replaced); Commit discards the backup
	/// and Rollback puts it back.
	/// </summary>
	public static class FileSys
	{
		public static void CreateFolder(string path)
		{
			Directory.CreateDirectory(path);
		}

		public static bool FileExists(string path)
		{
			return File.Exists(path);
		}

		/// <summary>
		/// The file version of an executable or library; null when the file is missing or carries
		/// no version.
		/// </summary>
		public static Version GetFileVersion(string file)
		{
			if (!File.Exists(file))
				return null;
			var info = FileVersionInfo.GetVersionInfo(Path.GetFullPath(file));
			if (string.IsNullOrEmpty(info.FileVersion))
				return null;
			return new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
		}

		/// <summary>
		/// True when the destination is missing, or when the source has a higher file version or,
		/// lacking versions, a later write time.
		/// </summary>
		public static bool IsSourceFileNewer(string source, string destination)
		{
			if (!File.Exists(destination))
				return true;
			var sourceVersion = GetFileVersion(source);
			var destinationVersion = GetFileVersion(destination);
			if (sourceVersion != null && destinationVersion != null)
				return sourceVersion > destinationVersion;
			return File.GetLastWriteTimeUtc(source) > File.GetLastWriteTimeUtc(destination);
		}

		public static string[] GetFiles(string folder, string pattern, bool recursive)
		{
			return Directory.GetFiles(folder, pattern, recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
		}

		public static void CopyFile(string source, string destination)
		{
			CreateFolder(Path.GetDirectoryName(Path.GetFullPath(destination)));
			File.Copy(source, destination, true);
		}

		public static void CopyFolder(string source, string destination)
		{
			CopyFolder(source, destination, null, source);
		}

		private static void CopyFolder(string source, string destination, ICollection<string> exclusions, string root)
		{
			CreateFolder(destination);
			foreach (var file in Directory.GetFiles(source))
				if (!IsExcluded(file, exclusions, root))
					File.Copy(file, Path.Combine(destination, Path.GetFileName(file)), true);
			foreach (var folder in Directory.GetDirectories(source))
				if (!IsExcluded(folder, exclusions, root))
					CopyFolder(folder, Path.Combine(destination, Path.GetFileName(folder)), exclusions, root);
		}

		/// <summary>
		/// Exclusions are paths relative to the source folder, compared ignoring case.
		/// </summary>
		private static bool IsExcluded(string path, ICollection<string> exclusions, string root)
		{
			if (exclusions == null)
				return false;
			var relative = path.Substring(root.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			return exclusions.Any(e => string.Equals(e, relative, StringComparison.OrdinalIgnoreCase));
		}

		public static string SafeCopyFile(string source, string destination)
		{
			var backup = File.Exists(destination) ? BackupName(destination) : null;
			if (backup != null)
				File.Move(destination, backup);
			CopyFile(source, destination);
			return backup;
		}

		public static void CommitFile(string backup)
		{
			if (backup != null)
				DeleteFile(backup, true);
		}

		public static void RollbackFile(string destination, string backup)
		{
			DeleteFile(destination, true);
			if (backup != null)
				File.Move(backup, destination);
		}

		public static string SafeCopyFolder(string source, string destination, ICollection<string> exclusions)
		{
			var backup = Directory.Exists(destination) ? BackupName(destination) : null;
			if (backup != null)
				Directory.Move(destination, backup);
			CopyFolder(source, destination, exclusions, source);
			return backup;
		}

		public static void CommitFolder(string backup)
		{
			if (backup != null)
				DeleteFolder(backup, true);
		}

		public static void RollbackFolder(string destination, string backup)
		{
			DeleteFolder(destination, true);
			if (backup != null)
				Directory.Move(backup, destination);
		}

		/// <summary>
		/// Deletes the file if present; force clears a read-only attribute first.
		/// </summary>
		public static void DeleteFile(string path, bool force)
		{
			if (!File.Exists(path))
				return;
			if (force)
				File.SetAttributes(path, FileAttributes.Normal);
			File.Delete(path);
		}

		public static void DeleteFolder(string path, bool recursive)
		{
			if (Directory.Exists(path))
				Directory.Delete(path, recursive);
		}

		/// <summary>
		/// Removes the folder that holds path when nothing is left in it.
		/// </summary>
		public static void DeleteEmptyFolder(string path)
		{
			var folder = Path.GetDirectoryName(Path.GetFullPath(path));
			if (folder != null && Directory.Exists(folder) && !Directory.EnumerateFileSystemEntries(folder).Any())
				Directory.Delete(folder);
		}

		private static string BackupName(string path)
		{
			return string.Format("{0}.{1:N}.bak", Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar), Guid.NewGuid());
		}
	}
}
