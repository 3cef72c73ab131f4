/*
 * Supplies the renderers and a localized title for a MultiValueRepeater entity, leaving out
 * gadgets whose Active predicate evaluates false.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.EntityStorage;
using ElviRa.Web.Injection;
using ElviRa.Web.MetaControllers.PredicateControllers;
using ElviRa.Web.MetaRender;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers {
    public class MultiValueRepeaterController : IMultiValueRepeaterController, INeedEntity
    {
        private readonly IUIFactoryProcessor _processor;
        private readonly ILocalizer _localizer;
        private readonly IPredicateEvaluator _evaluator;
        private UIMeta.MultiValueRepeater _entity;

        public MultiValueRepeaterController(IUIFactoryProcessor processor, ILocalizer localizer, IPredicateEvaluator evaluator)
        {
            _processor = processor;
            _localizer = localizer;
            _evaluator = evaluator;
        }

        public IEnumerable<IRenderer> Contents
        {
            get {
                // Items that are not gadgets always pass, while gadgets pass only if the evaluator
                // returns true for their Active predicate. The query is deferred, so predicates
                // are re-evaluated and items reprocessed on each enumeration, and the entity must
                // be set before enumeration.
                return _entity.Contents
                              .Where(item => !(item is Gadget) || _evaluator.Evaluate(((Gadget)item).Active))
                              .Select(item => _processor.ProcessEntity(item));
            }
        }

        public string Title {
            get { return _localizer.Resolve("Title'Relationships"); }
        }

        public IEntity Entity {
            set { _entity = (UIMeta.MultiValueRepeater) value; }
        }
    }

    
}
