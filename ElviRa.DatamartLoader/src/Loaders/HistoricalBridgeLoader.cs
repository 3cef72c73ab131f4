/*
 * Sets how much of a date-keyed output table a bridge load replaces. In Full mode every existing
 * row is deleted. In any other mode the loader reads the table's greatest DateKey once, keeps it
 * as LastLoaded, and deletes only rows from that key onward.
 */
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Loaders
{
  public abstract class HistoricalBridgeLoader : BridgeLoader
  {
    private readonly Options _options;
    protected readonly Timezone Timezone;
    protected readonly PurgeSetting _purgeSetting;

    protected HistoricalBridgeLoader(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Options options, Timezone timezone, Moment moment, PurgeSetting purgeSetting)
      : base(extractFromConnection, loadToConnection, moment)
    {
      this._options = options;
      this.Timezone = timezone;
      _purgeSetting = purgeSetting;
    }

    protected DateKey LastLoaded
    {
      // Computed on first read and cached for this instance, so the table is queried at most once.
      // When the table has no DateKey values, the fixed fallback key is used instead.
      get { return _lastLoaded ?? (_lastLoaded = MaxDateKey ?? (DateKey) 20021001).Value; }
    }

    private DateKey? MaxDateKey
    {
      // Only non-Full modes read the table's greatest DateKey. In Full mode this is null, so
      // LastLoaded is always the fixed start key.
      get { return _options.Mode != Options.Modes.Full? OutputTable.AllRecords.GetMax<int?>("DateKey") : null; }
    }

    protected override IDeletableRecords RecordsToDelete
    {
      // Uses >= rather than >, so rows on the last loaded key are deleted too. With a greatest
      // DateKey of K, every row keyed K or later goes.
      get { return _options.Mode == Options.Modes.Full ? OutputTable.AllRecords : OutputTable.Where("DateKey >= ?", (int)LastLoaded); }
    }

    private DateKey? _lastLoaded;
  }
}
