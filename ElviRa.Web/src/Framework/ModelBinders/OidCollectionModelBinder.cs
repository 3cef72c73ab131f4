using System.Web.Mvc;
using ElviRa.Meta;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Framework.ModelBinders
{
    /// <summary>
    /// Custom Model binder to handle converting js
    /// app util OidCollection into an OidCollection object
    /// </summary>
    public class OidCollectionModelBinder : DefaultModelBinder
    {
        /// <summary>
        /// Returns null when the key is absent; the collection is built with the meta model
        /// resolved from the service locator.
        /// </summary>
        public override object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            var key = bindingContext.ModelName;
            
            var value = bindingContext.ValueProvider.GetValue(key);

            if(value == null)
            {
                return null;
            }
            return new OidCollection(value.AttemptedValue, Locator.Resolve<IMetaModel>());
        }
    }
}
