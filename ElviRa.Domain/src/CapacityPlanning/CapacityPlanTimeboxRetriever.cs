/*
 * Picks a window of the scope's timeboxes centred on the first timebox ending after a given date,
 * shifted by a scroll offset and clamped to the list's ends. The query runs once, on first access
 * of any public member, and fills the timebox list, the Oid list and the position flags together;
 * later calls reuse the cached results.
 */
using System;
using System.Collections.Generic;
using ElviRa.Localization;
using ElviRa.Meta;
using ElviRa.Utility;
using ElviRa.Model;

namespace ElviRa.Domain.CapacityPlanning
{
    public class CapacityPlanTimeboxRetriever
    {
        private readonly Oid _scopeOid;
        private readonly DateTime _todaysDate;
        private readonly int _windowSize;
        private readonly int _scrollOffset;
        private readonly IDataRetriever _dataRetriever;
        private readonly IMetaModel _metaModel;
        private bool _atBeginning;
        private bool _atEnd;
        /// <summary>
        /// Distance between the window's centre index and today's timebox, which can differ from
        /// the requested scroll offset after clamping.
        /// </summary>
        private int _actualOffset;
        private IList<CapacityTimebox> _timeboxes;
        private OidCollection _timeboxOids;

        public CapacityPlanTimeboxRetriever(Oid scopeOid, DateTime todaysDate, int windowSize, int scrollOffset, IDataRetriever dataRetriever, IMetaModel metaModel)
        {
            _scopeOid = scopeOid;
            _todaysDate = todaysDate;
            _windowSize = windowSize;
            _scrollOffset = scrollOffset;
            _dataRetriever = dataRetriever;
            _metaModel = metaModel;
        }

        public bool AtBeginning
        {
            get
            {
                if (_timeboxes == null)
                    RetrieveTimeboxes();
                return _atBeginning;
            }
        }

        public bool AtEnd
        {
            get
            {
                if (_timeboxes == null)
                    RetrieveTimeboxes();
                return _atEnd;
            }
        }

        public int ActualOffset
        {
            get
            {
                if (_timeboxes == null)
                    RetrieveTimeboxes();
                return _actualOffset;
            }
        }

        public IList<CapacityTimebox> GetTimeboxes()
        {
            if (_timeboxes == null)
                RetrieveTimeboxes();
            return _timeboxes;
        }

        public OidCollection GetTimeboxOids()
        {
            // Both lists are assigned at the start of RetrieveTimeboxes, so checking either one
            // gives the same result.
            if (_timeboxOids == null)
                RetrieveTimeboxes();
            return _timeboxOids;
        }

        private void RetrieveTimeboxes()
        {
            _timeboxes = new List<CapacityTimebox>();
            _timeboxOids = new OidCollection();
            
            var timeboxType = _metaModel.GetAssetType("Timebox");
            var scopedAttribute = timeboxType.GetAttributeDefinition("Schedule.ScheduledScopes");
            var stateAttribute = timeboxType.GetAttributeDefinition("AssetState");
            var nameAttribute = timeboxType.GetAttributeDefinition("Name");
            var endDateAttribute = timeboxType.GetAttributeDefinition("EndDate");
            var beginDateAttribute = timeboxType.GetAttributeDefinition("BeginDate");

            var timeboxQuery = new Query2(timeboxType);
            timeboxQuery.Selection.Add(stateAttribute);
            timeboxQuery.Selection.Add(nameAttribute);
            timeboxQuery.Selection.Add(endDateAttribute);
            timeboxQuery.Selection.Add(beginDateAttribute);
            timeboxQuery.Filter2.AddOperatorTerm(OpType.Equal, true, scopedAttribute, _scopeOid);
            timeboxQuery.OrderBy = timeboxQuery.OrderBy.MajorSort(endDateAttribute, Order.Ascending);
            
            var timeboxAssets = _dataRetriever.Retrieve(timeboxQuery).Assets;

            // Timeboxes are sorted by EndDate, so the loop stops at the first one ending after
            // today; if none does, it settles on the last index, and with no timeboxes it stays
            // -1.
            var indexOfToday = -1;
            for (int i = 0; i < timeboxAssets.Count; i++)
            {
                var timeboxAsset = timeboxAssets[i];
                var endDate = (DateTime)timeboxAsset.GetAttribute(endDateAttribute).Value;
                indexOfToday = i;
                if (endDate > _todaysDate) break;
            }

            var startingTimebox = indexOfToday;
            indexOfToday += _scrollOffset;
            // Example: 10 timeboxes, today at index 3, offset 0, window 5 gives start 3 - 2 = 1,
            // overflow 1 + 5 - 10 = -4 so no shift, indices 1 to 5, and actualOffset (1 + 2) - 3 =
            // 0. With offset 6 the start is 7, the overflow of 2 pulls it back to 5, the window
            // reaches the end, and actualOffset is 4.
            var startingWindow = indexOfToday - (_windowSize - 1)/2;
            var actualWindowOffset = startingWindow + _windowSize - timeboxAssets.Count;
            if (actualWindowOffset > 0)
            {
                startingWindow -= actualWindowOffset;
            }
            var startIndex = Math.Max(startingWindow, 0);
            var endingIndex = Math.Min(startIndex + _windowSize, timeboxAssets.Count);

            // With no timeboxes both flags end up true and the window is empty.
            _atBeginning = startIndex == 0;
            _atEnd = endingIndex == timeboxAssets.Count;
            
            // The start uses (size - 1)/2 but the centre uses size/2, so a window of 4 around
            // index 3 starts at 2 and reports an offset of 1.
            var centerIndex = startIndex + _windowSize/2;
            _actualOffset = centerIndex - startingTimebox;

            for (int i = startIndex; i < endingIndex; i++)
            {
                var timeboxAsset = timeboxAssets[i];
                var state = (AssetState)timeboxAsset.GetAttribute(stateAttribute).Value;
                var beginDate = (DateTime)timeboxAsset.GetAttribute(beginDateAttribute).Value;
                var endDate = (DateTime)timeboxAsset.GetAttribute(endDateAttribute).Value;
                var isClosed = state == AssetState.Closed;
                var isActive = state == AssetState.Active;
                var isFuture = state == AssetState.Future;
                var name = (string)timeboxAsset.GetAttribute(nameAttribute).Value;
                CapacityTimebox capacityTimebox = new CapacityTimebox(timeboxAsset.Oid, isClosed, isActive, isFuture, name, beginDate, endDate);
                _timeboxes.Add(capacityTimebox);
                _timeboxOids.Add(timeboxAsset.Oid);
            }
        }
    }
}
