/*
 * Lists the setup actions as flags; Upgrade's value 0x03 has both the Install and Uninstall bits
 * set, so a flag test for either is true for Upgrade.
 */
using System;
namespace ElviRa.Morpheus.Setup
{
	[Flags]
	public enum SetupAction
	{
		Unknown = 0x00,
		Install = 0x01,
		Uninstall = 0x02,
		Upgrade = 0x03
	}
}
