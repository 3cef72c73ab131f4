/*
 * Typed wrapper over StrongDictionary for string keys and SupportedVersion values; each member
 * forwards through the IDictionary interface, and the indexer getter casts the stored object back.
 */
using System.Collections;

namespace ElviRa.Setup.Configuration
{
	public class SupportedVersionDictionary : StrongDictionary
	{
		public SupportedVersionDictionary() : base(typeof(string), typeof(SupportedVersion), false) {}

		public void Add(string key, SupportedVersion value)
		{
			((IDictionary) this).Add(key, value);
		}

		public void Remove(string key)
		{
			((IDictionary) this).Remove(key);
		}

		public bool Contains(string key)
		{
			return ((IDictionary) this).Contains(key);
		}

		public SupportedVersion this [string key]
		{
			get { return (SupportedVersion) ((IDictionary) this)[key]; }
			set { ((IDictionary) this)[key] = value; }
		}
	}
}
