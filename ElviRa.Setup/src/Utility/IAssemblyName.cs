namespace ElviRa.Setup.Utility
{
	/// <summary>
	/// An assembly known by its file and its full (display) name, such as the NGEN root that
	/// CreateNgenRoot builds.
	/// </summary>
	public interface IAssemblyName
	{
		string FileName { get; }
		string FullName { get; }
	}
}
