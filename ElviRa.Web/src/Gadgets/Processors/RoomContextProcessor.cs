/*
 * Passes the RoomContext value from a gadget request unchanged to ChangeRoom on the injected room.
 */
using System.Collections;
using ElviRa.Web.Models.TeamRoom;

namespace ElviRa.Web.Gadgets.Processors {
    public class RoomContextProcessor : BaseParameterProcessor {
        readonly IRoom _ctx;

        public RoomContextProcessor(IRoom ctx){
            _ctx = ctx;
        }

        protected override string PropertyName { get { return "RoomContext"; } }

        protected override void InternalProcess(IDictionary parms, object obj) {
            _ctx.ChangeRoom(obj);
        }
    }
}
