/*
 * Abstract base for extract-transform-load loaders that also keep a Moment for subclasses to read;
 * every instance calls ExcludeFromAdHoc while it is being constructed.
 */
namespace ElviRa.Morpheus.Loaders
{
    public abstract class BridgeLoader : ExtractTransformLoader
    {
        protected Moment Moment { get; private set; }

        protected BridgeLoader(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, Moment moment)
            : base(extractFromConnection, loadToConnection)
        {
            Moment = moment;
            ExcludeFromAdHoc();
        }
    }
}
