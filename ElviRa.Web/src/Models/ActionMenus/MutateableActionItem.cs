/*
 * Base for action items whose rendered element can be adjusted. Callers register TagBuilder
 * callbacks through ModifyElement, which keeps them in registration order behind Transforms.
 * Subclasses supply visibility, enablement and tag, and may pass a fixed href.
 */
using System.Collections.Generic;
using System.Web.Mvc;

namespace ElviRa.Web.Models.ActionMenus {
    public abstract class MutateableActionItem : IActionItem {
        private readonly string _href;
        private readonly ICollection<System.Action<TagBuilder>> _transforms;

        protected MutateableActionItem(string href) : this() {
            _href = href;
        }

        /// <summary>
        /// Both constructors run this one, so the transform list exists even without an href. Items
        /// built through this constructor return null from Href unless they override it.
        /// </summary>
        protected MutateableActionItem() {
            _transforms = new List<System.Action<TagBuilder>>();
        }

        public IEnumerable<System.Action<TagBuilder>> Transforms {
            get {
                return _transforms;
            }
        }

        public void ModifyElement(System.Action<TagBuilder> transform) {
            _transforms.Add(transform);
        }

        public abstract bool Visible { get; }

        public abstract bool Enabled { get; }

        public virtual string Href {
            get {
                return _href;
            }
        }

        public abstract string Tag { get; }

        public virtual string Config {
            get { return null; }
        }

        public virtual bool DoNotLocalize {
            get { return false; }
        }
    }
}
