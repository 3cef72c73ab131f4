/*
 * Loads a planning room record from the database and copies its oid, name, project and mascot into
 * a summary view model.
 */
using ElviRa.Web.Models.PlanningRoom;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.ModelBuilders {
    public class PlanningRoomSummaryViewModelBuilder : IBuildAViewModel<PlanningRoomSummaryViewModel> {
        private readonly IDatabase _database;
        private readonly Oid _input;

        public PlanningRoomSummaryViewModelBuilder(Oid input, IDatabase database) {
            _database = database;
            _input = input;
        }

        public PlanningRoomSummaryViewModel Build() {
            // The lookup uses the oid's token rather than the Oid itself; the record's Project
            // then becomes the summary's ScopeOid, and Name becomes its Title.
            var planningRoom = _database.FindById<Models.PlanningRoomDTO>(_input.Token);
            var viewModel = new PlanningRoomSummaryViewModel {
                Oid = planningRoom.Oid,
                Title = planningRoom.Name,
                ScopeOid = planningRoom.Project,
                MascotOid = planningRoom.MascotOid
            };

            return viewModel;
        }
    }
}
