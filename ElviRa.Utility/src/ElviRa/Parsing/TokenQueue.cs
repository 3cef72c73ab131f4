/*
 * Keeps lookahead tokens in a ring buffer: Push writes after the last entry, Pop takes the front
 * and advances offset, and elementAt counts from the front. A full queue doubles its array before
 * the next Push, so callers check nbrEntries before Pop.
 */
namespace ElviRa.Parsing {
    /// <summary>
    /// Growable circular queue of lookahead tokens; elementAt(0) is the front.
    /// </summary>
    public class TokenQueue {
        Token[] buffer;
        int offset;
        public int nbrEntries;

        public TokenQueue(int minSize) {
            // A size below 1 becomes 1, so doubling in expand always adds room.
            buffer = new Token[minSize < 1 ? 1 : minSize];
        }

        public void reset() {
            offset = 0;
            nbrEntries = 0;
        }

        public Token elementAt(int idx) {
            return buffer[(offset + idx) % buffer.Length];
        }

        public void Push(Token tok) {
            if (nbrEntries == buffer.Length)
                expand();
            buffer[(offset + nbrEntries) % buffer.Length] = tok;
            nbrEntries++;
        }

        public Token Pop() {
            Token tok = buffer[offset];
            buffer[offset] = null;
            offset = (offset + 1) % buffer.Length;
            nbrEntries--;
            return tok;
        }

        void expand() {
            Token[] newBuffer = new Token[buffer.Length * 2];
            // Copying through elementAt unwraps the ring: [C, B] with offset 1 becomes [B, C,
            // null, null].
            for (int i = 0; i < nbrEntries; i++)
                newBuffer[i] = elementAt(i);
            buffer = newBuffer;
            offset = 0;
        }
    }
}
