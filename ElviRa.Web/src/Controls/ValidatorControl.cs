/*
 * Span that passes "error" to its base and carries an error attribute holding the given id. Its
 * children are the optional required validator followed by the other validators in order.
 */
using System.Collections.Generic;
using ElviRa.Web.DomValidators;

namespace ElviRa.Web.Controls
{
    public class ValidatorControl : V1Span
    {
        public ValidatorControl(string id, BaseDomValidator requiredValidator, IEnumerable<BaseDomValidator> validators) : base("error")
        {
            Attributes.Add("error", id);
            if (requiredValidator != null)
            {
                AddControl(requiredValidator);
            }
            foreach (var validator in validators)
            {
                AddControl(validator);
            }
        }
    }
}
