namespace ElviRa.EntityStorage.Conversion {
	/// <summary>
	/// Typed base of the converters; From and To must be inverse.
	/// </summary>
	public abstract class ConverterImpl<T> : IConverter {
		protected abstract T From(string input);
		protected abstract string To(T input);

		object IConverter.FromString(string input) {
			return From(input);
		}

		string IConverter.ToString(object input) {
			return To((T)input);
		}
	}
}
