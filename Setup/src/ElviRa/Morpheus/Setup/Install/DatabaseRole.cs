/*
 * Names two SQL Server fixed database roles, spelled exactly as the server spells them.
 */
using System.IO.Compression;
using System.Security.Principal;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Install
{
	public enum DatabaseRole {db_owner, db_datareader}
}
