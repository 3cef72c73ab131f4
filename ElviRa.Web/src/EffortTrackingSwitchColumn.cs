/*
 * Wraps another custom column chosen by the global effort-tracking flag. The profile's On or Off
 * child names that column, and its asset types and selection are copied. Every rendering, sorting
 * and export member then delegates to it. The wrapped column is picked once in the constructor, so
 * a later change to the flag does not switch an existing instance.
 */
using System;
using ElviRa.Web.Controls;
using ElviRa.Web.Settings;

namespace ElviRa.Web {
	public class EffortTrackingSwitchColumn : CustomColumnTerm {
		private CustomColumnTerm column;
		
		public EffortTrackingSwitchColumn(Profile.IProfile config) : base(config) {
			AddDefinitionsToSelection();
			// Title, token and name all become '%' followed by the profile name.
			Title = Token = Name = "%" + Config.Name;
		}

		private void AddDefinitionsToSelection() {
			var trackingString = Global.EffortTracking ? "On" : "Off";
			column = ColumnSelection.GetCustomColumn(Config[trackingString]["Column"].Value);

			AssetTypes = column.AssetTypes;
			Selection.Add(column.Selection);
		}

		public override V1ControlRenderer GetCellContents(CellArguments args) {
			return column.GetCellContents(args);
		}

		public override Justification Justification {
			get {
				return column.Justification;
			}
		}

		public override bool IsEditable {
			get {
				return column.IsEditable;
			}
		}

		public override bool IsSortable {
			get {
				return column.IsSortable;
			}
		}

		public override void ApplySort(Order dir, IQuerySettings qs) {
			column.ApplySort(dir, qs);
		}

		public override ColumnSelection.ColumnSort GetSort(IQuery2 query) {
			return column.GetSort(query);
		}

		public override bool IsExportable {
			get {
				return column.IsExportable;
			}
		}

		public override string GetStringValue(CellArguments args) {
			return column.GetStringValue(args);
		}

		public override object GetExportValue(CellArguments args) {
			return column.GetExportValue(args);
		}

		public override Type GetExportValueType(CellArguments args) {
			return column.GetExportValueType(args);
		}
	}
}
