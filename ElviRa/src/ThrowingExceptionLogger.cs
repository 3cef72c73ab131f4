/*
 * Logger that rethrows each logged exception instead of recording it.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ElviRa
{
	public class ThrowingExceptionLogger : IExceptionLogger
	{
		public void Log(Exception e)
		{
			throw e;
		}
	}
}
