using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Licensing;

internal partial class ActivationLicenseProvider : LicenseProvider {
	internal partial class BigNumber {
		private sealed partial class NumberMath
		{
			public static BigNumber BinaryGcd(BigNumber first, BigNumber second)
			{
				BigNumber x = first;
				BigNumber y = second;
				BigNumber previous = y;
				while (x.CDr > 1u)
				{
					previous = x;
					x = y % x;
					y = previous;
				}
				if (x == 0u)
				{
					return previous;
				}
				uint u = x.aDN[0];
				uint v = y % u;
				int shift = 0;
				while (((v | u) & 1u) == 0u)
				{
					v >>= 1;
					u >>= 1;
					shift++;
				}
				while (v != 0u)
				{
					while ((v & 1u) == 0u)
					{
						v >>= 1;
					}
					while ((u & 1u) == 0u)
					{
						u >>= 1;
					}
					if (v >= u)
					{
						v = v - u >> 1;
					}
					else
					{
						u = u - v >> 1;
					}
				}
				return u << shift;
			}
			public static uint ModularInverse(BigNumber value, uint modulus)
			{
				uint a = modulus;
				uint b = value % modulus;
				uint x0 = 0u;
				uint x1 = 1u;
				while (b != 0u)
				{
					if (b == 1u)
					{
						return x1;
					}
					x0 += a / b * x1;
					a %= b;
					if (a == 0u)
					{
						break;
					}
					if (a == 1u)
					{
						return modulus - x0;
					}
					x1 += b / a * x0;
					b %= a;
				}
				return 0u;
			}
			public static BigNumber ExtendedModularInverse(BigNumber value, BigNumber modulus)
			{
				if (modulus.CDr == 1u)
				{
					return ModularInverse(value, modulus.aDN[0]);
				}
				BigNumber[] coefficients = new BigNumber[2]
				{
					0,
					1
				};
				BigNumber[] quotients = new BigNumber[2];
				BigNumber[] remainders = new BigNumber[2]
				{
					0,
					0
				};
				int step = 0;
				BigNumber dividend = modulus;
				BigNumber divisor = value;
				BigNumber.vu reducer = new BigNumber.vu(modulus);
				while (divisor != 0u)
				{
					if (step > 1)
					{
						BigNumber next = reducer.tDF(coefficients[0], coefficients[1] * quotients[0]);
						coefficients[0] = coefficients[1];
						coefficients[1] = next;
					}
					BigNumber[] division = oDx(dividend, divisor);
					quotients[0] = quotients[1];
					quotients[1] = division[0];
					remainders[0] = remainders[1];
					remainders[1] = division[1];
					dividend = divisor;
					divisor = division[1];
					step++;
				}
				if (remainders[0] != 1u)
				{
					throw new ArithmeticException(App.Security.ResourceDecryptor.DecryptString(1460));
				}
				return reducer.tDF(coefficients[0], coefficients[1] * quotients[0]);
			}
		}
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct LicenseRecord {
		public IntPtr Reserved;

		public int Flags;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string FileName;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 132)]
		public string Description;

		public uint Size;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public byte[] Hash;

		public int Index;

		public uint Offset;

		public uint Length;

		public IntPtr Address;

		public KeyBlock Primary;

		public KeyBlock Secondary;

		public KeyBlock Tertiary;

		public bool IsActive;

		public KeyBlock Start;

		public KeyBlock End;

		public int Code;

		public int Checksum;
	}

	internal struct ShortKey {
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
		public string Text;
	}

	internal struct KeyBlock {
		public IntPtr Handle;

		public ShortKey Name;

		public ShortKey Alias;

		public int Kind;
	}

	[GeneratedCode("wsdl", "2.0.50727.42")]
	internal delegate void ActivationOptions(object sender, ActivateCompletedEventArgs e);
}
