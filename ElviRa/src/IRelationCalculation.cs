/*
 * Exposes the token of the asset that a relation calculation relates to.
 */
namespace ElviRa
{
    public interface IRelationCalculation
    {
        string RelatedAssetToken { get; }
    }
}
