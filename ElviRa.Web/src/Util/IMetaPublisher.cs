/*
 * Publish performs a publish, and LastPublished is nullable, so it can report no publish time.
 */
using System;

namespace ElviRa.Web.Util
{
	public interface IMetaPublisher
	{
		DateTime? LastPublished { get; }

		void Publish();
	}
}
