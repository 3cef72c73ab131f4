/*
 * Caches a loaded value until Invalidate is called and reloads it on the next Get; the counter
 * starts at 1, so the first Get loads.
 */
using System;
using System.Threading;

namespace ElviRa.Threadsafe {
    public class Snapshot<T> where T : class {
        readonly Func<T> _load;
        int _counter = 1;
        T _data;

        public Snapshot(Func<T> load) {
            _load = load;
        }
        public void Invalidate() {
            Interlocked.Increment(ref _counter);
        }
        public T Get() {
            if(_counter == 0) {
                return _data;
            }
            lock(this) {
                var stable = _counter;
                if(stable != 0) {
                    _data = _load();
                    // Subtracting only the count seen before loading keeps invalidations made
                    // during the load: from 1, one Invalidate mid-load leaves 1 and forces another
                    // reload.
                    Interlocked.Add(ref _counter, -stable);
                }
                return _data;
            }
        }
    }
}
