/*
 * Gives every new Schedule a default timebox length of one week and a gap of zero weeks, whatever
 * the context. The context appears only in the error message when setting these values throws.
 */
using System;
using ElviRa.Meta;
namespace ElviRa.Domain.Initializers {
	public class ScheduleInitializer : IAssetInitializer {
		public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta) {
			try {
				var scheduleAsset = meta.GetAssetType("Schedule");
				var lenAttr = meta.GetAttributeDefinition("Schedule.TimeboxLength");
				var gapAttr = meta.GetAttributeDefinition("Schedule.TimeboxGap");
				asset.SetAttributeValue(lenAttr, new Duration(1, Duration.Unit.Weeks));
				asset.SetAttributeValue(gapAttr, new Duration(0, Duration.Unit.Weeks));
				return true;
			} catch (Exception ex) {
				throw new DataException("Cannot initialize schedule for context " + context, ex);
			}
		}

		public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta) {
			return false;
		}
	}
}
