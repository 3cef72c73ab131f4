/*
 * Finds the running setup executable's folder, version and command line, and uses a named system
 * mutex to tell whether another setup process already holds it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace ElviRa.Morpheus.Setup
{
	public class SetupExeInfo : IDisposable
	{
		private Mutex _mutex;

		public string Directory { get { return Path.GetDirectoryName(Application.ExecutablePath); } }
		public Version Version { get { return Assembly.GetEntryAssembly().GetName().Version; } }
		public string CommandLine { get { return Environment.CommandLine; } }

	    public bool IsOnlyRunningSetup()
	    {
	        if (_mutex != null)
	            return true;

	        bool createdNew;
	        // Requests initial ownership. If the mutex already existed, this handle is closed and
	        // false is returned; after a success, repeat calls return true at once.
	        var mutex = new Mutex(true, Constants.MutexId, out createdNew);
	        if (createdNew)
	        {
	            _mutex = mutex;
	            return true;
	        }

			mutex.Close();
	        return false;
	    }

		public void Dispose()
		{
			if (_mutex != null) _mutex.Close();
		}
	}
}
