namespace ElviRa.Morpheus.Setup.Wizard
{
	/// <summary>
	/// What the welcome page needs from the setup; the page reads nothing yet.
	/// </summary>
	public interface WelcomeScreenContext
	{
	}
}
