/*
 * Runs a delegate asynchronously at most once. Begin starts it, and GetResult waits for its
 * result, starting it first if needed.
 */
using System;

namespace ElviRa.Threadsafe {
    public class AsyncCall<T> where T : class {
        readonly LazyReference<IAsyncResult> _pending;
        readonly LazyReference<T> _result;
        Exception _exception;

        public AsyncCall(Func<T> call) {
            _pending = new LazyReference<IAsyncResult>(() => call.BeginInvoke(null, null));
            _result = new LazyReference<T>(() => {
                // A failed EndInvoke leaves the lazy value unset, so this factory runs again on
                // the next call. Rethrowing the stored exception keeps EndInvoke from being called
                // a second time.
                if(_exception != null) {
                    throw _exception;
                }
                try {
                    return call.EndInvoke(_pending.Get());
                }
                catch(Exception ex) {
                    _exception = ex;
                    throw;
                }
            });
        }

        public void Begin() {
            _pending.Get();
        }

        public T GetResult() {
            return _result.Get();
        }
    }
}
