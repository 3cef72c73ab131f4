/*
 * Generic factory; thanks to in/out variance, a factory for base inputs serves where derived
 * inputs are expected, and one with derived outputs serves where base outputs are expected.
 */
namespace ElviRa.Web.Gadgets.Processors {
    public interface IFactory<in TInput, out TOutput> {
        TOutput CreateFor(TInput input);
    }
}
