/*
 * Wizard state for the install directory and whether the user chose it themselves.
 */
using System;
using System.Windows.Forms;

namespace ElviRa.Morpheus.Setup.Wizard
{
	public interface InstallLocationContext
	{
		string InstanceDir
		{
			get;
			set;
		}

		bool InstanceDirUserDefined
		{
			get;
			set;
		}

		SetupAction Action
		{
			get; set;	
		}
	}
}
