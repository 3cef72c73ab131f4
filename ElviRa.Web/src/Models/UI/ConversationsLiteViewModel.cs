/*
 * Carries an avatar menu plus version and edition strings from the environment service. That
 * service is resolved from the service locator only on the first read of Version or Edition.
 */
using System;

namespace ElviRa.Web.Models.UI
{
    public class ConversationsLiteViewModel
    {
        private readonly Lazy<Config.IEnvironment> _environment =
            new Lazy<Config.IEnvironment>(ServiceLocator.Locator.Resolve<Config.IEnvironment>);

        public AvatarMenuOption MemberMenu { get; private set; }
        public string Version => Environment.Version;
        public string Edition => Environment.Edition;
        private Config.IEnvironment Environment => _environment.Value;

        public ConversationsLiteViewModel(AvatarMenuOption memberMenu)
        {
            MemberMenu = memberMenu;
        }
    }
}
