/*
 * Tracks progress through a list of items, one item at a time. BeginList resets the counter and
 * creates a shared progress object, and each item is bracketed by BeginItem and EndItem. EndItem
 * returns that same object, updated with the items processed, the items remaining and the elapsed
 * milliseconds for the last item. BeginList must be called before EndItem, and BeginItem before
 * EndItem, or the fields are still null.
 */
using System;
using System.Diagnostics;

namespace ElviRa.AssetRepository.Helpers
{
    public class ListProcessingProgressEstimator
    {
        private Stopwatch _stopwatch;
        private ListProcessingItemProgress _itemProgress;
        private int _childCounter = 0;

        public void BeginList(int totalOperations)
        {
            _childCounter = 0;
            _itemProgress = new ListProcessingItemProgress
            {
                TotalOps = totalOperations,
                Remaining = totalOperations,
                Processed = 0
            };
        }

        public void BeginItem()
        {
            _stopwatch = new Stopwatch();
            _stopwatch.Start();
            _childCounter++;
        }

        /// <summary>
        /// Returns the same instance on every call, so a caller that keeps an earlier result will
        /// see it change.
        /// </summary>
        public ListProcessingItemProgress EndItem()
        {
            _itemProgress.Processed = _childCounter;
            _itemProgress.Remaining--;
            _stopwatch.Stop();
            _itemProgress.TimeSpan = _stopwatch.ElapsedMilliseconds;

            return _itemProgress;
        }
    }

    public class ListProcessingItemProgress{
        public int TotalOps { get; internal set; }
        public int Remaining { get; internal set; }
        public int Processed { get; internal set; }
        public long TimeSpan { get; internal set; }

        public double PercentDone
        {
            get
            {
                // Rounds the fraction to two decimals before scaling, so Processed 1 of TotalOps 3
                // gives 0.333, then 0.33, then 33. With TotalOps of zero, the double division
                // gives NaN rather than throwing.
                return Math.Ceiling(100 * Math.Round((((double)Processed)/TotalOps),2));
            }
        }
    }
}
