namespace ElviRa.Data.Sql2k
{
  /// <summary>
  /// The SQL Server store's appSettings, read under "ElviRa.Data.Sql2k.&lt;name&gt;", once per process.
  /// </summary>
  internal static class Configuration
  {
    const string Prefix = "ElviRa.Data.Sql2k.";

    /// <summary>"false", "true"/"optimize" or "legacy"; see PreparedBatchOptions.DefeatSniffing.</summary>
    public static readonly string DefeatSniffing = ElviRa.Utility.Configuration.GetString(Prefix + "DefeatSniffing", "false");

    /// <summary>Pages with offset/fetch next instead of top and keyset paging.</summary>
    public static readonly bool UseOffsetPaging = ElviRa.Utility.Configuration.GetBool(Prefix + "UseOffsetPaging");

    public static readonly bool ExplicitDropTempTables = ElviRa.Utility.Configuration.GetBool(Prefix + "ExplicitDropTempTables");

    /// <summary>Adds a size bucket to the names of integer-list parameters.</summary>
    public static readonly bool UseVectorSizeThreshold = ElviRa.Utility.Configuration.GetBool(Prefix + "UseVectorSizeThreshold");

    /// <summary>Comma-separated select hints, written ahead of SelectHints; null for none.</summary>
    public static readonly string SelectHintsFixed = ElviRa.Utility.Configuration.GetString(Prefix + "SelectHintsFixed");

    public static readonly string SelectHints = ElviRa.Utility.Configuration.GetString(Prefix + "SelectHints");

    /// <summary>Seconds per batch; 30 is SqlCommand's own default.</summary>
    public static readonly int CommandTimeout = ElviRa.Utility.Configuration.GetInt(Prefix + "CommandTimeout", 30);
  }
}
