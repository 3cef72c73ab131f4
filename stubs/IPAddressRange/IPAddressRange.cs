// Stand-in for IPAddressRange, which no registry serves: written from its callers in the API
// rate-limit module. A range of IPv4 or IPv6 addresses, parsed from "a.b.c.d/n" (CIDR),
// "begin-end" or a single address; Contains compares addresses of the same family as numbers.
using System;
using System.Net;

namespace NetTools
{
	public class IPAddressRange
	{
		public IPAddress Begin { get; }
		public IPAddress End { get; }

		public IPAddressRange(IPAddress begin, IPAddress end)
		{
			if (begin.AddressFamily != end.AddressFamily || Compare(begin.GetAddressBytes(), end.GetAddressBytes()) > 0)
				throw new ArgumentException("The begin and end addresses do not form a range.");
			Begin = begin;
			End = end;
		}

		public static IPAddressRange Parse(string text)
		{
			if (text == null) throw new ArgumentNullException(nameof(text));
			text = text.Trim();
			int slash = text.IndexOf('/');
			if (slash >= 0)
			{
				var bytes = IPAddress.Parse(text.Substring(0, slash).Trim()).GetAddressBytes();
				int bits = int.Parse(text.Substring(slash + 1).Trim());
				if (bits < 0 || bits > bytes.Length * 8) throw new FormatException("Invalid prefix length: " + text);
				var begin = (byte[])bytes.Clone();
				var end = (byte[])bytes.Clone();
				for (int i = 0; i < bytes.Length; i++)
				{
					int keep = Math.Max(0, Math.Min(8, bits - i * 8));
					byte mask = (byte)(0xFF << (8 - keep));
					begin[i] = (byte)(bytes[i] & mask);
					end[i] = (byte)(bytes[i] | ~mask);
				}
				return new IPAddressRange(new IPAddress(begin), new IPAddress(end));
			}
			int dash = text.IndexOf('-');
			if (dash >= 0)
				return new IPAddressRange(IPAddress.Parse(text.Substring(0, dash).Trim()), IPAddress.Parse(text.Substring(dash + 1).Trim()));
			var single = IPAddress.Parse(text);
			return new IPAddressRange(single, single);
		}

		public bool Contains(IPAddress address)
		{
			if (address == null || address.AddressFamily != Begin.AddressFamily) return false;
			var bytes = address.GetAddressBytes();
			return Compare(Begin.GetAddressBytes(), bytes) <= 0 && Compare(bytes, End.GetAddressBytes()) <= 0;
		}

		private static int Compare(byte[] a, byte[] b)
		{
			for (int i = 0; i < a.Length; i++)
				if (a[i] != b[i]) return a[i].CompareTo(b[i]);
			return 0;
		}
	}
}
