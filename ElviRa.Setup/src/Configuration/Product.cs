namespace ElviRa.Setup.Configuration {
    /// <summary>
    /// A product the installer can put down. Its name is the class name; that name is what the
    /// registry, the app settings and dbo.SystemConfig hold, and what an edition names.
    /// </summary>
    public abstract class Product {
        public string Name { get { return GetType().Name; } }

        public abstract bool SupportsIntegratedAuth { get; }

        public abstract bool CanUpgradeFrom(Product oldProduct);

        public override string ToString() {
            return Name;
        }
    }
}
