/*
 * Delegate shapes that look up a NamedBit by its bit number or by its name.
 */
namespace ElviRa {
    public delegate NamedBit BitResolver(byte bit);
    public delegate NamedBit BitNameResolver(string bitname);
}
