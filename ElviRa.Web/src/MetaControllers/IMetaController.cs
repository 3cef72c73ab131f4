namespace ElviRa.Web.MetaControllers
{
    /// <summary>
    /// Marks the controller of a UI meta entity. The resolver registers each implementation under
    /// its class name, and the entity of Type "X" is served by the one named "XController".
    /// </summary>
    public interface IMetaController
    {
    }
}
