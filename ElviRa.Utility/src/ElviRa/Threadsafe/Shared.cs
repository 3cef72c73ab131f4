/*
 * Lends one pooled instance to callers. Using takes the instance out of the slot, or creates one
 * if the slot is empty, runs the function, applies the reset and puts the instance back.
 */
using System;
using System.Threading;

namespace ElviRa.Threadsafe {
    public class Shared<T> where T : class {
        readonly Func<T> _create;
        readonly Action<T> _reset;
        T _instance;

        public Shared(Func<T> create, Action<T> reset = null) {
            _create = create;
            _reset = reset;
            _instance = null;
        }

        public R Using<R>(Func<T, R> f) {
            return this._Using(f, _reset);
        }

        protected R Using_SkipReset<R>(Func<T, R> f) {
            return this._Using(f, null);
        }

        R _Using<R>(Func<T, R> f, Action<T> reset) {
            var failed = false;
            var instance = Interlocked.Exchange(ref _instance, null) ?? _create();
            try {
                var result = f(instance);
                if(reset != null) {
                    reset(instance);
                }
                return result;
            }
            catch {
                failed = true;
                throw;
            }
            finally {
                // Putting the instance back returns whatever the slot gained meanwhile, and that
                // displaced instance is disposed. If the function or reset throws, the borrowed
                // instance is disposed instead of being put back.
                if(!failed) {
                    instance = Interlocked.Exchange(ref _instance, instance);
                }
                (instance as IDisposable)?.Dispose();
            }
        }
    }
}
