/*
 * Non-generic Razor view base whose model is typed as object.
 */
using System.Web.Mvc;

namespace ElviRa.Web.Views {
	public abstract class RazorViewPage : RazorViewPage<object> {}
}
