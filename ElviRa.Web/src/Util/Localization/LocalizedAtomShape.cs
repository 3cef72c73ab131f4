namespace ElviRa.Web.Util.Localization {
    /// <summary>
    /// The localization state atom handed to the client page: the resolved texts by key.
    /// </summary>
    public class LocalizedAtomShape<T> {
        public LocalizedAtomShape(T localizations) {
            this.localizations = localizations;
        }

        public T localizations { get; }
    }
}
