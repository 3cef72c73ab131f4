/*
 * Wizard state for naming databases, exposing the action, the new application version, the
 * parameter sets and analytics flags; UseExistingUser is the only member the step can also set.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using static ElviRa.Morpheus.Setup.Utility.Database;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Wizard
{
	public interface DatabaseNameContext
	{
		SetupAction Action { get; }
		DatabaseParameters Enterprise { get; }
		DatabaseParameters Datamart { get; }
		Version NewAppVersion { get; }
		DatabaseParameters Analytics { get; }
		bool IntegrateAnalytics { get; }
		bool IsAddingAnalytics { get; }
		bool UseExistingUser { get; set; }
	}
}
