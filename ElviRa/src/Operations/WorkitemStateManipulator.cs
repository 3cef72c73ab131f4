using ElviRa.Meta;
using System.Collections;

namespace ElviRa.Operations
{
	/// <summary>
	/// Manipulates the state of a workitem.
	/// </summary>
	public class InactivateWorkitem : ElviRa.Meta.BaseOperationExecutor
	{
		/// <summary>
		/// Sets a workitem's state to Inactive.
		/// </summary>
		/// <param name="oid">The workitem's OID</param>
		/// <param name="args">Unused.</param>
		/// <param name="svc">Services.</param>
		/// <param name="changeComment">A comment describing changes.</param>
		/// <returns>An OID object representing the updated asset.</returns>
		public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment)
		{
			Asset workitem = new StandardAsset(oid);
			// AssetState is set as a calculated attribute on an asset that carries only its Oid,
			// so only the state is saved.
			workitem.SetCalculatedAttribute(MetaModel.GetAttributeDefinition("Workitem.AssetState"), WorkitemState.Inactive);
			// The save reason marks this as an operation update rather than a plain edit.
			return svc.Save(workitem, Services.SaveReason.ExecuteOperation, changeComment);
		}
	}

	/// <summary>
	/// Manipulates the state of a workitem.
	/// </summary>
	public class ReactivateWorkitem : ElviRa.Meta.BaseOperationExecutor
	{
		/// <summary>
		/// Sets a workitem's state to Active.
		/// </summary>
		/// <param name="oid">The workitem's OID</param>
		/// <param name="args">Unused.</param>
		/// <param name="svc">Services.</param>
		/// <param name="changeComment">A comment describing changes.</param>
		/// <returns>An OID object representing the updated asset.</returns>
		public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment)
		{
			Asset workitem = new StandardAsset(oid);
			// Reactivation takes the same path as inactivation, with only the target state
			// changed.
			workitem.SetCalculatedAttribute(MetaModel.GetAttributeDefinition("Workitem.AssetState"), WorkitemState.Active);
			return svc.Save(workitem, Services.SaveReason.ExecuteOperation, changeComment);
		}
	}
}
