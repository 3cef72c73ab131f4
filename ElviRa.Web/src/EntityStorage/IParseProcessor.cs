namespace ElviRa.EntityStorage {
	/// <summary>
	/// Told by the parser what it reads, in the order of the text. The id of an inline entity may
	/// be null. Values that follow BeginEntity with no Property are short-hand values. Close
	/// comes after the last text.
	/// </summary>
	public interface IParseProcessor : IEntityWriter {
		void Close();
	}
}
