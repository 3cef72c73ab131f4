/*
 * Converts a request value to a DateTime by parsing its text with DB.DateTime. A missing key or
 * empty text yields null. A parse failure yields null and records the exception in ModelState
 * instead of throwing.
 */
using System;
using System.Web.Http.Controllers;
using System.Web.Mvc;
using IModelBinder = System.Web.Http.ModelBinding.IModelBinder;

namespace ElviRa.Web.Framework.ModelBinders
{
    /// <summary>
    /// A custom model binder to handle Iso8601 formatted datetimes as well as the old format
    /// </summary>
    public class Iso8601DateTimeBinder : DefaultModelBinder
    {
        public override object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            var key = bindingContext.ModelName;
            var value = bindingContext.ValueProvider.GetValue(key);

            if (value == null) 
                return null;

            object result = null;

            try
            {
                // Empty text is treated as no date, so it yields null without any model error.
                if (!string.IsNullOrEmpty(value.AttemptedValue))
                {
                    result = new DB.DateTime(value.AttemptedValue).ToDateTime();
                }
            }
            catch (Exception e)
            {
                // The exception itself becomes the model error, so the action can check
                // ModelState.IsValid.
                bindingContext.ModelState.AddModelError(bindingContext.ModelName, e);
            }

            return result;
        }
    }
}
