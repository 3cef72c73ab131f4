using System;
using Microsoft.Win32;

namespace ElviRa.Setup.Utility
{
	/// <summary>
	/// Registry access by full key paths such as "HKLM\SOFTWARE\...", in one registry view:
	/// Default (the process's own), Native (the operating system's) and _64 (the 64-bit view).
	/// A missing key reads as null, as empty name lists and as zero counts; writes create the key.
	/// </summary>
	public sealed class Reg
	{
		public static readonly Reg Default = new Reg(RegistryView.Default);
		public static readonly Reg Native = new Reg(Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
		public static readonly Reg _64 = new Reg(RegistryView.Registry64);

		private readonly RegistryView _view;

		private Reg(RegistryView view)
		{
			_view = view;
		}

		public object GetValue(string key, string name)
		{
			using (RegistryKey k = Open(key, false))
				return k == null ? null : k.GetValue(name);
		}

		/// <summary>
		/// Returns the value it replaces (null when there was none); a null value deletes the named
		/// value, so writing back an old null undoes a write.
		/// </summary>
		public object SetValue(string key, string name, object value)
		{
			using (RegistryKey k = value == null ? Open(key, true) : Create(key))
			{
				if (k == null)
					return null;
				object old = k.GetValue(name);
				if (value == null)
					k.DeleteValue(name, false);
				else
					k.SetValue(name, value);
				return old;
			}
		}

		public bool KeyExists(string key)
		{
			using (RegistryKey k = Open(key, false))
				return k != null;
		}

		public string[] GetSubKeyNames(string key)
		{
			using (RegistryKey k = Open(key, false))
				return k == null ? new string[0] : k.GetSubKeyNames();
		}

		public string[] GetValueNames(string key)
		{
			using (RegistryKey k = Open(key, false))
				return k == null ? new string[0] : k.GetValueNames();
		}

		public int SubKeyCount(string key)
		{
			using (RegistryKey k = Open(key, false))
				return k == null ? 0 : k.SubKeyCount;
		}

		public int ValueCount(string key)
		{
			using (RegistryKey k = Open(key, false))
				return k == null ? 0 : k.ValueCount;
		}

		/// <summary>
		/// Deletes the key only when it holds neither values nor subkeys.
		/// </summary>
		public void DeleteEmptyKey(string key)
		{
			if (KeyExists(key) && SubKeyCount(key) == 0 && ValueCount(key) == 0)
				DeleteKey(key, false);
		}

		public void DeleteKey(string key)
		{
			DeleteKey(key, false);
		}

		public void DeleteKey(string key, bool recursive)
		{
			int slash = key.LastIndexOf('\\');
			using (RegistryKey parent = Open(key.Substring(0, slash), true))
			{
				if (parent == null)
					return;
				if (recursive)
					parent.DeleteSubKeyTree(key.Substring(slash + 1), false);
				else
					parent.DeleteSubKey(key.Substring(slash + 1), false);
			}
		}

		private RegistryKey Open(string key, bool writable)
		{
			string path;
			using (RegistryKey root = Root(key, out path))
				return root.OpenSubKey(path, writable);
		}

		private RegistryKey Create(string key)
		{
			string path;
			using (RegistryKey root = Root(key, out path))
				return root.CreateSubKey(path);
		}

		private RegistryKey Root(string key, out string path)
		{
			int slash = key.IndexOf('\\');
			string hive = slash < 0 ? key : key.Substring(0, slash);
			path = slash < 0 ? "" : key.Substring(slash + 1);
			switch (hive.ToUpperInvariant())
			{
				case "HKLM":
				case "HKEY_LOCAL_MACHINE":
					return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, _view);
				case "HKCU":
				case "HKEY_CURRENT_USER":
					return RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, _view);
				default:
					throw new ArgumentException("Unknown registry hive in " + key);
			}
		}
	}
}
