/*
 * Collects error messages during a request and, at render time, localizes them and hands them to
 * client script in one registered call instead of writing markup. Logged items may be strings,
 * exceptions or V1ErrorMessage objects; anything else is kept but never shown.
 */
using System.Collections;
using System.Web.UI;
using ElviRa.Utility;

namespace ElviRa.Web.Controls
{
	public interface IErrorWindow {
		bool HasErrors { get; }
		void Log(string error);
		void Log(ArrayList err);
		void Log(Oid o, string error);
	}

	public class ErrorWindow : Widget, IErrorWindow {

		public bool HasErrors {
			get {
				return _errors.Count != 0;
			}
		}

		public void Log(string error) {
			_errors.Add(error);
		}

		public void Log(ArrayList err) {
			_errors.AddRange(err);
		}

		/// <summary>
		/// The Oid is not stored; only the text is kept.
		/// </summary>
		public void Log(Oid o, string error) {
			_errors.Add(error);
		}

		private readonly ArrayList _errors = new ArrayList();

		/// <summary>
		/// Each entry is localized by kind: the message text for V1ErrorMessage and exceptions, the
		/// string itself otherwise. The script is registered only when at least one entry resolved,
		/// under the one-time key "error-panel".
		/// </summary>
		protected override void RenderChildren(HtmlTextWriter writer) {
			ArrayList errors = new ArrayList();
			foreach (object error in _errors) {
				if (error is V1ErrorMessage) {
					errors.Add(Global.Loc.Resolve(((V1ErrorMessage)error).Message));
				} else if (error is System.Exception) {
					errors.Add(Global.Loc.Resolve(((System.Exception)error).Message));
				} else if (error is string) {
					errors.Add(Global.Loc.Resolve((string)error));
				}
			}
			if (errors.Count > 0) {
				ScriptSite.Uses("JALVERIA.Errors");
				ScriptSite.RegisterOneTimeScript("error-panel", "JALVERIA.Errors.Log(#)", errors);
			}
		}

		/// <summary>
		/// Builds the widget from the current user's profile entry for the error window.
		/// </summary>
		public static Widget CreateWidget() {
			return CreateWidget(Global.CurrentUserProfile["//Widgets/ErrorWindow"]);
		}
	}

	public class V1ErrorMessage {
		public readonly string Message;
		public readonly Oid Oid;

		public V1ErrorMessage(Oid _oid, string _error)
		{
			Message = _error;
			Oid = _oid;
		}
	}

}
