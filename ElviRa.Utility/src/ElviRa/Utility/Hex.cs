using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace ElviRa.Utility
{
    #region The Hex Codec
    // returns the hexidecimal representation of a byte[], or parses a
    // hexidecimal string to a byte[].
    //
    public static unsafe class Hex
    {
        #region Internal data
        /// <summary>
        /// Lookup of the two hex characters for every byte value, packed into one uint.
        /// </summary>
        static readonly uint[] HexPairs = CreateHexPairs();
        #endregion

        #region Public API
        // Decode hexidecimal string to byte[]
        //
        public static byte[] Decode(String hexString)
        {
            var charCount = hexString.Length;

            // verify hexCount is even
            if ((charCount & 1) != 0)
                throw new ArgumentOutOfRangeException("hex count must be even");

            return _Decode(hexString, 0, charCount);
        }

        // Decode a range of a hex string to byte[]
        //
        public static byte[] Decode(string hexString, int hexOffset, int hexCount)
        {
            // verify hexOffset..hexCount is a subset of hexString
            if ((uint) hexOffset > (uint) hexString.Length || (uint) hexCount > (uint) (hexString.Length - hexOffset))
                throw new ArgumentOutOfRangeException("hex offset or count is out of range");

            // verify hexCount is even
            if ((hexCount & 1) != 0)
                throw new ArgumentOutOfRangeException("hex count must be even");

            return _Decode(hexString, hexOffset, hexCount);
        }

        // Encode bytes to hexidecimal string
        //
        public static string Encode(byte[] byteArray)
        {
            // Keeps the doubled character count within int range.
            if (byteArray.Length > (int.MaxValue >> 1))
                throw new ArgumentOutOfRangeException("byte array is too large");

            return _Encode(byteArray, 0, byteArray.Length);
        }
        #endregion

        #region Implementation
        /// <summary>
        /// Has an empty body, so calls to it check nothing.
        /// </summary>
        [Conditional("DEBUG")]
        static void AssertBounds(int length, int offset, int count)
        {
        }

        static byte[] _Decode(string hexString, int hexOffset, int hexCount)
        {
            // compute the target size of the byte array
            var byteCount = hexCount >> 1 /* byteCount = hexCount div 2 */;

            // allocate the byte[] now so we don't have to copy it later
            var byteArray = new byte[byteCount];

            // always do this last instead of checking byteCount
            if (hexCount > 0)
                _DecodeTo(hexString, hexOffset, hexCount, byteArray, 0);

            return byteArray;
        }

        static void _DecodeTo(string hexString, int hexOffset, int hexCount, byte[] byteArray, int byteOffset)
        {
            // combined validation bits
            int check = 0;

            fixed (char* hexPtr = hexString)
            fixed (byte* bytePtr = byteArray)
            {
                var byteData = bytePtr + byteOffset;
                var hexData = hexPtr + hexOffset;
                var hexLimit = hexData + hexCount;

                while (hexData < hexLimit)
                {
                    // Characters are read in pairs; the public Decode overloads reject odd counts
                    // so the pointer never passes hexLimit.
                    int p = NibbleValue(*hexData++);
                    int q = NibbleValue(*hexData++);
                    *byteData++ = (byte) ((p << 4) | q);

                    // within range iff p,q >=0 iff p|q >= 0 iff sign bit is not set
                    check |= p | q;
                }
            }

            // Invalid characters are caught once after the loop; the output array has already been
            // written with garbage by then.
            if (check < 0)
                throw new FormatException("Invalid hex character");
        }

        // returns nibble value or -1 if unmatched
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int NibbleValue(char c)
        {
            // isDigit = -1 if (c >= '0') && (c <= '9') else 0
            var digit = c - '0';
            // The unsigned compare folds the two range tests into one: any character below '0'
            // wraps to a large value.
            var isDigit = ((uint) digit < 10) ? -1 : 0;

            // fold the input to lowercase
            // isAlph = -1 if (c >= 'a') && (c <= 'f') else 0
            var alpha = (c | 0x20) - 'a';
            var isAlph = ((uint) alpha < 6) ? -1 : 0;

            // return the selected value or negative error code
            return (isDigit & digit) | (isAlph & (alpha + 10)) | ~(isDigit | isAlph);
        }

        // encode bytes to hex
        //
        static string _Encode(byte[] byteArray, int byteOffset, int byteCount)
        {
            // compute the target size of the char array
            var charCount = byteCount << 1 /* charCount = byteCount * 2 */;

            // allocate the char[] now so we don't have to copy it later
            var charArray = new char[charCount];

            // always do this last instead of checking byteCount
            if (byteCount > 0)
                _EncodeToAligned(byteArray, byteOffset, byteCount, charArray, 0);

            return new string(charArray);
        }

        static void _EncodeToAligned(byte[] byteArray, int byteOffset, int byteCount, char[] hexString, int hexOffset)
        {
            fixed (byte* _byteData = byteArray)
            fixed (char* _hexStr = hexString)
            fixed (uint* _hexPairs = HexPairs)
            {
                // Writes two chars at a time as one uint, which needs the matching byte order in
                // HexPairs.
                var hexData = (uint*) (_hexStr + hexOffset);
                var byteData = _byteData + byteOffset;
                var dataLimit = byteData + byteCount;
                while (byteData < dataLimit)
                {
                    *hexData++ = _hexPairs[*byteData++];
                }
            }
        }

        static uint[] CreateHexPairs()
        {
            uint[] hexPairs = new uint[256];
            for (uint i = 0; i < 256; i++)
                hexPairs[i] = HexPair(i);
            return hexPairs;
        }

        /// <summary>
        /// Builds the two uppercase hex chars for n as one uint; e.g. n = 0xAB on little-endian
        /// gives low char 'A' (0x41) and high char 'B' (0x42).
        /// </summary>
        static uint HexPair(uint n)
        {
            uint lo = (n & 0x000f) << 0;
            uint hi = (n & 0x00f0) << 0;
            // The high nibble is the first character, so it goes in the low 16 bits on
            // little-endian and the high 16 bits otherwise.
            uint base_ = BitConverter.IsLittleEndian ? lo << 16 | hi >> 4 : hi << 12 | lo;
            uint plus0 = 0x00300030u + base_;
            // Adding 6 carries into bit 4 exactly when a nibble is 10 or more, which selects the
            // extra 7 to jump from '9'+1 to 'A'.
            uint plus7 = 0x00000007u * (((base_ + 0x60006u) >> 4) & 0x10001u); // + (e > 9) ? 7 : 0

            return plus0 + plus7;
        }
        #endregion
    }
    #endregion
}
