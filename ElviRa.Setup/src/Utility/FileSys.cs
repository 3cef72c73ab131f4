using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace ElviRa.Setup.Utility
{
	/// <summary>
	/// File and folder operations for the install steps. MakeBackup moves what stands at a path
	/// aside, beside it, so the step can write fresh content there; Discard then drops the backup
	/// on commit, and Restore puts it back on rollback.
	/// </summary>
	public static class FileSys
	{
		public class Backup
		{
			/// <summary>Where the old content now is; null when nothing stood at Original.</summary>
			public readonly string Temp;
			public readonly string Original;

			internal Backup(string original, string temp)
			{
				Original = original;
				Temp = temp;
			}

			public void Discard()
			{
				Delete(Temp);
			}

			/// <summary>Removes what was written at Original and moves the old content back.</summary>
			public void Restore()
			{
				Delete(Original);
				if (Temp == null)
					return;
				if (Directory.Exists(Temp))
					Directory.Move(Temp, Original);
				else if (File.Exists(Temp))
					File.Move(Temp, Original);
			}
		}

		public static Backup MakeBackup(string path)
		{
			if (!Exists(path))
				return new Backup(path, null);
			string temp = path.TrimEnd('\\', '/') + "." + Guid.NewGuid().ToString("N").Substring(0, 8) + ".bak";
			if (Directory.Exists(path))
				Directory.Move(path, temp);
			else
				File.Move(path, temp);
			return new Backup(path, temp);
		}

		public static void CreateFolder(string path)
		{
			Directory.CreateDirectory(path);
		}

		public static bool FileExists(string path)
		{
			return File.Exists(path);
		}

		public static void CopyFile(string source, string destination)
		{
			CreateFolder(Path.GetDirectoryName(Path.GetFullPath(destination)));
			if (File.Exists(destination))
				File.SetAttributes(destination, FileAttributes.Normal);
			File.Copy(source, destination, true);
		}

		public static void CopyFolder(string source, string destination)
		{
			CopyFolder(source, destination, null);
		}

		/// <summary>
		/// Exclusions are folder or file paths relative to the source, compared ignoring case; an
		/// excluded folder is skipped with all it holds.
		/// </summary>
		public static void CopyFolder(string source, string destination, ICollection<string> exclusions)
		{
			CopyFolder(source, destination, exclusions, "");
		}

		private static void CopyFolder(string source, string destination, ICollection<string> exclusions, string relative)
		{
			CreateFolder(destination);
			foreach (string file in Directory.GetFiles(source))
				if (!IsExcluded(exclusions, relative + Path.GetFileName(file)))
					CopyFile(file, Path.Combine(destination, Path.GetFileName(file)));
			foreach (string folder in Directory.GetDirectories(source))
			{
				string name = Path.GetFileName(folder);
				if (!IsExcluded(exclusions, relative + name))
					CopyFolder(folder, Path.Combine(destination, name), exclusions, relative + name + "/");
			}
		}

		private static bool IsExcluded(ICollection<string> exclusions, string relative)
		{
			return exclusions != null && exclusions.Any(e => string.Equals(e.Replace('\\', '/').Trim('/'), relative, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Makes origin a symbolic link to the file target; origin must not exist.
		/// </summary>
		public static void CreateSymbolicLink(string origin, string target)
		{
			bool done = Environment.OSVersion.Platform == PlatformID.Unix
				? symlink(target, origin) == 0
				: CreateSymbolicLinkW(origin, target, 0);
			if (!done)
				throw new IOException(string.Format("Cannot create symbolic link {0} -> {1} (error {2})", origin, target, Marshal.GetLastWin32Error()));
		}

		[DllImport("kernel32.dll", EntryPoint = "CreateSymbolicLinkW", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern bool CreateSymbolicLinkW(string lpSymlinkFileName, string lpTargetFileName, int dwFlags);

		[DllImport("libc", SetLastError = true)]
		private static extern int symlink(string target, string linkpath);

		/// <summary>
		/// Deletes path when it is an empty folder, or else the folder holding path when it is left
		/// empty.
		/// </summary>
		public static void DeleteEmptyFolder(string path)
		{
			string folder = Directory.Exists(path) ? path : Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder) && !Directory.EnumerateFileSystemEntries(folder).Any())
				Directory.Delete(folder);
		}

		public static void DeleteFile(string path)
		{
			DeleteFile(path, false);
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
		/// A folder is in use when it cannot be renamed, as when a running process holds a file in
		/// it open (Windows).
		/// </summary>
		public static bool FolderInUse(string path)
		{
			if (!Directory.Exists(path))
				return false;
			string moved = path.TrimEnd('\\', '/') + ".inuse";
			try
			{
				Directory.Move(path, moved);
			}
			catch (IOException)
			{
				return true;
			}
			catch (UnauthorizedAccessException)
			{
				return true;
			}
			Directory.Move(moved, path);
			return false;
		}

		/// <summary>
		/// The file version of an executable or library; null when the file is missing or carries
		/// none.
		/// </summary>
		public static Version GetFileVersion(string file)
		{
			if (!File.Exists(file))
				return null;
			FileVersionInfo info = FileVersionInfo.GetVersionInfo(file);
			if (info.FileMajorPart == 0 && info.FileMinorPart == 0 && info.FileBuildPart == 0 && info.FilePrivatePart == 0)
				return null;
			return new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
		}

		/// <summary>
		/// The pattern may start with folders, as in "bin\*.dll"; either slash separates them.
		/// </summary>
		public static string[] GetFiles(string folder, string pattern, bool recursive)
		{
			int slash = pattern.LastIndexOfAny(new[] { '\\', '/' });
			if (slash >= 0)
			{
				folder = Path.Combine(folder, pattern.Substring(0, slash).Replace('\\', Path.DirectorySeparatorChar));
				pattern = pattern.Substring(slash + 1);
			}
			return Directory.GetFiles(folder, pattern, recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
		}

		/// <summary>
		/// True when the destination is missing, or the source has a higher file version or,
		/// with equal or no versions, a later write time.
		/// </summary>
		public static bool IsSourceFileNewer(string source, string destination)
		{
			if (!File.Exists(destination))
				return true;
			Version sv = GetFileVersion(source);
			Version dv = GetFileVersion(destination);
			if (sv != null && dv != null && sv != dv)
				return sv > dv;
			return File.GetLastWriteTimeUtc(source) > File.GetLastWriteTimeUtc(destination);
		}

		public static void SetReadOnly(string path)
		{
			File.SetAttributes(path, File.GetAttributes(path) | FileAttributes.ReadOnly);
		}

		public static void Touch(string path)
		{
			if (File.Exists(path))
				File.SetLastWriteTimeUtc(path, DateTime.UtcNow);
		}

		private static bool Exists(string path)
		{
			return File.Exists(path) || Directory.Exists(path);
		}

		private static void Delete(string path)
		{
			if (path == null)
				return;
			if (Directory.Exists(path))
				Directory.Delete(path, true);
			else if (File.Exists(path))
			{
				File.SetAttributes(path, FileAttributes.Normal);
				File.Delete(path);
			}
		}
	}
}
