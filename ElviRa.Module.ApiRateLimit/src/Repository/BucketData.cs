/*
 * Immutable totals for one bucket. Add returns a new instance and never changes the old one, which
 * lets Bucket compare snapshots by reference.
 */
namespace ElviRa.Module.ApiRateLimit.Repository
{
    public class BucketData
    {
        public readonly int TotalRequests;
        public readonly long TotalDuration;
        public readonly int TotalErrors;
        public readonly long TotalSize;

        public BucketData() : this(0, 0, 0, 0)
        {
           TotalRequests = 0;
           TotalDuration =0;
           TotalSize = 0;
           TotalErrors = 0;
        }

        private BucketData(int count, long time, int errors, long size)
        {
            TotalRequests = count;
            TotalDuration = time;
            TotalErrors = errors;
            TotalSize = size;
        }

        /// <summary>
        /// Adds each argument to its total; for example, TotalRequests of 3 plus a count of 1 gives
        /// a new instance with 4.
        /// </summary>
        public BucketData Add(int count, long millisecondDuration, int errors, long size)
        {
            return new BucketData(TotalRequests + count,
                TotalDuration + millisecondDuration, TotalErrors + errors,
                TotalSize + size);
        }
    }
}
