/*
 * Collects transform delegates in order. When Value is read, it applies them one after another
 * starting from the input, and each one receives the previous result.
 */
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Web.DomainServices.Roadmapping.UpgradeTransforms {
    public class ChainTransforms<T> : IChainTransforms<T> {
        private readonly T _input;
        private readonly IList<transform<T>> _transforms = new List<transform<T>>();

        public ChainTransforms(T input) {
            _input = input;
        }

        /// <summary>
        /// Returns this so calls can be chained. The order of With calls is the order in which
        /// transforms are applied.
        /// </summary>
        public IChainTransforms<T> With(transform<T> t) {
            _transforms.Add(t);
            return this;
        }

        public T Value {
            // The whole chain runs again on each read. With no transforms, the input is returned
            // as is. Transforms that mutate a JObject in place, like the upgrade steps, act again
            // on the already changed input if Value is read twice.
            get { return _transforms.Aggregate(_input, (prev, t) => t(prev)); }
        }
    }
}
