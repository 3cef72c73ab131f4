/*
 * Creates the value on the first Get with double-checked locking, so one thread runs the
 * initializer. A null result is not cached, so the initializer runs again on the next Get.
 */
using System;

namespace ElviRa.Threadsafe {
    public class LazyReference<T> where T : class {
        readonly Func<T> _init;
        volatile T _value;

        public LazyReference(Func<T> init) {
            _init = init;
        }

        public T Get() {
            if(_value == null) {
                lock(this) {
                    if(_value == null) {
                        _value = _init.Invoke();
                    }
                }
            }
            return _value;
        }
    }
}
