/*
 * Wraps one tag and value pair as a template set. The first GetNextTemplate call moves onto that
 * single template and returns it.
 */
using System.Collections.Generic;
using ElviRa.Localization;

namespace ElviRa.Web.Util.Localization {
    public class OneOffTemplateSet : ITemplateSet {
        private readonly IEnumerator<Template> _templateEnumerator;

        public OneOffTemplateSet(string tag, string value) {
            var templates = new List<Template> { new Template(tag, value) };
            _templateEnumerator = templates.GetEnumerator();
        }

        public void Dispose() {
            _templateEnumerator.Dispose();
        }

        public Template GetNextTemplate() {
            // The result of MoveNext is not checked, so calls after the first one read Current
            // past the end of the one-item list.
            _templateEnumerator.MoveNext();
            return _templateEnumerator.Current;
        }
    }
}
