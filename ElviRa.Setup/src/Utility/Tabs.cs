/*
 * Holds the current indentation as a string of tab characters, which Indent and Outdent lengthen
 * or shorten by one and which converts implicitly to string.
 */
namespace ElviRa.Setup.Utility
{
    public sealed class Tabs
    {
        public void Indent() { _tabs = new string('\t', _tabs.Length+1); }
        /// <summary>
        /// At zero tabs the count would be -1 and the string constructor throws, so each Outdent
        /// must follow an Indent.
        /// </summary>
        public void Outdent() { _tabs = new string('\t', _tabs.Length-1); }
        public override string ToString() { return _tabs; }
        public static implicit operator string(Tabs t) { return t.ToString(); }
        string _tabs = string.Empty;
    }
}
