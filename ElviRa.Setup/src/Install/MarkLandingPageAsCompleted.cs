/*
 * Queues one config write that sets "<product>LandingPage" to "true", for example
 * "PlannerLandingPage".
 */
using System;

namespace ElviRa.Setup.Install
{
	public class MarkLandingPageAsCompleted : SetSystemConfigTableValues
	{
		public MarkLandingPageAsCompleted(string database, object cn, string product, Func<bool> condition)
			: base("Configure Landing Page for " + product, condition)
		{
			AddConfigEntry(database, cn, product + "LandingPage", "true");
		}
	}
}
