/*
 * Holds an ordered list of column terms for a grid and builds it from a comma-separated token.
 * FromToken resolves each entry through a layout profile, so a leading '$' makes a grouped column,
 * a leading '%' makes a custom column from the custom-column list profile, and anything else
 * expands into attribute column terms. Grouped columns hold their own nested ColumnSelection, so
 * IsInSelection, IsIconColumn, IsRankColumn and Flatten look one or more levels into groups. The
 * IList members pass straight through to the private list, with no duplicate check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config.Profile;
using ElviRa.Web.Controls;

namespace ElviRa.Web {
	public class ColumnSelection : IList<ColumnTerm> {

		private class GridLayoutProfile : DelegatingProfile {
			public GridLayoutProfile(SystemProfile system)
				: base(system["GridLayout"]) { }
		}

		private class CustomColumnsListProfile : DelegatingProfile {
			public CustomColumnsListProfile(SystemProfile system)
				: base(system["CustomColumnsList"]) { }
		}

		/// <summary>
		/// A grouped column counts as an icon column when it has no columns at all, or when its
		/// first column is an icon column.
		/// </summary>
		public static bool IsIconColumn(ColumnTerm column) {
			if(column is IIconColumn){
				return true;
			}
			if(column is GroupedColumnTerm) {
				GroupedColumnTerm grouped = (GroupedColumnTerm) column;
				//if the group is empty or the first column is an icon column then yeah, show it.
				if(!grouped.ColumnSelection.Columns.Any() || grouped.ColumnSelection.Columns.First() is IIconColumn) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Only the grouped column's immediate columns are searched for a RankColumn, not nested
		/// groups.
		/// </summary>
		public static bool IsRankColumn(ColumnTerm column) {
			return
				column is RankColumn ||
				(column is GroupedColumnTerm && ((GroupedColumnTerm)column).ColumnSelection.Columns.OfType<RankColumn>().Any());
		}

		/// <summary>
		/// Only icon columns fill the out parameter with their cell contents; for every other
		/// column it is set to null and the method returns false.
		/// </summary>
		public static bool TryGetIconControl(ColumnTerm column, CellArguments args, out IRenderable icon) {
			if(IsIconColumn(column)) {
				icon = column.GetCellContents(args);
				return true;
			}
			icon = null;
			return false;
		}

		public enum ColumnSort { None, Ascending, Descending }

		/// <summary>
		/// Every order other than Ascending maps to Descending, so ColumnSort.None is never
		/// returned here.
		/// </summary>
		public static ColumnSort GetColumnSort(Order order) {
			return order == Order.Ascending ? ColumnSort.Ascending : ColumnSort.Descending;
		}

		private readonly IList<ColumnTerm> _columns = new List<ColumnTerm>();

		public IEnumerable<ColumnTerm> Columns { get { return _columns; } }

		public ColumnSelection(){
		}

		public ColumnSelection(string token){
			FromToken(token);
		}

		/// <summary>
		/// Appends to the existing columns rather than replacing them. For "A,,$G", the empty
		/// middle entry is skipped, "A" is expanded into attribute terms, and "$G" becomes a
		/// grouped term named "G".
		/// </summary>
		public void FromToken(string token){
			if(String.IsNullOrEmpty(token)){
				return;
			}

			var gridLayout = Locator.Resolve<GridLayoutProfile>();

			var parts = token.Split(',');

			foreach(var s in parts){
				if (String.IsNullOrEmpty(s)){
					continue;
				}

				List<ColumnTerm> items = MakeColumnItems(s, gridLayout).ToList();

				// An entry that yields no column terms throws and stops the parse, but columns
				// already added from earlier entries stay in the list.
				if(items == null || items.Any() == false){
					throw new Exception("GetColumnItem returned a no ColumnTermBases for " + s);
				}
				// A duplicate is judged by Contains(string), which matches an existing column's
				// Name or its Selection token, so repeated entries are added only once.
				foreach (var ctb in items.Where(ctb => !Contains(ctb.Name))) {
     				_columns.Add(ctb);
				}
			}
		}

		private static IEnumerable<ColumnTerm> MakeColumnItems(string columnName, IProfile gridLayout) {
			// The prefix character is stripped before the name is passed on; the first character
			// is read unchecked, but empty entries are already skipped by FromToken.
			if(columnName[0] == '$') {
				yield return new GroupedColumnTerm(gridLayout, columnName.Remove(0, 1));
			} else if(columnName[0] == '%') {
				yield return GetCustomColumn(columnName.Remove(0, 1));
			} else {
				foreach(ColumnTerm c in AttributeColumnTerm.GetConcreteColumnTerms(columnName))
					yield return c;
			}
		}
		

		public AttributeSelection GetAttributeSelection() {
			var selection = new AttributeSelection();

			foreach (var ctb in _columns) {
				foreach(IAttributeDefinition attr in ctb.Selection)
					selection.Add(attr);
			}

			return selection;
		}

		public static CustomColumnTerm GetCustomColumn(string token) {
			return GetCustomColumn(Locator.Resolve<CustomColumnsListProfile>(), token);
		}

		/// <summary>
		/// The profile entry's value is a type name resolved with Type.GetType. That type is built
		/// through a constructor taking the profile entry and must cast to CustomColumnTerm. A
		/// missing entry value or an unresolvable type throws.
		/// </summary>
		private static CustomColumnTerm GetCustomColumn(IProfile config, string token) {
			IProfile prof = config[token];
			if(prof.Value != null) {
				string typeToken = prof.Value;
				Type t = Type.GetType(typeToken);
				if(t == null) {
					throw new NullReferenceException("'" + typeToken + "' is an invalid type.");
				}

				object instance = Activator.CreateInstance(t, new object[] { prof });
				return (CustomColumnTerm)instance;
			}
			throw new Exception("Token is not in custom column list.\n" + token);
		}

		/// <summary>
		/// Matches on the column's Token, recursing into grouped columns at any depth.
		/// </summary>
		public bool IsInSelection(string token) {
			foreach(ColumnTerm ct in Columns) {
				if(ct.Token == token)
					return true;
				var gct = ct as GroupedColumnTerm;
				if(gct != null && gct.ColumnSelection.IsInSelection(token))
					return true;
			}
			return false;
		}

		#region Wrapper Methods

		/// <summary>
		/// Joins each column's own Token with commas, in list order.
		/// </summary>
		public string Token { get { return _columns.Select(ctb => ctb.Token).Join(","); } }

		public bool Contains(string s) {
			return this[s] != null;
		}

		public ColumnTerm this[string name]{
			// Returns the first column whose Name or Selection token equals the argument, or null
			// if none does.
			get { return Columns.FirstOrDefault(ctb => ctb.Name == name || ctb.Selection.Token == name); }
		}

		#endregion //Wrapper Methods

		#region IList<ColumnTerm> Members

		public bool IsReadOnly{get { return _columns.IsReadOnly; }}

		public ColumnTerm this[int index]{
			get { return _columns[index]; }
			set { _columns[index] = value; }
		}

		public void RemoveAt(int index){
			_columns.RemoveAt(index);
		}

		public void Insert(int index, ColumnTerm item){
			_columns.Insert(index, item);
		}

		public bool Remove(ColumnTerm item){
			return _columns.Remove(item);
		}

		public bool Contains(ColumnTerm item){
			return _columns.Contains(item);
		}

		#endregion

		#region ICollection<ColumnTerm> Members

		public void Clear(){
			_columns.Clear();
		}

		public int IndexOf(ColumnTerm value){
			return _columns.IndexOf(value);
		}

		public void Add(ColumnTerm value){
			_columns.Add(value);
		}

		public int Count{
			get { return _columns.Count; }
		}

		public void CopyTo(ColumnTerm[] array, int arrayIndex){
			_columns.CopyTo(array, arrayIndex);
		}

		#endregion

		#region IEnumerable<ColumnTerm> Members

		public IEnumerator<ColumnTerm> GetEnumerator(){
			return _columns.GetEnumerator();
		}

		#endregion //IEnumerable<ColumnTerm> Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return Columns.GetEnumerator();
		}

		/// <summary>
		/// Grouped columns are replaced by their own flattened contents, recursively, so the result
		/// holds no grouped terms. Columns repeated across groups are not merged away.
		/// </summary>
		public ColumnSelection Flatten() {
			ColumnSelection flatColumns = new ColumnSelection();
			foreach (ColumnTerm c in Columns) {
				if (c is GroupedColumnTerm) {
					ColumnSelection selection = ((GroupedColumnTerm)c).ColumnSelection;
					flatColumns.Merge(selection.Flatten());
				} else {
					flatColumns.Add(c);
				}
			}
			return flatColumns;
		}

		/// <summary>
		/// Adds every given column without the duplicate-name check that FromToken applies.
		/// </summary>
		public void Merge(IEnumerable<ColumnTerm> columns) {
			_columns.AddRange(columns);
		}
	}
}
