/*
 * Caches operation visibility by token, computing it from the operation's licensing flag. Show and
 * Hide are not supported.
 */
using ElviRa.Profile;
using ElviRa.Web.Util;

namespace ElviRa.Web.Visibility {
	
	internal class OperationEvaluator : BaseEvaluator {
		
		public static string Key = "Operations";

		protected override object CacheKey(object obj) { return ((IOperation)obj).Token; }
		public override bool CanEvaluate(object obj) { return obj is IOperation; }
		protected override bool InternalEvaluate(object obj) { return ((IOperation)obj).IsLicensed; }
	}
}
