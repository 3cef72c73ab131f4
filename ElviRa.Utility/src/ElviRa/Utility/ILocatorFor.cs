namespace ElviRa.Utility {
	/// <summary>
	/// A locator that doesn't obfuscate creation of the object being located.
	/// </summary>
	/// <typeparam name="T">The type of the object this locator locates.</typeparam>
	public interface ILocatorFor<out T> {
		/// <summary>
		/// Returns an object of type T. While this method may return
		/// a constant value, the intention of the class is to be a revolving
		/// service locator, allowing different implementations or configurations
		/// to swap in and out during a session's lifetime.
		/// </summary>
		/// <returns>A non-null instance of type T</returns>
		T Resolve();
	}
}
