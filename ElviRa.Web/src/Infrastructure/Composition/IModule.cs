namespace ElviRa.Infrastructure.Composition
{
    /// <summary>
    /// A module of the web application. Each implementation found by the scan is registered as a
    /// singleton and built at start-up, when its constructor wires the module in.
    /// </summary>
    public interface IModule
    {
    }
}
