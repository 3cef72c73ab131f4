/*
 * Read-only wizard state for the database setup step: the chosen action, three database parameter
 * sets and the analytics-related flags.
 */
using System;
using System.Windows.Forms;

namespace ElviRa.Morpheus.Setup.Wizard
{
	public interface DatabaseInfoSetupContext
	{
		bool ActionRequiresNewBits { get; }

		DatabaseParameters Enterprise { get; }
		DatabaseParameters Datamart { get; }
		DatabaseParameters Analytics { get; }
		SetupAction Action { get;  }
		bool IntegrateAnalytics { get; }
		bool IsAddingAnalytics { get; }
	}
}
