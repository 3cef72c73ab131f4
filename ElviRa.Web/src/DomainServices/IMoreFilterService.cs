/*
 * Lists the filter controls and visible filter items for a path, and applies values under a key.
 */
using System.Collections.Generic;
using ElviRa.Web.Filters;

namespace ElviRa.Web.DomainServices {
	public interface IMoreFilterService {
		IEnumerable<IFilterControl> GetFilterControls(string path);
		void Apply(string key, IEnumerable<string> values);
		IEnumerable<IFilterItem> GetVisibleFilterItems(string path);
	}
}
