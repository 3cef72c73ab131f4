namespace ElviRa.Web.Visibility {
	/// <summary>
	/// Where visibility is judged: the whole system, one scope or several. Visibility objects ask
	/// the ambit, which asks back through the callback for the scopes it spans; null means
	/// undecided.
	/// </summary>
	public abstract class Ambit {
		public static Ambit Global {
			get { return GlobalAmbit.Default; }
		}

		public abstract bool? IsVisible(IVisiblityCallback visibility);
	}
}
