/*
 * Answers visibility for asset types, named features, menu items, operations and action items
 * through one overload each. It also offers Hide, Show and Reset for any object and reads
 * configuration values by ConfigurationKey.
 */
using System;
using ElviRa.Meta;
using ElviRa.Web.UIMeta;
using ElviRa.Licensing.Managers;

namespace ElviRa.Web.Visibility
{
	public interface IVisibilityManager
	{
		Boolean IsVisible( IAssetType objective );
		Boolean IsVisible( NamedFeature objective );
		Boolean IsVisible( MenuItem objective );
		Boolean IsVisible( IOperation objective );
		Boolean IsVisible( ActionItem objective );

		void Hide( Object obj );
		void Show( Object obj );
		void Reset();

		String GetConfigurationValue(ConfigurationKey key);
	}
}
