/*
 * Base for calculations that produce their real expression only when licensed. Initialize checks
 * the license once, keyed by Name, and caches the answer; GetExpression then returns DefaultResult
 * when unlicensed and InternalGetExpression otherwise.
 */
using System;
using ElviRa.Data;
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Calculations
{
	public abstract class LicensedCalculation : IAttributeCalculation
	{
		public abstract AttributeType ResultType { get; }
		protected abstract Expression DefaultResult { get; }
		/// <summary>
		/// Stays false until Initialize runs, so an uninitialized calculation yields DefaultResult.
		/// </summary>
		private bool _amLicensed;

		protected abstract Expression InternalGetExpression(ICalculationContext ctx);
		public virtual void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
		{
			_amLicensed = LicensingSettings.IsLicensed(new LicenseQuery(LicenseDimension.Calculation, Name));
		}

		public Expression GetExpression(ICalculationContext ctx)
		{
			if (!_amLicensed)
			{
				return DefaultResult;
			}
			return InternalGetExpression(ctx);
		}
		protected virtual String Name
		{
			get { return GetType().Name; }
		}
	}
}
