/*
 * Unloads the ASP.NET application domain the first time a watched file or folder is changed,
 * created, deleted or renamed; the two subclasses only choose what the watcher covers.
 */
using System.IO;
using System.Web;

namespace ElviRa.Web {
	public abstract class DomainWatcherBase {
		private FileSystemWatcher _watcher;

		protected DomainWatcherBase(FileSystemWatcher watcher) {
			_watcher = watcher;
			_watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.CreationTime;

			_watcher.Changed += HandleChanged;
			_watcher.Created += HandleChanged;
			_watcher.Deleted += HandleChanged;
			_watcher.Renamed += HandleChanged;

			_watcher.EnableRaisingEvents = true;
		}

		private void HandleChanged(object sender, System.EventArgs e) {
			// Events can arrive on several threads, so locking the sending watcher and nulling the
			// field makes the dispose and unload run once.
			lock(sender) {
				if(_watcher != null) {
					_watcher.Dispose();
					_watcher = null;

					HttpRuntime.UnloadAppDomain();
				}
			}
		}
	}

	public class DomainFileWatcher : DomainWatcherBase {
		public DomainFileWatcher(string dir, string file) : base(new FileSystemWatcher(dir, file)) {}
	}

	public class DomainFolderWatcher : DomainWatcherBase {
		public DomainFolderWatcher(string dir) : base(new FileSystemWatcher(dir)) {}
	}
}
