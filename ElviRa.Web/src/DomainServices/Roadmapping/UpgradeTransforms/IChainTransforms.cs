/*
 * With returns a chain, so same-type transforms can be linked before reading Value.
 */
namespace ElviRa.Web.DomainServices.Roadmapping.UpgradeTransforms {

    public delegate T transform<T>(T input);

    public interface IChainTransforms<T> {
        IChainTransforms<T> With(transform<T> t);
        T Value { get; }
    }
}
