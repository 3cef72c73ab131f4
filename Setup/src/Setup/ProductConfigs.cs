/*
 * Defines the four product tiers and their rules: only Enterprise and Ultimate support integrated
 * authentication, and each product says which installed product it may replace.
 */
using ElviRa.Setup.Configuration;

namespace Setup {
    internal class Team : Product {
        public override bool SupportsIntegratedAuth { get { return false; } }

        /// <summary>
        /// Team can replace only Team.
        /// </summary>
        public override bool CanUpgradeFrom(Product oldProduct) {
            return oldProduct is Team;
        }
    }

    internal class Catalyst : Product {
        public override bool SupportsIntegratedAuth { get { return false; } }

        /// <summary>
        /// Accepts Team or Catalyst, not Enterprise or Ultimate.
        /// </summary>
        public override bool CanUpgradeFrom(Product oldProduct) {
            return oldProduct is Team || oldProduct is Catalyst;
        }
    }

    internal class Enterprise : Product {
        public override bool SupportsIntegratedAuth { get { return true; } }

        public override bool CanUpgradeFrom(Product oldProduct) {
            // Accepts any installed product.
            return true;
        }
    }

    internal class Ultimate : Product {
        public override bool SupportsIntegratedAuth { get { return true; } }

        public override bool CanUpgradeFrom(Product oldProduct) {
            return true;
        }
    }
}
