/*
 * Pairs a name with a bit position and derives a one-bit mask from it, so bit 3 gives mask 8;
 * ToString returns the name.
 */
namespace ElviRa
{
	public class NamedBit
	{
		private string _name;
		private byte _bit;

        public NamedBit(string name, byte bit)
		{
			_name = name;
			_bit = bit;
		}

        public string Name {
			get { return _name; }
        }

        public byte Bit
        {
			get { return _bit; }
		}

        public long Mask
        {
			get { return 1L << _bit;}
		}

		public override string ToString()
		{
			return Name;
		}	
	}
}
