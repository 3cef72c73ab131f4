using System.Web;
using System.Web.Mvc;

namespace ElviRa.Web.Framework.ModelBinders
{
    /// <summary>
    /// Custom Model binder to handle converting js
    /// app util Duration into a Duration object
    /// </summary>
    public class DurationModelBinder : DefaultModelBinder
    {
        /// <summary>
        /// A missing key yields a default Duration rather than null, so the bound value is never
        /// null.
        /// </summary>
        public override object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {

            var key = bindingContext.ModelName;
            var value = bindingContext.ValueProvider.GetValue(key);

            if (value != null)
            {
                return new Duration(value.AttemptedValue);
            }
            return new Duration();
        }
    }
}
