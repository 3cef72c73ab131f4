/*
 * Names an item and gives it a begin date and an optional end date.
 */
using System;

namespace ElviRa.Web.DomainServices {
	public interface IRelativeHtmlProgressBarContentDto {
		string Name { get; }
		DateTime BeginDate { get; }
		DateTime? EndDate { get; }
	}
}
