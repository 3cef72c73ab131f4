/*
 * Counts traffic for one period, from a start time to its expiry. It updates its totals without
 * locks by swapping immutable BucketData snapshots.
 */
using System;
using System.Threading;

namespace ElviRa.Module.ApiRateLimit.Repository
{
    public class Bucket
    {
        public readonly DateTime InitiatedDate;
        public readonly DateTime Expires;
        private BucketData _data;
        public BucketData Data => _data;

        public Bucket(TimeSpan expires)
        {
            _data = new BucketData();
            InitiatedDate = DateTime.UtcNow;
            // A 60-second span started at T expires at T plus 60 seconds. The first constructor
            // takes T from the current UTC clock.
            Expires = InitiatedDate.Add(expires);
        }

        public Bucket(DateTime initiatedDate, TimeSpan expires)
        {
            _data = new BucketData();
            InitiatedDate = initiatedDate;
            Expires = initiatedDate.Add(expires);
        }

        public void Increment(int count, long millisecondDuration, int errors, long size)
        {
            BucketData origValue, newValue;
            // CompareExchange installs newValue only if _data still holds origValue. If another
            // thread swapped first, the loop rereads and reapplies, so no increment is lost.
            do
            {
                origValue = _data;
                newValue = origValue.Add(count, millisecondDuration, errors, size);
            } while (origValue != Interlocked.CompareExchange(ref _data, newValue, origValue));
        }
    }
}
