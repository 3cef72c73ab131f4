/*
 * Event data carrying the Oid an operation ran on, its argument dictionary and its result, all
 * fixed at construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ElviRa
{
	public class OperationExecutedEventArgs : EventArgs
	{
		public readonly Oid Oid;
		public readonly object Result;
		public readonly IDictionary Args;

		public OperationExecutedEventArgs(Oid oid, IDictionary args, object result)
		{
			Oid = oid;
			Args = args;
			Result = result;
		}
	}
}
