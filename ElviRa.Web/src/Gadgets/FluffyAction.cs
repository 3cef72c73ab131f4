/*
 * Defines the menu items as JSON-serializable objects. FluffyAction keeps the title, an Inactive
 * flag stored as the inverse of the active argument, and a settable Quick flag; each subclass
 * writes its own properties after the base ones. SubMenuAction is both an item and an
 * IActionAggregator, so a builder can add nested items to it, and it writes them as an Actions
 * array.
 */
using System.Collections.Generic;
using ElviRa.Utility;
using System;

namespace ElviRa.Web.Gadgets {
    public abstract class FluffyAction : IJsonSerializable {
        public readonly string Title;
        public readonly bool Inactive;
        public bool Quick { get; set; }

        protected FluffyAction(string title, bool active, bool quick) {
            Title = title;
            Inactive = !active;
            Quick = quick;
        }

        public virtual void Serialize( JsonWriter writer ) {
            writer.Write( "Title", Title );

            // Inactive is written only when true, so active items omit the property; Quick is not
            // written by the base class.
            if( Inactive ) {
                writer.Write( "Inactive", Inactive );
            }
        }
    }

    public class RankAction : FluffyAction {
        private readonly string _rankType;

        public RankAction(string type, string title, bool active, bool quick) : base(title, active, quick) {
            _rankType = type;
        }

        /// <summary>
        /// Joins the two enum names with a dot; position Top within Page gives "Top.Page".
        /// </summary>
        public RankAction(Processors.RankPosition position, Processors.RankWithin within, string title, bool active, bool quick)
            : this(position.ToString() + "." + within.ToString(), title, active, quick) { }

        /// <summary>
        /// Adds the page number as a third part; page 3 gives "Top.Page.3".
        /// </summary>
        public RankAction(int page, string title, bool active, bool quick) 
            : this(Processors.RankPosition.Top.ToString() +
                   "." + Processors.RankWithin.Page.ToString() + 
                   "." + page, title, active, quick) { }

        public override void Serialize( JsonWriter writer ) {
            base.Serialize( writer );
            writer.Write( "RankType", _rankType );
        }
    }

    public class ExecuteMultiAction : FluffyAction {
        private readonly string _action;

        public ExecuteMultiAction(string action, string title, bool active, bool quick) : base(title, active, quick) {
            _action = action;
        }

        public override void Serialize( JsonWriter writer ) {
            base.Serialize( writer );
            writer.Write( "Action", _action );
        }
    }

    public class WorkitemPlannerCopyTasksTestsAction : FluffyAction
    {
        public WorkitemPlannerCopyTasksTestsAction(string title, bool active, bool quick) : base(title, active, quick)
        {
        }
    }

    public class SubMenuAction : FluffyAction, IActionAggregator {
        private readonly IList<FluffyAction> _actions = new List<FluffyAction>();

        public SubMenuAction(string title, bool active, bool quick) : base(title, active, quick) { }

        public override void Serialize( JsonWriter writer ) {
            base.Serialize( writer );
            writer.StartProperty( "Actions" );
            writer.StartArray();

            foreach( FluffyAction obj in _actions ) {
                writer.StartObject();
                // Each nested item carries its runtime class name as _type before its own
                // properties, so the reader can tell item kinds apart.
                writer.Write( "_type", obj.GetType().Name );
                obj.Serialize( writer );
                writer.FinishObject();
            }

            writer.FinishArray();
        }

        /// <summary>
        /// A null action is ignored and returns -1; otherwise it returns the new item's zero-based
        /// index.
        /// </summary>
        public int AddAction( FluffyAction action ) {
            if( action != null ) {
                _actions.Add( action );
                return _actions.Count - 1;
            }
            return -1;
        }

        public int Count => _actions.Count;

        /// <summary>
        /// Throws NotSupportedException, so builders that target a submenu must have no quick
        /// display set; SubMenuActionBuilder's constructor never sets one.
        /// </summary>
        public void SetQuickActionDisplay(string name) {
            throw new NotSupportedException();
        }
    }
}
