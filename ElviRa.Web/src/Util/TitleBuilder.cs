/*
 * Builds a display title for an asset through a subclass chosen by type name at run time. Resolve
 * reads the type name from the settings and creates the builder with its parameterless
 * constructor. It then hands the builder the settings and asset through Configure and returns the
 * subclass's Resolve result. The result is null when the setting is empty or the type can't be
 * found.
 */
using System;
using ElviRa.Utility.Extensions;
using ElviRa.Profile;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Util
{
	public abstract class TitleBuilder
	{
		public static string Resolve(ITitleBuilderSettings settings, Asset asset) 
		{
			string builderType = settings.Value;
			if(!string.IsNullOrEmpty(builderType))
			{
				Type builderClass = Type.GetType(builderType);
				if (builderClass != null)
				{
					Type settingsType = Helper.ResolveSettingsType(builderClass);
					ITitleBuilderSettings settingsinstance = settings;
					// When the builder expects another settings type, that type is constructed
					// from the current user's profile at the settings' path, stacked by
					// TemplateProfileStacker. Its constructor must therefore take a single
					// IProfile.
					if (!settingsType.IsInstanceOfType(settings))
					{
                        IProfile stackedProfile = new TemplateProfileStacker().CreateProfile(Global.CurrentUserProfile[settings.ProfilePath]);
                        settingsinstance = (ITitleBuilderSettings)Activator.CreateInstance(settingsType, new object[] { stackedProfile });
                    }
                    var instance = (TitleBuilder)Activator.CreateInstance(builderClass);
					instance.Configure(settingsinstance, asset);
					return instance.Resolve();
				}			
			}
			return null;
		}	

		private ITitleBuilderSettings _settings;
		private Asset _asset;

		private void Configure(ITitleBuilderSettings settings, Asset asset) 
		{
			_settings = settings;
			_asset = asset;
		}

		protected abstract string Resolve();

        protected ITitleBuilderSettings Settings
		{
			get { return _settings; }
		}

		protected Asset Asset
		{
			get { return _asset; }
		}
	}
}
