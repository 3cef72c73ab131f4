/*
 * Wizard state for choosing among installed instances, plus whether the action needs existing
 * bits.
 */
using System.Windows.Forms;
using System.Collections.Generic;

namespace ElviRa.Morpheus.Setup.Wizard
{
	public interface InstanceSelectContext
	{
		bool ActionRequiresOldBits
		{
			get;
		}

		IEnumerable<Instance> InstalledInstances
		{
			get;
		}

		Instance Instance
		{
			get;
			set;
		}
	}
}
