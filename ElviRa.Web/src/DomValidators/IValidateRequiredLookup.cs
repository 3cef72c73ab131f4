namespace ElviRa.Web.DomValidators
{
	/// <summary>
	/// Marks a lookup control builder that can add the required and required-at-close validators
	/// of ValidateRequiredLookupExtensions.
	/// </summary>
	public interface IValidateRequiredLookup
	{
	}
}
