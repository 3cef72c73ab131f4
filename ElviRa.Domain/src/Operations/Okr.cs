/*
 * Closes or reopens OKR sessions and objectives. OkrOperation implements Execute once: it resolves
 * the state attribute the subclass names, sets it to the subclass's TargetState on an asset built
 * from the oid, and saves with SaveReason.ExecuteOperation. Each of the four subclasses supplies
 * only an attribute name and a target state.
 */
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Operations
{
	public abstract class OkrOperation : BaseOperationExecutor
	{
		/// <summary>
		/// A qualified attribute name such as "OkrSession.AssetState", resolved against the meta
		/// model on every Execute.
		/// </summary>
		protected abstract string AssetStateAttributeName { get; }
		
		/// <summary>
		/// The state to write. Here the inactivating subclasses use Closed and the reactivating
		/// ones use Active.
		/// </summary>
		protected abstract AssetState TargetState { get; }

		public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment)
		{
			// A name that does not match the asset's type would resolve to another type's
			// attribute, so each subclass pairs its name with the type it acts on.
			IAttributeDefinition assetStateAttribute = MetaModel.GetAttributeDefinition(AssetStateAttributeName);
			StandardAsset s = new StandardAsset(oid);
			s.SetCalculatedAttribute(assetStateAttribute, TargetState);
			// An OKR state change is saved as an operation, not as a deletion.
			return svc.Save(s, SaveReason.ExecuteOperation, changeComment);
		}
	}

	public class InactivateOkrSession : OkrOperation
	{
		protected override string AssetStateAttributeName 
		{
			get 
			{
				return "OkrSession.AssetState";
			}
		}

		protected override AssetState TargetState 
		{
			get 
			{
				return AssetState.Closed;
			}
		}
	}
	
	public class ReactivateOkrSession : OkrOperation
	{
		protected override string AssetStateAttributeName 
		{
			get 
			{
				return "OkrSession.AssetState";
			}
		}

		protected override AssetState TargetState 
		{
			get 
			{
				return AssetState.Active;
			}
		}
	}
	
	public class InactivateOkrObjective : OkrOperation
	{
		protected override string AssetStateAttributeName 
		{
			get 
			{
				return "OkrObjective.AssetState";
			}
		}

		protected override AssetState TargetState 
		{
			get 
			{
				return AssetState.Closed;
			}
		}
	}
	
	public class ReactivateOkrObjective : OkrOperation
	{
		protected override string AssetStateAttributeName 
		{
			get 
			{
				return "OkrObjective.AssetState";
			}
		}

		protected override AssetState TargetState 
		{
			get 
			{
				return AssetState.Active;
			}
		}
	}
}
