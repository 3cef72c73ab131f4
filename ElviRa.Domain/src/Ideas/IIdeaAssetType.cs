using ElviRa.Meta;

namespace ElviRa.Domain.Ideas {
    /// <summary>
    /// An asset type served by the ideas forum service rather than by the local meta model.
    /// </summary>
    public interface IIdeaAssetType : IAssetType {
    }
}
