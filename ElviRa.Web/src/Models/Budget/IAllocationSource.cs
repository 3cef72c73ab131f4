/*
 * Asset token and closed flag; IAllocation repeats both without extending this.
 */
namespace ElviRa.Web.Models.Budget {
    public interface IAllocationSource {
        string AssetOidToken { get; }
        bool AssetIsClosed { get;}
    }
}
