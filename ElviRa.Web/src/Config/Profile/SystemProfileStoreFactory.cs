/*
 * Builds a new system profile store on each BuildIt call. It loads a fixed sequence of XML
 * baseline files from the application root, each read under its "/system" section. Then it loads
 * one section of profile-layers.xml, chosen by the effort tracking setting. Finally the relational
 * repository loads and tracks the "/company" entries in the same store.
 */
using System.IO;
using System.Web;
using ElviRa.Profile;
using ElviRa.Profile.Relational;
using ElviRa.Profile.XML;
using ElviRa.Web.Util;

namespace ElviRa.Web.Config.Profile
{
    public class SystemProfileStoreFactory : ISystemProfileStoreFactory
    {
	    private readonly RelationalProfileRepository _profileRepo;
        private readonly IEffortTrackingSettingManager _effortTrackingSettingManager;

        public SystemProfileStoreFactory(RelationalProfileRepository profileRepo, IEffortTrackingSettingManager effortTrackingSettingManager)
	    {
		    _profileRepo = profileRepo;
            _effortTrackingSettingManager = effortTrackingSettingManager;
	    }

	    public SystemProfileStore BuildIt()
	    {
		    var local = new SystemProfileStore();
		    local.LoadBaseline(new XmlProfileLoader(Path.Combine(HttpRuntime.AppDomainAppPath, "new-profile-data.xml"), "/system"));
		    local.LoadBaseline(new XmlProfileLoader(Path.Combine(HttpRuntime.AppDomainAppPath, "profile-gadgets.xml"), "/system"));
		    local.LoadBaseline(new XmlProfileLoader(Path.Combine(HttpRuntime.AppDomainAppPath, "profile-widgets.xml"), "/system"));
            local.LoadBaseline(new XmlProfileLoader(Path.Combine(HttpRuntime.AppDomainAppPath, "profile-widgets-details.xml"), "/system"));
            local.LoadBaseline(new XmlProfileLoader(Path.Combine(HttpRuntime.AppDomainAppPath, "profile-widgets-popups.xml"), "/system"));
            local.LoadBaseline(new XmlProfileLoader(Path.Combine(HttpRuntime.AppDomainAppPath, "profile-widgets-mvrs.xml"), "/system"));
		    local.LoadBaseline(new XmlProfileLoader(Path.Combine(HttpRuntime.AppDomainAppPath, "profile-widgets-graphfilters.xml"), "/system"));
		    local.LoadBaseline(new XmlProfileLoader(Path.Combine(HttpRuntime.AppDomainAppPath, "profile-widgets-lists.xml"), "/system"));
		    local.LoadBaseline(new XmlProfileLoader(Path.Combine(HttpRuntime.AppDomainAppPath, "profile-widgets-lists-others.xml"), "/system"));
		    local.LoadBaseline(new XmlProfileLoader(Path.Combine(HttpRuntime.AppDomainAppPath, "profile-menu.xml"), "/system"));
		    local.LoadBaseline(new XmlProfileLoader(Path.Combine(HttpRuntime.AppDomainAppPath, "profile-custom-columns-list.xml"), "/system"));

            // The setting is read once here, so a store built earlier keeps the layer section
            // chosen when it was built.
            bool isEffortTrackingEnabled = _effortTrackingSettingManager.EffortTrackingSetting;

            // Only one of the two layer sections is loaded into a given store.
            string layersPath = isEffortTrackingEnabled ? "/layers/efforttracking" : "/layers/noefforttracking";
            local.LoadBaseline(new XmlProfileLoader(Path.Combine(HttpRuntime.AppDomainAppPath, "profile-layers.xml"), layersPath));

		    // The relational step comes last, after all the XML baselines are in place.
		    _profileRepo.LoadAndTrack(local, "/company");
		    return local;
	    }
    }
}
