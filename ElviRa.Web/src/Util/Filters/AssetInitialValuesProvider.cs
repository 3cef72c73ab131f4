/*
 * Collects, for a provider, two lists: initial values that filters supply for attributes of an
 * asset, and attributes whose filter supplies none. Providers can be merged with AddValues. The
 * shared Empty instance reports no entries of either kind.
 */
using System.Linq;
using System.Collections.Generic;

namespace ElviRa.Web.Util.Filters {
    public class AssetInitialValue {
        public string FilterApplicatorName { get; set; }
        public IAttributeDefinition AttributeDefinition { get; set; }
        public object Value { get; set; }
    }

    public class NoFilterInitialValue {
        public string FilterApplicatorName { get; set; }
        public IAttributeDefinition AttributeDefinition { get; set; }
    }

    public class FilterInitialValuesProvider {
        protected List<AssetInitialValue> _initialValues;
        protected List<NoFilterInitialValue> _noFilterInitialValues;

        /// <summary>
        /// A single shared instance whose getters always return empty sequences. Its base
        /// constructor still creates the two lists, so anything added to it is stored but never
        /// reported.
        /// </summary>
        public static FilterInitialValuesProvider Empty = new EmptyFilterInitialValuesProvider();

        #region Nested type: EmptyFilterInitialValuesProvider

        private sealed class EmptyFilterInitialValuesProvider : FilterInitialValuesProvider {
            public override IEnumerable<AssetInitialValue> InitialValues {
                get { return Enumerable.Empty<AssetInitialValue>(); }
            }

            public override IEnumerable<NoFilterInitialValue> InitialValuesNotProvided {
                get { return Enumerable.Empty<NoFilterInitialValue>(); }
            }
        }

        #endregion

        /// <summary>
        /// Returns the live list rather than a copy, so later additions show through in sequences
        /// already handed out.
        /// </summary>
        public virtual IEnumerable<AssetInitialValue> InitialValues {
            get { return _initialValues; }
        }

        public virtual IEnumerable<NoFilterInitialValue> InitialValuesNotProvided {
            get { return _noFilterInitialValues; }
        }

        public FilterInitialValuesProvider() {
            _initialValues = new List<AssetInitialValue>();
            _noFilterInitialValues = new List<NoFilterInitialValue>();
        }

        /// <summary>
        /// This constructor was added to avoid nested list creation in case when we create FilterInitialValuesProvider in code.
        /// </summary>
        public FilterInitialValuesProvider(AssetInitialValue filterInitialValue) : this() {
            _initialValues.Add(filterInitialValue);
        }

        /// <summary>
        /// This constructor was added to avoid nested list creation in case when we create FilterInitialValuesProvider in code.
        /// </summary>
        public FilterInitialValuesProvider(NoFilterInitialValue noFilterInitialValue) : this() {
            _noFilterInitialValues.Add(noFilterInitialValue);
        }

        /// <summary>
        /// Appends the other provider's entries in order, without removing duplicates. Passing
        /// Empty adds nothing.
        /// </summary>
        public virtual void AddValues(FilterInitialValuesProvider filterInitialValuesProvider) {
            _initialValues.AddRange(filterInitialValuesProvider.InitialValues);
            _noFilterInitialValues.AddRange(filterInitialValuesProvider.InitialValuesNotProvided);
        }

        public virtual void AddInitialValue(AssetInitialValue filterInitialValue) {
            _initialValues.Add(filterInitialValue);
        }

        /// <summary>
        /// Records an attribute for which no filter value exists. It sits alongside, not in place
        /// of, any initial value for the same attribute.
        /// </summary>
        public virtual void InitialValueNotProvided(NoFilterInitialValue noFilterInitialValue) {
            _noFilterInitialValues.Add(noFilterInitialValue);
        }
    }
}
