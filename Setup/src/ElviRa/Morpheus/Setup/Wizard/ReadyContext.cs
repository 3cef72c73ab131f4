/*
 * Read-only summary of every earlier wizard choice: instance, directory, action, old and new
 * versions, datamart and analytics parameters, deletion and integration flags.
 */
using System;
using System.Windows.Forms;

namespace ElviRa.Morpheus.Setup.Wizard
{
	public interface ReadyContext
	{
		Instance Instance
		{
			get;
		}

		string InstanceDir
		{
			get;
		}

		bool InstanceDirUserDefined
		{
			get;
		}

		SetupAction Action
		{
			get;
		}

		DatabaseParameters Datamart
		{
			get;
		}

		bool DeleteDatabase
		{
			get;
		}
		Version OldAppVersion
		{
			get;
		}

		Version NewAppVersion
		{
			get;
		}

		DatabaseParameters Analytics
		{
			get;
		}

        bool IntegrateAnalytics
        {
            get;
        }
    }
}
