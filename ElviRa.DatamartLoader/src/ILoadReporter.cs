/*
 * Callbacks for a load's lifecycle: start, success, or failure with its exception.
 */
using System;

namespace ElviRa.Morpheus
{
	public interface ILoadReporter
	{
		void Begin();
		void Complete();
		void Failed(Exception exception);
	}
}
