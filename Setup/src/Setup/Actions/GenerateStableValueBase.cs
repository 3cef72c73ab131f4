/*
 * Produces a per-instance string setting, stores it in the registry and queues a web.config
 * appSettings fixup for it. The constructor first reuses the value already stored under the
 * instance key, then falls back to the supplied default, and only then generates 32 random bytes
 * and hex-encodes them, so reruns keep the same value. Subclasses supply only the value name,
 * which serves as both the registry value name and the appSettings key.
 */
using System.Collections;
using System.Runtime;
using ElviRa.Setup;
using ElviRa.Setup.Install;
using ElviRa.Setup.Utility;
using ElviRa.Utility;
namespace Setup.Actions {
	public abstract class GenerateStableValueBase : InstallSequence {
		protected GenerateStableValueBase(string description, string instancekey, IDictionary webconfigfixups, string defaultKey = null)
				: base(description) {
			var value = (string) Reg.Default.GetValue(instancekey, ValueName) ?? defaultKey;
			if(value == null) {
				var bytes = new byte[32];
				V1Random.GetCryptoBytes(bytes);
				value = Hex.Encode(bytes);
			}
			// An empty string, whether from the registry or from the default, adds no registry
			// step and no fixup.
			if(value != "") {
				Add(new InstallReg(instancekey, ValueName, value));
				webconfigfixups.Add(@"//appSettings/add[@key='" + ValueName + @"']/@value", value);
			}
		}

		/// <summary>
		/// Read from the base constructor before the subclass constructor runs, so overrides must
		/// return a constant and must not depend on subclass fields.
		/// </summary>
		protected abstract string ValueName { get; }
	}

	public class GenerateSigningKey : GenerateStableValueBase {
		public GenerateSigningKey(string instancekey, IDictionary webconfigfixups, string defaultKey = null)
			: base("Signing Key", instancekey, webconfigfixups, defaultKey) {}

		protected override string ValueName { get { return "ElviRa.Web.Authenticator.SigningKey"; } }
	}

	public class GenerateInstanceId : GenerateStableValueBase {
		public GenerateInstanceId(string instancekey, IDictionary webconfigfixups)
				: base("Instance Id", instancekey, webconfigfixups) {}

		protected override string ValueName { get { return "ElviRa.Web.InstanceId"; } }
	}
}
