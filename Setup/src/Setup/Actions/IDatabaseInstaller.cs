/*
 * Internal installer contract holding a settable hashtable of existing objects and a connection
 * exposed only as an untyped object.
 */
using System;
using System.Data.SqlClient;
using System.Collections;
using static ElviRa.Morpheus.Setup.Utility.Database;
using ElviRa.Morpheus.Setup.Utility;

namespace Setup.Actions
{
	internal interface IDatabaseInstaller
	{
		Hashtable ExistingObjects
		{
			get;
			set;
		}

		Object Connection
		{
			get;
		}
	}
}
