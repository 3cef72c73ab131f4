/*
 * Builds a cascade of two resolvers, a pick whose HasChanged is false and a calculated resolver
 * created over that same pick, and checks that the cascade reports no change.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Resolvers;
using Moq;
using Xunit;

namespace ElviRa.Web.Tests {
	/// <summary>A derived filter value, alone and inside a cascade.</summary>
	public class CalculatedResolverTests {
		[Fact]
		public void CascadeWithAnUnchangedPickAndADerivedValueHasNotChanged() {
			var meta = new Mock<IFilterMeta>();
			// The meta gets an empty mock key generator rather than the null that Moq's default
			// value would give.
			meta.Setup(m => m.ResolverKeyGenerator).Returns(new Mock<IResolverKeyGenerator>().Object);
			var picked = new Mock<IFilterResolver>();
			picked.Setup(r => r.HasChanged()).Returns(false);
			var cascade = new CascadeResolver(meta.Object, new CascadeResolver.Configuration {
				Name = "Cascade",
				ResolverCreators = new List<Func<IFilterMeta, IFilterResolver>> {
					m => picked.Object,
					m => new CalculatedResolver(m, new CalculatedResolver.Configuration { Name = "Derived", CreateResolver = inner => picked.Object })
				}
			});
			Assert.False(cascade.HasChanged());
		}
	}
}
