namespace ElviRa.Setup.Utility
{
	/// <summary>
	/// What IIS offers the installer, one implementation per IIS generation (IIS6 over ADSI, IIS7
	/// over Microsoft.Web.Administration); the IIS facade picks one by the installed version.
	/// </summary>
	internal interface IISImpl
	{
		void CommitChanges();
		void Stop();
		void Start();
		IIS.VirtualDir GetVirtualDir(string websiteRootPath, string vdirName);
		IIS.Location GetLocation(string websiteRootPath, string webPath, bool isRoot, bool isRootDeployment);
		bool DoesVirtualDirExist(string websiteRootPath, string vdirName);
		bool IsVirtualDirAnApplication(string websiteRootPath, string vdirName);
		void RemoveVirtualDir(string websiteRootPath, string vdirName);
		void CreateWebApp(string websiteRootPath, string vdirName, string appName, string poolName);
		bool RemoveWebApp(string websiteRootPath, string vdirName, out string appName, out string poolName);
		void IsolateWebApp(string webSite, string webApp, string poolName);
		bool GetOrCreateAppPool(string name);
		bool CreateWebsite(string name, string protocol, string bindingInfo, string webdir);
		bool DeleteWebsite(string website);
		string UpdateBinding(string name, string protocol, string bindingInfo);
		IIS.AppPoolConfig ConfigureAppPool(string poolName, IIS.AppPoolConfig config);
		void DeleteAppPool(string name);
		IIS.WebSite[] GetWebSites();
		string TranslateExistingWebSiteRootPath(string existingPath);
		bool Is32bitAppOnWin64 { get; }
	}
}
