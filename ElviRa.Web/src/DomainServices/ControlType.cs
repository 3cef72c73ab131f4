/*
 * Editor control kinds for fields, with NoControlDefined when no kind applies.
 */
namespace ElviRa.Web.DomainServices;

public enum ControlType
{
    NumericField,
    TextField,
    TagField,
    DateField,
    SingleValueLookup,
    MutipleValueLookup,
    SingleValueDropDown,
    NoControlDefined
}
