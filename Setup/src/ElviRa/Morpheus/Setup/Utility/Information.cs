namespace ElviRa.Morpheus.Setup.Utility
{
	/// <summary>
	/// A titled value.
	/// </summary>
	public interface Information
	{
		string Title
		{
			get;
		}

		object Value
		{
			get;
		}
	}
}
