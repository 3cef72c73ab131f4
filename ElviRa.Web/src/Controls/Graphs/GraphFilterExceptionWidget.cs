/*
 * Shows an exception in place of a graph filter item; its filter members are constant: no
 * auto-apply, null key and value, never changed.
 */
using System;

using ElviRa.Web.Controls.Graphs;

namespace ElviRa.Web.Controls.Graphs {
	public class GraphFilterExceptionWidget : ExceptionWidget, IGraphFilterItem {

		public GraphFilterExceptionWidget(Exception e) : base(e) {}


		public bool AutoApply {
			get{ return false; }
		}

		public string Key {
			get{ return null; }
		}

		public string Value {
			get{ return null; }
		}

		public bool HasChanged {
			get { return false; }
		}

	}
}
