/*
 * Exposes the FromDb transformer of a calculation.
 */
namespace ElviRa
{
    public interface ITransformCalculation
    {
        ElviRa.Utility.ITransformer FromDb { get; }
    }
}
