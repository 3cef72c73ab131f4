/*
 * Generic licensing evaluator for entities. It accepts only objects of the given type and caches
 * by entity ID. On a miss it queries the subclass's license dimension with that ID.
 */
using ElviRa.Licensing.Managers;
using ElviRa.EntityStorage;

namespace ElviRa.Web.Visibility {
	internal abstract class EntityTypeEvaluator<EntityType> : BaseEvaluator where EntityType : IEntity {
	
		protected abstract LicenseDimension Dimension { get; }

		protected override object CacheKey(object obj) { return ((IEntity)obj).ID; }
		public override bool CanEvaluate(object obj) { return obj is EntityType; }
		protected override bool InternalEvaluate(object obj) { return ElviRa.Licensing.LicensingSettings.IsLicensed(new LicenseQuery(Dimension, ((IEntity)obj).ID)); }
	}
}
