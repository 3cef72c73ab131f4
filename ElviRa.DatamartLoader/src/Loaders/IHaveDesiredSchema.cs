using ElviRa.Morpheus.Sql;

namespace ElviRa.Morpheus.Loaders
{
	/// <summary>
	/// A loader that declares the schema its output table must have.
	/// </summary>
	public interface IHaveDesiredSchema
	{
		TableSchema DesiredSchema { get; }
	}
}
