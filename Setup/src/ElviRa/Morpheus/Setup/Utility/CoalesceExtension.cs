/*
 * Picks the first non-default value from a chain such as a.OrElse(b).OrElse(c), and the chain
 * converts implicitly back to T.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Morpheus.Setup.Utility
{
    public static class CoalesceExtension
    {
        public static Coalescer<T> OrElse<T>(this T a, T b)
        {
            return new Coalescer<T>(a).OrElse(b);
        }
        
        public class Coalescer<T>
        {
            private T _value;
            private bool _done;

            public Coalescer(T value)
            {
                _value = value;
            }

            /// <summary>
            /// Once a non-default value is held, _done locks it so later candidates are ignored.
            /// For example, ((string)null).OrElse("x").OrElse("y") yields "x", and
            /// 0.OrElse(0).OrElse(5) yields 5.
            /// </summary>
            public Coalescer<T> OrElse(T value)
            {
                if (!_done)
                {
                    if (EqualityComparer<T>.Default.Equals(_value, default(T)))
                    {
                        _value = value;
                    }
                    else
                    {
                        _done = true;
                    }
                }

                return this;
            }

            public static implicit operator T(Coalescer<T> coalescer)
            {
                return coalescer._value;
            }
        }
    }
}
