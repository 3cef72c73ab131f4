/*
 * Renames saved-view columns whose name starts with Column_Item, editing the deserialized view in
 * place. It returns the dictionary only when a column was renamed, and null otherwise, including
 * when there is no columns entry.
 */
using System.Collections.Generic;
using ElviRa.Utility.Extensions;

namespace ElviRa.Setup.Install.Special
{
	public class SavedViewCustomColumnNameConverter : SavedViewPartsConverter
	{
		public SavedViewCustomColumnNameConverter(object connection) : base(connection) {
		}

		public override IDictionary<string, object> ConvertSavedView(IDictionary<string, object> deserialized) {
			dynamic columns = deserialized.ContainsKey("columns") ? deserialized["columns"] : null;
			if(columns == null) {
				return null;
			}
			bool didConvert = false;
			foreach(var column in columns){
				string oldName = (string) column["name"];
				string newName;
				if(TryGetColumnName(oldName, out newName)) {
					column["name"] = newName;
					didConvert = true;
				}
			}
			return didConvert ? deserialized : null;
		}

		private bool TryGetColumnName(string oldName, out string newName) {
			// Keeps the second underscore-separated part, so "Column_ItemName" splits into Column
			// and ItemName and becomes ItemName.
			if(oldName.StartsWithOrdinal("Column_Item")) {
				var split = oldName.Split('_');
				newName = split[1];
				return true;
			}
			newName = oldName;
			return false;
		}
	}
}
