/*
 * Computes page titles for detail views from a profile. Initialize supplies the config, and Title
 * calls BuildTitle lazily and keeps a non-null result. The subclasses take the title from a fixed
 * "Title" setting, from a configured attribute of the context asset, from a localized label chosen
 * by the asset's state, or from the localized display name of the asset's event definition. The
 * context asset comes from "//Context/AssetContext".
 */
using ElviRa.Localization;
using ElviRa.Profile;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controls
{
    public abstract class DetailTitleBuilder
    {
        private IProfile _config;
        private string _title;

        protected IProfile Config
        {
            get{ return _config; }
        }

        /// <summary>
        /// Must be called before Title is read; otherwise Config is null, which only two of the
        /// subclasses check for.
        /// </summary>
        public void Initialize(IProfile config)
        {
            _config = config;
        }

        public string Title
        {
            get
            {
                // A null result is not cached, so BuildTitle runs again on each read until it
                // returns a value.
                if (_title == null)
                {
                    _title = BuildTitle();
                }
                return _title;
            }
        }
        protected abstract string BuildTitle();
    }

    public class BasicDetailTitleBuilder : DetailTitleBuilder
    {
        protected override string BuildTitle()
        {
            return Config["Title"].Value;
        }
    }

    public class AttributeTitleBuilder : DetailTitleBuilder
    {
        protected override string BuildTitle()
        {
            // This returns null when Config is missing, when there is no context asset, when
            // the asset cannot be retrieved, or when the attribute is unset. Otherwise the
            // configured attribute's value is returned as text.
            if (Config == null)
                return null;

            var attributename = Config["TitleAttribute"].Value;

            Oid oid = Helper.ResolveContextOid("//Context/AssetContext");
            if (oid.IsNull)
            {
                return null;
            }

            // The attribute is looked up by the configured name on the context asset's type.
            IAttributeDefinition attr = oid.AssetType.GetAttributeDefinition(attributename);

            IQuery2 query = new Query2(oid);
            query.Selection.Add(attr);
            AssetList list = Global.ServicesFrontEnd.Retrieve(query).Assets;
            if (list.Count == 0)
            {
                return null;
            }

            Asset workitem = list[0];
            var attrValue = workitem.GetAttribute(attr).Value;

            return attrValue == null ? null : attrValue.ToString();
        }
    }

    public class AssetStateTitleBuilder : DetailTitleBuilder
    {
        protected override string BuildTitle()
        {
            if (Config == null)
                return null;

            Oid oid = Helper.ResolveContextOid("//Context/AssetContext");
            if (oid == null || oid.IsNull)
            {
                return null;
            }

            // Each child's name must be a WorkitemState member, or Enum.Parse throws, and its
            // value is a localization key. The first child matching the asset's current state
            // wins; otherwise the "Default" key is used.
            ChildEnumeratingProfile assetstate = new ChildEnumeratingProfile(Config["AssetStates"]);
            foreach (IProfile child in assetstate)
            {
                IAttributeDefinition attr = oid.AssetType.GetAttributeDefinition("AssetState");
                // The state is retrieved again for each child compared.
                if ((WorkitemState) Global.ServicesFrontEnd.RetrieveValue(oid, attr) == (WorkitemState) System.Enum.Parse(typeof (WorkitemState), child.Name))
                {
                    return Global.Loc.Resolve(child.Value);
                }
            }

            return Global.Loc.Resolve(Config["Default"].Value);
        }
    }

    public class EventDefinitionDisplayNameTitleBuilder : DetailTitleBuilder
    {
        protected override string BuildTitle()
        {
            Oid oid = Helper.ResolveContextOid("//Context/AssetContext");
            if (oid.IsNull)
            {
                return null;
            }

            IAttributeDefinition attr = oid.AssetType.GetAttributeDefinition("EventDefinition");

            IQuery2 query = new Query2(oid);
            query.Selection.Add(attr);

            AssetList list = Global.ServicesFrontEnd.Retrieve(query).Assets;
            if (list.Count == 0)
            {
                return null;
            }

            Asset eventAsset = list[0];
            string displayName = eventAsset.GetAttribute(attr).Value.ToString();

            // The stored EventDefinition value is used as the key for the metamodel lookup, and
            // the result's display name is localized.
            IEventDefinition eventDef = Global.MetaModel.GetEventDefinition(displayName);

            return Global.Loc.Resolve(eventDef.DisplayName);
        }
    }
}
