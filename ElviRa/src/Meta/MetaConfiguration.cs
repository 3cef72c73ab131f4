using ElviRa.Utility;

namespace ElviRa.Meta
{
	public static class MetaConfiguration
	{
		/// <summary>
		/// Specifies whether the subselected expression for Asset history should grab all AssetTypes.
		/// </summary>
		public static readonly bool HistoricalAssetTypeLimiting = Configuration.GetBool("ElviRa.Meta.HistoricalAssetTypeLimiting", false);

		/// <summary>
		/// Whether the asset history limited expression should add an assettype bracket.
		/// </summary>
		public static readonly bool HistoricalBracketing = Configuration.GetBool("ElviRa.Meta.HistoricalBracketing", false);


        /// <summary>
        /// Whether the server should not write asset updates to the database if there are no changes.
        /// </summary>
        public static readonly bool SkipNoopUpdates = Configuration.GetBool("ElviRa.Meta.SkipNoopUpdates", true);


		/// <summary>
		/// Specifies what kind of keyset should be used in custom relation selects 
		/// </summary>
		public enum KeySetStyles
		{
			/// <summary>
			/// Every keyset style defaults to TempTable; a value is needed for each of the styles
			/// listed below.
			/// </summary>
			TempTable,
			TableVariable,
			Udtt
		}

		/// <summary>
		/// Specifies what kind of keyset should be used in search result selects.
		/// </summary>
		public static readonly KeySetStyles KeySetStyle = Configuration.GetEnum<KeySetStyles>("ElviRa.Meta.KeySetStyle", KeySetStyles.TempTable);

		/// <summary>
		/// Verifies the relation set while in temporary tables count equals the relation set after custom relation doSelect.
		/// </summary>
		public static readonly bool VerifyCustomRelationHistoryIntegrity = Configuration.GetBool("ElviRa.Meta.VerifyCustomRelationHistoryIntegrity", false);

		/// <summary>
		/// The keyset used for building tag keysets.
		/// </summary>
		public static readonly KeySetStyles TagKeySetStyle = Configuration.GetEnum<KeySetStyles>("ElviRa.Meta.TagKeySetStyle", KeySetStyles.TempTable);

		/// <summary>
		/// The default keyset for Event Log related selects.
		/// </summary>
		public static readonly KeySetStyles EventLogStyle = Configuration.GetEnum<KeySetStyles>("ElviRa.Meta.EventLogStyle", KeySetStyles.TempTable);

		/// <summary>
		/// The default KeySetStyle for search result selects.
		/// </summary>
		public static readonly KeySetStyles SearchResultsStyle = Configuration.GetEnum<KeySetStyles>("ElviRa.Meta.SearchResultsStyle", KeySetStyles.TempTable);

		/// <summary>
		/// Whether the server should by default use TOP.  True if you actually want to return only one Asset, which should be the default.
		/// </summary>
		public static readonly bool TopOneSingleAssetResult = Configuration.GetBool("ElviRa.Meta.TopOneSingleAssetResult", true);
		
		/// <summary>
		/// Whether Asset Select with IN relation predicates should use friendly non-union formatting. 
		/// </summary>
		public static readonly bool OptimizeCustomRelationSelect = Configuration.GetBool("ElviRa.Meta.OptimizeCustomRelationSelect", false);

		/// <summary>
		/// Whether Asset Select should use friendly non-union formatting when selecting custom non-relation attributes. 
		/// </summary>
		public static readonly bool OptimizeCustomSimpleAttributeSelect = Configuration.GetBool("ElviRa.Meta.OptimizeCustomSimpleAttributeSelect", false);

		/// <summary>
		/// Whether the server should experimentally use a deduplicated oid moments subselect instead of a limited subselect.
		/// </summary>
		public static readonly bool FastOidMoments = Configuration.GetBool("ElviRa.Meta.FastOidMoments", false);

		/// <summary>
		/// The type of keyset used by the tracked table for its primary key.
		/// </summary>
		public static readonly KeySetStyles TrackedTableStyle = Configuration.GetEnum<KeySetStyles>("ElviRa.Meta.TrackedTableStyle", KeySetStyles.TempTable);

		/// <summary>
		/// Whether the server, when generating the search table selects, should use the modern universal contains predicate
		/// to generate sargable queries.
		/// </summary>
		public static readonly bool UseContainsTableSearch = Configuration.GetBool("ElviRa.Meta.UseContainsTableSearch", false);

		/// <summary>
		/// Whether the server should experimentally use an optimized MetaEventChange attribute selected using the AssetAttributeAudits table.
		/// </summary>
		public static readonly bool OptimizeMetaEventChangeSelect = Configuration.GetBool("ElviRa.Meta.OptimizeMetaEventChangeSelect", false);
	}
}
