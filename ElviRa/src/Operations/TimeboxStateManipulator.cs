/*
 * Operations that set a timebox's State. Each concrete class picks one state OID from
 * svc.TimeboxStateList and passes it to the shared SetTimeboxState. That method sets only the
 * State attribute on an asset built from the given OID and saves it with the ExecuteOperation
 * reason. None of the three classes reads the args dictionary.
 */
using Meta = ElviRa.Meta;
using System.Collections;
using System.Collections.Generic;

namespace ElviRa.Operations
{
	public abstract class TimeboxStateManipulator : ElviRa.Meta.BaseOperationExecutor 
	{
		protected TimeboxStateManipulator()
		{
		}
		
		/// <summary>
		/// Looks up the Timebox.State attribute by name on each call and passes the change comment
		/// through to the save. It returns whatever svc.Save returns.
		/// </summary>
		protected object SetTimeboxState(Oid oid, IServices svc, ElviRa.Meta.IMetaModel meta, Oid stateoid, AssetState state, string changeComment) 
        {
            IAttributeDefinition activestate = meta.GetAttributeDefinition("Timebox.State");
            Asset timebox = new StandardAsset(oid);
            timebox.SetAttributeValue(activestate, stateoid);
            return svc.Save(timebox, Services.SaveReason.ExecuteOperation, changeComment);
		}
	}

    public class ActivateTimebox : TimeboxStateManipulator
    {
        public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment)
        {
            // Uses the inherited MetaModel for the attribute lookup. CloseTimebox and
            // MakeFutureTimebox follow the same pattern with the Closed and Future states.
            return SetTimeboxState(oid, svc, MetaModel, svc.TimeboxStateList.Active, AssetState.Active, changeComment);
        }
	}

	public class CloseTimebox : TimeboxStateManipulator
	{
		/// <summary>
		/// Sets a timeboxes State to Closed.
		/// </summary>
		/// <param name="oid">The OID of the timebox whose State is to be set.</param>
		/// <param name="args">Unused.</param>
		/// <param name="svc">Services.</param>
		/// <param name="changeComment">A comment describing changes.</param>
		/// <returns>OID representing the updated asset.</returns>
		public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment)
		{
			return SetTimeboxState(oid, svc, MetaModel, svc.TimeboxStateList.Closed, AssetState.Closed, changeComment);
		}
	}

    public class MakeFutureTimebox : TimeboxStateManipulator
    {
        public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment)
        {
            return SetTimeboxState(oid, svc, MetaModel, svc.TimeboxStateList.Future, AssetState.Future, changeComment);
        }
    }
}
