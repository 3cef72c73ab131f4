/*
 * A page base that turns view state off and neither loads nor saves any page state.
 */
using System.Web.UI;

namespace ElviRa.Web
{
    public class PageWithoutViewState : Page {
        public PageWithoutViewState() {
            EnableViewState = false;
        }
        protected override object LoadPageStateFromPersistenceMedium() {
            return null;
        }

        protected override void SavePageStateToPersistenceMedium(object state) {
        }
    }
}
