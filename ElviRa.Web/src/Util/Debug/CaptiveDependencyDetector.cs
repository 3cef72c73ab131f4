/*
 * Counts calls to Detect and compares the ICaptiveDependency resolved on each call with the one
 * resolved on the first call. A later call that resolves a different instance throws V1Exception.
 * The first caller's stack trace is kept so that the message can show it next to the later
 * caller's trace.
 */
using System;
using System.Threading;
using ElviRa.Utility;

namespace ElviRa.Web.Util.Debug {
    public class CaptiveDependencyDetector : ICaptiveDependencyDetector {
        private readonly ILocatorFor<ICaptiveDependency> _captiveDependencyLocator;
        private ICaptiveDependency FirstUse;
        private string FirstUseStackTrace;
        private int _count;

        public CaptiveDependencyDetector(ILocatorFor<ICaptiveDependency> captiveDependencyLocator) {
            _captiveDependencyLocator = captiveDependencyLocator;
        }

        public void Detect() {
            int count = Interlocked.Increment(ref _count);
            ICaptiveDependency dependency = _captiveDependencyLocator.Resolve();

            if (count == 1) {
                FirstUse = dependency;
                FirstUseStackTrace = Environment.StackTrace;
                return;
            }

            // If the locator still returns the same object as on the first call, nothing is
            // reported.
            if (ReferenceEquals(FirstUse, dependency)) {
                return;
            }

            throw new V1Exception(string.Format(
                "Captive Dependency detected ({0}).\r\n\r\nOriginal consumer:\r\n\r\n{1}\r\n\r\nLater consumer: see this exception's stack trace.",
                count, FirstUseStackTrace));
        }
    }
}
