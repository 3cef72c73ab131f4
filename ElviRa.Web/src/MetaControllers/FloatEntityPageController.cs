/*
 * Adapts a FloatEntityPage entity for rendering. It builds the floating-gadget configuration used
 * to open the page, including its links, and maps the page's content entities to renderers through
 * the injected UIFactory.
 */
using System.Collections.Generic;
using ElviRa.EntityStorage;
using ElviRa.Utility;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Injection;
using ElviRa.Web.MetaRender;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers {
    public class FloatEntityPageController : IFloatEntityPageController, INeedEntity, INeedUIFactory
    {
        private FloatEntityPage _entity;

        public FloatGadgetActionItemImpl GetFloatingActionConfig(Oid contextOid) {
            // Gadget, Title and Links come from the entity, while the anchor and size are the same
            // fixed values for every page.
            var floatConfig = new FloatGadgetActionItemImpl {
                Gadget = _entity.ID,
                Title = _entity.Title,
                Anchor = AnchorPoint.CenterScreen,
                Size = 640
            };
            // Wraps the context token in braces; a context Oid with token Story:1005 gives
            // {AssetContext:Story:1005}. A null contextOid throws NullReferenceException here.
            floatConfig.Parameters["ContextManager"] = "{AssetContext:" + contextOid.Token + "}";
            foreach(FloatingGadgetLink link in _entity.Links) {
                floatConfig.Links.Add(new FloatingGadgetLinkImpl {
                    Handler = link.Handler,
                    KeyCode = link.KeyCode,
                    Title = link.Title,
                    ClassName = link.ClassName
                });
            }
            return floatConfig;
        }

        public IEnumerable<IRenderer> Contents {
            get { return new TransformEnumerable<IEntity, IRenderer>(_entity.Contents, contentItem => UIFactory.ProcessEntity(contentItem)); }
        }

        public IEnumerable<string> Uses {
            get { return _entity.Uses; }
        }

        public IEntity Entity {
            set { _entity = (FloatEntityPage)value; }
        }
        public IUIFactory UIFactory { private get; set; }
    }
}
