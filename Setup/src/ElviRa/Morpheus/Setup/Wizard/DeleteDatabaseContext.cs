/*
 * Wizard state for deciding whether to delete the datamart database.
 */
using System;

namespace ElviRa.Morpheus.Setup.Wizard
{
	public interface DeleteDatabaseContext
	{
		SetupAction Action { get; }
		DatabaseParameters Datamart { get; }
		bool DeleteDatabase { get; set; }
	}
}
