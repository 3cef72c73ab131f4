/*
 * Lists the installed instances. On first use it enumerates the subkeys of the uninstall key and
 * builds an ExistingInstance for each one. The list is cached for the manager's lifetime, so
 * instances added to the registry afterwards are not seen. Enumeration, Count and the name indexer
 * all go through that cached list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup
{
	public class InstanceManager : IEnumerable<Instance>
	{
		private IList<Instance> _instances;
		private readonly CommandLine _commandLine;

		public InstanceManager(CommandLine commandLine)
		{
			_commandLine = commandLine;
		}

		private IList<Instance> Instances
		{
			get
			{
				LoadInstancesFromRegistry();
				return _instances;
			}
		}

		private void LoadInstancesFromRegistry()
		{
			if (_instances != null) return;
			var instances = new List<Instance>();
			// A missing uninstall key yields null, which is treated here as having no instances.
			var subKeyNames = Reg.Default.GetSubKeyNames(Constants.UninstallKey) ?? new string[0];
			foreach (var key in subKeyNames)
				instances.Add(LoadInstance(key));
			_instances = instances;
		}

		private Instance LoadInstance(string instanceSubKey)
		{
			string key = Constants.UninstallKey + @"\" + instanceSubKey;
			var instance = new ExistingInstance(key, _commandLine);
			instance.LoadFromRegistry(key);
			return instance;
		}

		#region IEnumerable<Instance> Members

		public IEnumerator<Instance> GetEnumerator()
		{
			return Instances.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		public int Count
		{
			get { return Instances.Count; }
		}

		public Instance this[string instanceName]
		{
			// Matches the name exactly and case-sensitively, returning the first match or null
			// when no instance has that name.
			get { return Instances.FirstOrDefault(instance => instance.Name == instanceName); }
		}
	}
}
