namespace ElviRa.Infrastructure
{
	/// <summary>
	/// Marks a controller that anonymous callers may reach: the web application's filter providers
	/// give it no default authorization.
	/// </summary>
	public interface IDontRequireAuthorization
	{
	}
}
