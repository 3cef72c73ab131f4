using System;
using Microsoft.Win32;

namespace ElviRa.Morpheus.Setup.Utility
{
	/// <summary>
	/// Registry access by full path strings such as "HKLM\SOFTWARE\...". A missing key reads as
	/// null; writes create the key as needed.
	/// </summary>
	public class Reg
	{
		public static readonly Reg Default = new Reg(RegistryView.Default);

		private readonly RegistryView _view;

		private Reg(RegistryView view)
		{
			_view = view;
		}

		public object GetValue(string key, string name)
		{
			using (var k = Open(key, false))
				return k == null ? null : k.GetValue(name);
		}

		/// <summary>
		/// Sets the value and returns the one it replaces (null when there was none). A null value
		/// deletes the named value instead.
		/// </summary>
		public object SetValue(string key, string name, object value)
		{
			if (value == null)
			{
				using (var k = Open(key, true))
				{
					if (k == null)
						return null;
					var old = k.GetValue(name);
					k.DeleteValue(name, false);
					return old;
				}
			}
			using (var k = Create(key))
			{
				var old = k.GetValue(name);
				k.SetValue(name, value);
				return old;
			}
		}

		public string[] GetSubKeyNames(string key)
		{
			using (var k = Open(key, false))
				return k == null ? null : k.GetSubKeyNames();
		}

		/// <summary>
		/// Deletes the key only when it holds neither values nor subkeys.
		/// </summary>
		public void DeleteEmptyKey(string key)
		{
			using (var k = Open(key, false))
				if (k == null || k.ValueCount > 0 || k.SubKeyCount > 0)
					return;
			DeleteKey(key, false);
		}

		public void DeleteKey(string key)
		{
			DeleteKey(key, false);
		}

		public void DeleteKey(string key, bool recursive)
		{
			string parent, name;
			SplitParent(key, out parent, out name);
			using (var k = Open(parent, true))
			{
				if (k == null)
					return;
				if (recursive)
					k.DeleteSubKeyTree(name, false);
				else
					k.DeleteSubKey(name, false);
			}
		}

		private RegistryKey Open(string key, bool writable)
		{
			string path;
			using (var root = Root(key, out path))
				return root.OpenSubKey(path, writable);
		}

		private RegistryKey Create(string key)
		{
			string path;
			using (var root = Root(key, out path))
				return root.CreateSubKey(path);
		}

		private RegistryKey Root(string key, out string path)
		{
			int slash = key.IndexOf('\\');
			string hive = slash < 0 ? key : key.Substring(0, slash);
			path = slash < 0 ? "" : key.Substring(slash + 1);
			return RegistryKey.OpenBaseKey(ParseHive(hive), _view);
		}

		private static RegistryHive ParseHive(string hive)
		{
			switch (hive.ToUpperInvariant())
			{
				case "HKLM":
				case "HKEY_LOCAL_MACHINE":
					return RegistryHive.LocalMachine;
				case "HKCU":
				case "HKEY_CURRENT_USER":
					return RegistryHive.CurrentUser;
				default:
					throw new ArgumentException("Unknown registry hive " + hive);
			}
		}

		private static void SplitParent(string key, out string parent, out string name)
		{
			int slash = key.LastIndexOf('\\');
			parent = key.Substring(0, slash);
			name = key.Substring(slash + 1);
		}
	}
}
