/*
 * Builds the project bar from the current project, if any, and the filters applied to it. Callers
 * add toggle and selectable filters one at a time after construction, and HasFilterApplied and the
 * two enumeration methods read those same lists. When no project is set, the token falls back to
 * the null identifier, the name to a localized all-projects label, and the hover URL to null. Each
 * selectable filter resolves its navigate and hover links from the identifier it filters to.
 */
namespace ElviRa.Web.Models.UI
{
	using System.Collections.Generic;
	using System.Linq;
	using ElviRa.Web.DomainServices;

	public class ProjectBarViewModel : SmartViewModel
	{
		private readonly Asset _currentProject;

		private readonly List<ToggleProjectFilterViewModel> _activeToggleFilters;

		private readonly List<SelectableProjectFilterViewModel> _activeSelectableFilters;

		private readonly IUserSettingsService _userSettings;

		public ProjectPathViewModel ProjectPath { get; set; } = new ProjectPathViewModel();

		public ProjectBarViewModel(IUserSettingsService userSettings, Asset currentProject)
		{
			_currentProject = currentProject;
			_userSettings = userSettings;
			_activeToggleFilters = new List<ToggleProjectFilterViewModel>();
			_activeSelectableFilters = new List<SelectableProjectFilterViewModel>();
		}

		public bool HasFilterApplied
		{
			get { return _activeToggleFilters.Any() || _activeSelectableFilters.Any(); }
		}
		
		public bool ShowProjectPath
		{
			get { return _userSettings.IsProjectPathShown; }
		}

		public bool HasCurrentProject
		{
			get { return _currentProject != null; }
		}

		public string CurrentProjectOidToken
		{
			get { return HasCurrentProject ? _currentProject.Oid.Token : Oid.Null.Token; }
		}

		public string CurrentProjectName
		{
			get { return HasCurrentProject ? _currentProject.GetAttributeValue("Name").ToString() : Localize("Text'AllProjectsSelection"); }
		}

		public string CurrentProjectHoverUrl
		{
			get { return HasCurrentProject ? Resolver.HoverPath(_currentProject.Oid) : null; }
		}

		/// <summary>
		/// Returns the backing list itself, so filters added afterwards show up when it is
		/// enumerated again.
		/// </summary>
		public IEnumerable<ToggleProjectFilterViewModel> ActiveToggleFilters()
		{
			return _activeToggleFilters;
		}

		public IEnumerable<SelectableProjectFilterViewModel> ActiveSelectableFilters()
		{
			return _activeSelectableFilters;
		}

		/// <summary>
		/// Names are not checked for duplicates; each call appends another entry.
		/// </summary>
		public void AddActiveToggelFilter(string name, string clearUrl)
		{
			_activeToggleFilters.Add(new ToggleProjectFilterViewModel {Name = name, ClearUrl = clearUrl});
		}

		public void AddActiveSelectableFilter(string filterName, string filterLabel, Oid filteredTo, string clearUrl)
		{
			// The constructor stores the identifier, then the initializer sets the name, label and
			// clear URL.
			_activeSelectableFilters.Add(new SelectableProjectFilterViewModel(filteredTo) {Name = filterName, Label = filterLabel, ClearUrl = clearUrl});
		}
	}

	public class ToggleProjectFilterViewModel
	{
		public string Name { get; set; }

		public string ClearUrl { get; set; }
	}

	public class SelectableProjectFilterViewModel : SmartViewModel
	{
		private readonly Oid _filteredTo;

		public SelectableProjectFilterViewModel(Oid filteredTo)
		{
			_filteredTo = filteredTo;
		}

		public string Name { get; set; }

		public string ClearUrl { get; set; }

		public string NavigateUrl
		{
			get { return Resolver.DetailPath(_filteredTo); }
		}

		public string HoverUrl
		{
			get { return Resolver.HoverPath(_filteredTo); }
		}

		public string Label { get; set; }
	}
}
