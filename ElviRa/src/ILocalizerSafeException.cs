namespace ElviRa
{
	/// <summary>
	/// Marks an exception whose message is a localizer tag, safe to resolve and show to the user.
	/// </summary>
	public interface ILocalizerSafeException
	{
	}
}
