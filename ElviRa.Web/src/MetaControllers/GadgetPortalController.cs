/*
 * Builds and updates the list of gadgets shown in a portal. The gadget ID list comes from the
 * user's customization when the user entity space holds one, and from the portal entity otherwise.
 * Each ID is resolved in the system space, filtered by its Active predicate and turned into a
 * renderer through the UI factory. Update writes a new ID list into the user's customization and
 * creates that customization first if it does not exist.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Injection;
using ElviRa.Web.MetaControllers.PredicateControllers;
using ElviRa.Web.MetaRender;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;
using ElviRa.EntityStorage;
using System.Collections;

namespace ElviRa.Web.MetaControllers
{
    public class GadgetPortalController : IGadgetPortalController, IUpdateController
    {
        private GadgetPortal _entity;
        private IList<IRenderer> _renderers;
        /// <summary>
        /// With the default no-op evaluator, the Active check is decided by NoopPredicateEvaluator
        /// until a real evaluator is injected.
        /// </summary>
        private IPredicateEvaluator _predicateEvaluator = NoopPredicateEvaluator.Default;

        public IUIFactory UIFactory { private get; set; }
        public IEntitySpace SystemEntitySpace { private get; set; }
        public IEntitySpace UserEntitySpace { private get; set; }

        public IEntity Entity { set { _entity = (GadgetPortal)value; } }
        public IPredicateEvaluator PredicateEvaluator { set { _predicateEvaluator = value; } }

        public IList<IRenderer> GadgetRenderers
        {
            get
            {
                // The list is built on first access and then cached for this controller instance.
                // An Update on the same instance does not rebuild it.
                return _renderers ?? (_renderers = BuildGadgetList());
            }
        }

        public bool WillRenderContent
        {
            get
            {
                // Returns true as soon as one gadget will render. An empty gadget list gives
                // false.
                foreach (var renderer in GadgetRenderers)
                {
                    if (renderer.WillRenderContent)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        private IList<IRenderer> BuildGadgetList()
        {
            IList<IRenderer> result = new List<IRenderer>();

            foreach (var gadget in GadgetSelection)
            {
                // IDs whose lookup yields null are skipped instead of producing a renderer.
                if (gadget == null)
                {
                    continue;
                }

                if (!_predicateEvaluator.Evaluate(gadget.Active))
                {
                    continue;
                }

                result.Add(UIFactory.ProcessEntity(gadget));
            }

            return result;
        }

        private IEnumerable<Gadget> GadgetSelection
        {
            get
            {
                var customization = FindCustomization(_entity);

                // The customization replaces the portal's default selection completely; the two
                // lists are not merged.
                var selection = customization != null ? customization.Selection : _entity.Selection;

                return selection.Select(gadgetID => SystemEntitySpace.Get<Gadget>(gadgetID));
            }
        }

        public void Update(IDictionary changes)
        {
            // The "Selection" key must be present and hold a list of gadget ID strings. Its
            // contents replace the whole stored selection in order.
            var selection = (IList)changes["Selection"];
            var customization = FindOrCreateCustomization(_entity);

            customization.Selection.Clear();

            foreach (string gadgetID in selection)
            {
                customization.Selection.Add(gadgetID);
            }
        }

        private GadgetPortalCustomization FindOrCreateCustomization(IEntity entity)
        {
            // The new customization is created under the same ID that FindCustomization looks up,
            // so later reads pick it up.
            return FindCustomization(entity) ?? UserEntitySpace.New<GadgetPortalCustomization>(GetCustomizationID(entity));
        }

        private GadgetPortalCustomization FindCustomization(IEntity entity)
        {
            var customizationID = GetCustomizationID(entity);

            // If no user entity space is injected, the result is null and the portal's default
            // selection is used.
            if (UserEntitySpace != null && UserEntitySpace.Exists(customizationID))
            {
                return UserEntitySpace.Get<GadgetPortalCustomization>(customizationID);
            }

            return null;
        }

        private string GetCustomizationID(IEntity entity)
        {
            return UIFactory.EntityCustomizationId(entity);
        }
    }
}
