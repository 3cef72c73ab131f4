/*
 * Column for one plan timebox. Rows detect it by type and read the public Timebox field to choose
 * which capacity or total to render. Its name is the timebox token and its heading the timebox
 * name. Cells are centred, and hovering is enabled with a URL for the timebox.
 */
using ElviRa.Domain.CapacityPlanning;
using ElviRa.ServiceLocator;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets {
    public class CapacityPlanningTimeboxColumn : IColumn {
        public readonly CapacityTimebox Timebox;

        public CapacityPlanningTimeboxColumn(CapacityTimebox _timebox) {
            Timebox = _timebox;
        }

        public string Name {
            get { return Timebox.Id.Token; }
        }

        public string Heading {
            get { return Timebox.Name; }
        }

        public bool IsValid {
            get { return true; }
        }

        public bool IsSortable {
            get { return false; }
        }

        public ColumnSelection.ColumnSort SortOrder {
            get { return ColumnSelection.ColumnSort.None; }
        }

        public Justification Justify {
            get { return Justification.Center; }
        }

        public bool IsHoverable {
            get { return true; }
        }

        public string HoverUrl {
            // The URL resolver is fetched from the service locator on every read, not cached.
            get { return Locator.Resolve<IUrlResolver>().HoverPath(Timebox.Id); }
        }

        public string CssClass {
            get { return null; }
        }
    }
}
