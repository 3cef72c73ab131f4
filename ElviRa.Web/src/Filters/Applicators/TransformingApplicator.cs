/*
 * Passes itself to the modifier as loader and saver, so values read from the resolver go through
 * TransformForLoad and values written go through TransformForSave. Both functions must be set
 * before the first load or save.
 */
using System;
using ElviRa.Profile;

namespace ElviRa.Web.Filters.Applicators {
    public class TransformingApplicator : DefaultApplicator, IFilterValueLoader, IFilterValueSaver {
        public TransformingApplicator(IFilterResolver resolver, IFilterModifier modifier)
            : base(resolver, modifier) {
        }

        public TransformingApplicator(IProfile config, string name, IFilterMeta meta)
            : base(config, name, meta) {
        }

        public override void ModifyQuery(IQuery2 query) {
            Modifier.ModifyQuery(query, this);
        }

        public override bool TryToSaveToResolver(QueryFilter.Term term) {
            return Modifier.TryToSave(term, this);
        }

        #region IFilterValueLoader Members

        public string LoadValue() {
            var value = Resolver.LoadValue();
            return TransformForLoad(value);
        }

        #endregion

        #region IFilterValueSaver Members

        public void SaveValue(string value) {
            Resolver.SaveValue(TransformForSave(value));
        }

        #endregion

        /// <summary>
        /// Takes the raw resolver value and returns the value the modifier works with.
        /// </summary>
        public Func<string, string> TransformForLoad { get; set; }

        /// <summary>
        /// Takes the modifier's value and returns what the resolver stores.
        /// </summary>
        public Func<string, string> TransformForSave { get; set; }
    }
}
