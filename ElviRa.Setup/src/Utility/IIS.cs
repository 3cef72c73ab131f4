/*
 * Static front end for IIS configuration during setup: each public operation forwards to one
 * implementation object, which is chosen from the IIS version recorded in the registry (IIS7 for
 * 7.0 and later, IIS6 otherwise). The version number, the installed-component list and the
 * implementation are each computed on first use and then kept in static fields for the life of the
 * process. The nested types carry data between callers and the implementation: website
 * descriptions, app pool settings, parsed script map entries and ASP.NET handler paths. They also
 * include the Location and VirtualDir interfaces that the implementation returns.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.IO.Compression;
using Microsoft.Web.Administration;
using Mono.Cecil;
using ElviRa.Utility.Extensions;

namespace ElviRa.Setup.Utility
{
	using Location = IIS.Location;

	public sealed class IIS
	{
		/// <summary>
		/// Combined version number, null until VersionInstalled first runs.
		/// </summary>
		private static int? _versioninstalled;
		private const string ComponentsKeyName = @"HKLM\Software\Microsoft\InetStp\Components";
		/// <summary>
		/// Cached names of installed IIS features, null until InstalledComponents is first read.
		/// </summary>
		private static string[] _components;
		/// <summary>
		/// Set once by Impl and reused for every later call.
		/// </summary>
		private static IISImpl _impl;

		public static void CommitChanges()
		{
			Impl.CommitChanges();
		}

		public static void Stop()
		{
			Impl.Stop();
		}

		public static void Start()
		{
			Impl.Start();
		}

		public static void Restart()
		{
			// Stops and then starts through the same implementation, in that order.
			Impl.Stop();
			Impl.Start();
		}

		public static VirtualDir GetVirtualDir(string websiteRootPath, string vdirName)
		{
			return Impl.GetVirtualDir(websiteRootPath, vdirName);
		}

		public static Location GetLocation(string websiteRootPath, string webPath, bool isRoot, bool isRootDeployment)
		{
			return Impl.GetLocation(websiteRootPath, webPath, isRoot, isRootDeployment);
		}
		
		public static bool DoesVirtualDirExist(string websiteRootPath, string vdirName)
		{
			return Impl.DoesVirtualDirExist(websiteRootPath, vdirName);
		}

		public static bool IsVirtualDirAnApplication(string websiteRootPath, string vdirName)
		{
			return Impl.IsVirtualDirAnApplication(websiteRootPath, vdirName);
		}
		
		public static void RemoveVirtualDir(string websiteRootPath, string vdirName)
		{
			Impl.RemoveVirtualDir(websiteRootPath, vdirName);
		}
		
		public static void CreateWebApp(string websiteRootPath, string vdirName, string appName, string poolName)
		{
			Impl.CreateWebApp(websiteRootPath, vdirName, appName, poolName);
		}

		public static bool RemoveWebApp(string websiteRootPath, string vdirName, out string appName, out string poolName)
		{
			return Impl.RemoveWebApp(websiteRootPath, vdirName, out appName, out poolName);
		}

        public static void IsolateWebApp(string webSite, string webApp, string poolName)
		{
            Impl.IsolateWebApp(webSite, webApp, poolName);
		}

		public static bool GetOrCreateAppPool(string name)
		{
			return Impl.GetOrCreateAppPool(name);
		}

		public static bool CreateWebsite(string name, string protocol, string bindingInfo, string webdir)
		{
			return Impl.CreateWebsite(name, protocol, bindingInfo, webdir);
		}

		public static bool DeleteWebsite(string website)
		{
			return Impl.DeleteWebsite(website);
		}

		public static string UpdateBinding(string name, string protocol, string bindingInfo)
		{
			return Impl.UpdateBinding(name, protocol, bindingInfo);
		}

		public static AppPoolConfig ConfigureAppPool(string poolName, AppPoolConfig config)
		{
			return Impl.ConfigureAppPool(poolName, config);
		}

		public static void DeleteAppPool(string name)
		{
			Impl.DeleteAppPool(name);
		}

		public static WebSite[] GetWebSites()
		{
			return Impl.GetWebSites();
		}

        public static string TranslateExistingWebSiteRootPath(string existingPath)
        {
            return Impl.TranslateExistingWebSiteRootPath(existingPath);
        }

		public static bool Is32bitAppOnWin64
		{
			get
			{
				return Impl.Is32bitAppOnWin64;
			}
		}

		public static int VersionInstalled
		{
			get
			{
				// The version is encoded as major * 100 + minor, so 7.5 gives 705 and 10.0 gives
				// 1000.
				if (!_versioninstalled.HasValue)
				{
					int major = 0;
					int minor = 0;

					// Any failure reading either value, such as a missing key or a non-integer
					// value, is swallowed and keeps whatever was read so far. If nothing was read
					// the result is 0, which makes Impl pick IIS6.
					try
					{
						major = (int)Reg.Default.GetValue(@"HKLM\Software\Microsoft\InetStp", "MajorVersion");
						minor = (int)Reg.Default.GetValue(@"HKLM\Software\Microsoft\InetStp", "MinorVersion");
					}
					catch
					{
					}

					_versioninstalled = (major * 100) + minor;
				}

				return _versioninstalled.Value;
			}
		}

		public static string InetPubPath
		{
			get
			{
				// Returns the parent of the wwwroot path, so C:\inetpub\wwwroot gives C:\inetpub.
				return Path.GetDirectoryName((string)Reg.Native.GetValue(@"HKLM\SOFTWARE\Microsoft\InetStp", "PathWWWRoot"));
			}
		}

		public static string[] InstalledComponents
		{
			get
			{
				// The registry is read only once, so later changes to the component list are not
				// seen.
				return _components ?? (_components = Array.FindAll(Reg.Native.GetValueNames(ComponentsKeyName), Installed));
			}
		}

		private static bool Installed(string feature)
		{
			// Equals(object, object) matches only a value that is the boxed int 1; a string "1" or
			// a missing value (null) yields false.
			return Equals(Reg.Native.GetValue(ComponentsKeyName, feature), 1);
		}

		private static IISImpl Impl 
		{
			get
			{
				// The threshold 700 is IIS 7.0 under the VersionInstalled encoding: 705 picks
				// IIS7, while 600 or 0 picks IIS6.
				return _impl ?? (_impl = VersionInstalled >= 700 ? new IIS7() : new IIS6());
			}
		}

		/// <summary>
		/// Snapshot of one site whose fields cannot change after construction. Equality and hash
		/// code use only RootPath, compared ordinally, so two entries with the same root path but
		/// different names are equal.
		/// </summary>
		public class WebSite
		{
			public readonly string Name;

			/// <summary>Full path to the website's root folder. Case-sensitive.</summary>
			public readonly string RootPath;
			public readonly string Url;
			/// <summary>Physical path to the website's root folder.</summary>
			public readonly string PhysicalPath;

			public WebSite(string name, string rootPath, string url, string physicalPath)
			{
				Name = name;
				PhysicalPath = physicalPath;
				RootPath = rootPath;
				Url = url;
			}

			public override string ToString()
			{
				return Name;
			}

			public string Description
			{
				// Returns the name followed by the URL in parentheses, as used for display.
				get { return Name + " (" + Url + ")"; }
			}

			public override bool Equals(object obj)
			{
				var oth = obj as WebSite;
				return oth != null && RootPath == oth.RootPath;
			}

			public override int GetHashCode()
			{
				return RootPath.GetHashCode();
			}
		}

		/// <summary>
		/// Settings passed into ConfigureAppPool and returned from it.
		/// </summary>
		public class AppPoolConfig
		{
			public Version RuntimeVersion;
		}

		internal class ScriptMapEntry
		{
			public readonly string Extension;
			public readonly string HandlerPath;

			/// <summary>
			/// Takes the first two comma-separated fields, so ".aspx,C:\x\aspnet_isapi.dll,1,GET"
			/// gives ".aspx" and the dll path. Any further fields are ignored, and fewer than two
			/// fields throws IndexOutOfRangeException.
			/// </summary>
			public ScriptMapEntry(string rawEntry)
			{
				var entry = rawEntry.Split(',');
				Extension = entry[0];
				HandlerPath = entry[1];
			}
		}

		public class AspNetHandler
		{
			public const string WellKnownExtension = ".aspx";

			public readonly int Bitness;
			public readonly Version RuntimeVersion;
			public readonly string ScriptProcessor; // full path

			public AspNetHandler(string scriptProcessor)
			{
				ScriptProcessor = scriptProcessor;

				// C:\Windows\Microsoft.NET\Framework\v1.1.4322\aspnet_isapi.dll
				// C:\Windows\Microsoft.NET\Framework64\v3.0.4506\aspnet_isapi.dll
				var parent = Path.GetDirectoryName(scriptProcessor);
				var version = Path.GetFileName(parent);
				// For the second path above, the folder name "v3.0.4506" becomes Version 3.0.4506;
				// a folder name that does not parse as a version makes the constructor throw.
				RuntimeVersion = new Version(version.TrimStart('v'));

				var bitness = Path.GetFileName(Path.GetDirectoryName(parent));
				// The grandparent folder name decides the bitness, compared case-insensitively;
				// any name other than Framework64 counts as 32.
				Bitness = bitness.EqualsIgnoringCase("Framework64") ? 64 : 32;
			}
		}

		/// <summary>
		/// Handle on the configuration for one web path, obtained from GetLocation. It is
		/// disposable and has its own CommitChanges alongside the static one.
		/// </summary>
		public interface Location : IDisposable
		{
			void CommitChanges();
            void ConfigureApplication(bool isIntegratedAuth, string elviraHeaderValue);
			void ConfigureStaticContent();
			void ConfigurePrivate();
			void SetSecure(bool requireIntegratedAuth);
			void SetCacheExpiration(int days);
			void SetCustomCacheControl(string value);
			void RegisterWildcardScriptMap(Version requiredRuntimeVersion, IEnumerable<AspNetHandler> handlers);
			void RegisterScriptMap(string extension, Version requiredRuntimeVersion, IEnumerable<AspNetHandler> handlers);
			void RegisterMimeType(string extension, string mimeType);
		}

		/// <summary>
		/// Handle obtained from GetVirtualDir; its Path can be read and set, and AspNetHandlers
		/// lists the ASP.NET handlers exposed for it.
		/// </summary>
		public interface VirtualDir : IDisposable
		{
			string Path { get; set; }
			IEnumerable<AspNetHandler> AspNetHandlers { get; }
		}
	}
}
