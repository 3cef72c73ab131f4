using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace ElviRa.Morpheus.Setup.Utility
{
	public class CurrentProcess
	{
		public static Process Instance 
		{ 
			get 
			{ 
				return Process.GetCurrentProcess(); 
			}
		}

		/// <summary>
		/// Returns true if the OS is native 64 and the assembly is not 32 bit.
		/// Returns false if the OS is native 32 bit.
		/// </summary>
		public static bool IsNative64 
		{
			get
			{
				// Pointer size 8 means a 64-bit process.
				return 8 == IntPtr.Size;
			}
		}

		/// <summary>
		/// Returns true if the assembly is running as a 32 bit process under emulation on a 64 bit OS.
		/// </summary>
		public static bool IsWow64 
		{
			get
			{
				bool wow64 = false;
				try
				{
					// Disposes the process object returned by each Instance call.
					using(Process me = Instance)
					{
						Win32.IsWow64Process(me.Handle, out wow64);
					}
				}
				catch (EntryPointNotFoundException)
				{
				}
				return wow64;
			}
		}
		private class Win32
		{
			[DllImport("Kernel32.dll", SetLastError=false, CharSet=CharSet.Auto)]
			internal static extern bool IsWow64Process(IntPtr hProcess,out bool Wow64Process);
		}
	}
}
