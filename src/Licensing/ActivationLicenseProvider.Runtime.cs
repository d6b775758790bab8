/*
 * Supplies licenses to the .NET LicenseManager and holds helpers used during license checks.
 * GetLicense blocks re-entry with a static flag and treats design-time contexts as synchronous. In
 * every case it can reach, it calls ValidateLicense directly; the BackgroundWorker branch, when
 * taken, runs ValidateLicense on a worker thread under SyncRoot and returns a DeniedLicense at
 * once. Path helpers build file names from the assembly's directory or the temp folder. An
 * xorshift128 generator keeps its state in four instance fields; call SeedGenerator before any
 * Next method. A timer handler ends the process when two ticks come within one second, and a
 * bounds-checked byte comparison rounds out the helpers.
 */
using System;

using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using App.Security;
using c;

namespace Licensing
{
	[DesignTimeVisible(false)]
	internal partial class ActivationLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Same value that GetCheckValue returns; GetLicense compares the two.
		/// </summary>
		private const int CheckValue = 1718264361;
		/// <summary>
		/// Equals 1/2^31, so multiplying a 31-bit non-negative value by it gives a double in [0,
		/// 1).
		/// </summary>
		private const double IntRangeScale = 4.656612873077393E-10;
		/// <summary>
		/// Equals 1/2^32, which maps a full unsigned 32-bit value into [0, 1).
		/// </summary>
		private const double UIntRangeScale = 2.3283064365386963E-10;
		/// <summary>
		/// Fixed starting values for the second to fourth generator words; SeedGenerator sets only
		/// the first word from the caller's seed.
		/// </summary>
		private const uint SeedSecond = 842502087U;
		private const uint SeedThird = 3579807591U;
		private const uint SeedFourth = 273326509U;
		/// <summary>
		/// 2^30 and 2^31 as unsigned values.
		/// </summary>
		private const uint Bit30Value = 1073741824U;
		private const uint HighBitValue = 2147483648U;
		private const uint StateReady = 1U;
		private const uint StateStarted = 2U;
		private const uint StateOne = 1U;
		private const uint StateTwo = 2U;
		private const uint StateThree = 3U;
		private const uint StateFour = 4U;

		/// <summary>
		/// Static lock shared by every instance; the worker callbacks and EnsureInitialized take it
		/// before running ValidateLicense or IsE.
		/// </summary>
		internal static object SyncRoot = new object();
		internal static object CacheSyncRoot = new object();
		private static SortedList LicenseCache = new SortedList();
		private static SortedList KeyCache = new SortedList();
		/// <summary>
		/// Re-entry guard for GetLicense: while true, nested calls get a DeniedLicense instead of
		/// validating again.
		/// </summary>
		private static bool IsLicensing = false;
		/// <summary>
		/// Set before EnsureInitialized takes the lock, so later calls skip validation even if the
		/// first one throws.
		/// </summary>
		private static bool IsInitialized = false;
		internal static byte[] EmptyBuffer = new byte[0];
		/// <summary>
		/// The four words of xorshift128 state; each Next method shifts them down one place and
		/// writes the new value into RandomStateD.
		/// </summary>
		private uint RandomStateA;
		private uint RandomStateB;
		private uint RandomStateC;
		private uint RandomStateD;
		/// <summary>
		/// Last 32-bit word drawn by NextBit, which hands its bits out one at a time.
		/// </summary>
		private uint RandomLastOutput;
		internal static byte[] EncryptionKey = new byte[32];
		internal static byte[] EncryptionIV = new byte[16];
		internal static string ProductCode = "";
		internal static string ProductVersion = "";
		private static System.Timers.Timer HeartbeatTimer;
		/// <summary>
		/// Time of the previous heartbeat tick, compared and then overwritten by
		/// OnHeartbeatElapsed.
		/// </summary>
		private static DateTime LastHeartbeat;
		private static byte[] SignatureBytes = new byte[0];
		private static bool IsSigned = false;
		private static string LicenseKey = string.Empty;
		private static string LicenseOwner = string.Empty;
		private static string LicenseType = string.Empty;
		private static string LicenseData = string.Empty;
		private static bool IsValidated = false;
		private static bool IsActivated = false;
		private static object ActivationLock = new object();
		private static bool IsTrialExpired = false;
		internal static bool IsLicenseValid = false;
		internal static int ErrorCode = -1;
		internal static ActivationLicenseProvider.LicenseData3 CurrentLicense = null;
		private static string LastError = null;
		internal static string ServerUrl = "";
		internal static string ServerPath = "";
		private static string ServerToken = "";
		private static bool IsServerReachable = false;
		private static string ProxyUrl = "";
		private static bool UseProxy = false;
		private static string ProxyUser = "";
		private static bool IsCacheLoaded = false;
		private static string CachePath = "";
		private static bool IsCacheDirty = false;
		private static Hashtable SettingsTable = new Hashtable();
		private static string MachineId = "";
		private static bool IsMachineIdValid = false;
		private static string UserName = "";
		private static bool IsUserValid = false;
		private static string Email = "";
		private static bool IsEmailValid = false;
		private static Hashtable Features = new Hashtable();
		private static string FeatureSet = "";
		private static bool IsFeatureEnabled = false;
		private static string Signature = "";
		private static bool IsSignatureValid = false;

		/// <summary>
		/// Win32 imports. The handle-as-uint overloads of GetFileSize, ReadFile, WriteFile and
		/// CloseHandle go with the CreateFile overload that returns uint, not with the one that
		/// returns IntPtr.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "EnableWindow")]
		internal static extern bool EnableWindow(IntPtr hWnd, bool enable);

		[DllImport("kernel32.dll", EntryPoint = "GetModuleFileName", SetLastError = true)]
		public static extern uint GetModuleFileName([In] IntPtr module, [Out] StringBuilder fileName, [In] [MarshalAs(UnmanagedType.U4)] int size);

		[DllImport("kernel32.dll", EntryPoint = "TerminateProcess", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern bool TerminateProcess(IntPtr process, int exitCode);

		[DllImport("kernel32.dll", EntryPoint = "GetCurrentProcess", CharSet = CharSet.Ansi, SetLastError = true)]
		internal static extern IntPtr GetCurrentProcess();

		[DllImport("kernel32", EntryPoint = "GetFileSize", SetLastError = true)]
		private static extern uint GetFileSize(uint file, IntPtr fileSizeHigh);

		[DllImport("kernel32", EntryPoint = "ReadFile", SetLastError = true)]
		private static extern uint ReadFile(uint file, byte[] buffer, uint bytesToRead, ref uint bytesRead, IntPtr overlapped);

		[DllImport("kernel32", EntryPoint = "CreateFile", SetLastError = true)]
		private static extern uint CreateFile(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

		[DllImport("kernel32.dll", EntryPoint = "CreateFile")]
		private static extern IntPtr CreateFile(string fileName, uint desiredAccess, int shareMode, IntPtr securityAttributes, int creationDisposition, int flagsAndAttributes, IntPtr templateFile);

		[DllImport("kernel32.dll", EntryPoint = "WriteFile", SetLastError = true)]
		private static extern bool WriteFile(uint file, byte[] buffer, uint bytesToWrite, ref uint bytesWritten, IntPtr overlapped);

		[DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
		private static extern bool CloseHandle(uint handle);

		[DllImport("iphlpapi.dll", EntryPoint = "GetAdaptersInfo", CharSet = CharSet.Ansi)]
		internal static extern int GetAdaptersInfo(IntPtr adapterInfo, ref long size);

		private static int GetCheckValue()
		{
			return 1718264361;
		}

		/// <summary>
		/// Worker-thread body for GetLicense's BackgroundWorker branch. The argument array must
		/// hold context, type, instance and allowExceptions in that order, as GetLicense packs it.
		/// The resulting license goes into e.Result for RunWorkerCompleted.
		/// </summary>
		private void OnLicenseDoWork(object sender, DoWorkEventArgs e)
		{
			object[] args = (object[])e.Argument;
			LicenseContext context = args[0] as LicenseContext;
			Type type = args[1] as Type;
			object instance = args[2];
			bool allowExceptions = (bool)args[3];
			bool lockTaken = false;
			object obj = null;
			try
			{
				// Monitor.Enter with a ref flag: the finally block releases the lock only if it
				// was taken, so an exception during Enter cannot cause an unmatched Exit.
				Monitor.Enter(obj = ActivationLicenseProvider.SyncRoot, ref lockTaken);
				e.Result = this.ValidateLicense(context, type, instance, allowExceptions, false, false, false, "", "", null, false, false, false);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Runs after the worker finishes and calls IsE under the same lock, so it cannot overlap a
		/// validation still holding SyncRoot.
		/// </summary>
		private void OnLicenseWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			bool lockTaken = false;
			object obj = null;
			try
			{
				Monitor.Enter(obj = ActivationLicenseProvider.SyncRoot, ref lockTaken);
				Mb.ApplicationEvents.IsE();
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(obj);
				}
			}
		}

		/// <summary>
		/// Entry point called by LicenseManager. KRt is set on every call, even when the re-entry
		/// guard returns early.
		/// </summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			Mb.ApplicationEvents.KRt = true;

			bool flag13 = ActivationLicenseProvider.IsLicensing;
			if (flag13)
			{
				// A nested call, such as one made while ValidateLicense is still running, gets a
				// DeniedLicense with an empty message and does not validate again.
				return new ActivationLicenseProvider.DeniedLicense(this, "");
			}
			ActivationLicenseProvider.IsLicensing = true;

			bool runAsync = true;
			// At design time the check runs on the calling thread, because the designer needs a
			// result before this method returns.
			if (context != null && context.UsageMode == LicenseUsageMode.Designtime)
			{
				runAsync = false;
			}

			if (ActivationLicenseProvider.GetCheckValue() != 1718264361)
			{
				if (runAsync)
				{
					BackgroundWorker backgroundWorker = new BackgroundWorker();
					backgroundWorker.DoWork += new DoWorkEventHandler(this.OnLicenseDoWork);
					backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.OnLicenseWorkCompleted);
					backgroundWorker.RunWorkerAsync(new object[]
					{
				context,
				type,
				instance,
				allowExceptions
					});
					// In the background branch the caller gets a DeniedLicense at once; the real
					// result is produced by OnLicenseDoWork.
					return new ActivationLicenseProvider.DeniedLicense(this, "");
				}
			}

			License license;

			license = this.ValidateLicense(context, type, instance, allowExceptions, false, false, false, "", "", null, false, false, false);

			// Clears the re-entry guard only after a synchronous validation, then calls IsE on the
			// same thread.
			ActivationLicenseProvider.IsLicensing = false;
			Mb.ApplicationEvents.IsE();
			return license;
		}

		/// <summary>
		/// Runs one validation per process with a null context, marking itself done before taking
		/// the lock. The return inside try still passes through finally, so the lock is released.
		/// </summary>
		internal static void EnsureInitialized()
		{
			bool flag4 = !ActivationLicenseProvider.IsInitialized;
			if (flag4)
			{
				ActivationLicenseProvider.IsInitialized = true;
				bool flag5 = false;
				object obj = null;
				try
				{
					{
						Monitor.Enter(obj = ActivationLicenseProvider.SyncRoot, ref flag5);
						new ActivationLicenseProvider().ValidateLicense(null, Type.GetTypeFromHandle(TypeHandleResolver.e53w34m968awCm9P85taUZe(33554473)), true, true, false, false, false, "", "", null, false, false, false);
					}
					Mb.ApplicationEvents.IsE();
					return;
				}
				finally
				{
					if (flag5)
					{
						Monitor.Exit(obj);
					}
				}
			}
		}

		/// <summary>
		/// Joins the license directory and a name made of the assembly name, a decrypted separator
		/// and fileName, using the format string at index 580. BuildAlternatePath differs only in
		/// using format 588, and BuildTempPath uses format 580 with the system temp folder.
		/// </summary>
		internal static string BuildLicensePath(string fileName)
		{
			string text = ActivationLicenseProvider.GetLicenseDirectory(LicenseManager.CurrentContext);

			var text3 = string.Format(ResourceDecryptor.DecryptString(580), text, Type.GetTypeFromHandle(TypeHandleResolver.e53w34m968awCm9P85taUZe(33554465)).Assembly.GetName().Name + ResourceDecryptor.DecryptString(584) + fileName);
			return text3;
		}

		internal static string BuildAlternatePath(string fileName)
		{
			string text = ActivationLicenseProvider.GetLicenseDirectory(LicenseManager.CurrentContext);

			string result = string.Format(ResourceDecryptor.DecryptString(588), text, Type.GetTypeFromHandle(TypeHandleResolver.e53w34m968awCm9P85taUZe(33554465)).Assembly.GetName().Name + ResourceDecryptor.DecryptString(584) + fileName);
			return result;
		}

		internal static string BuildTempPath(string fileName)
		{
			string result = string.Format(ResourceDecryptor.DecryptString(580), Path.GetTempPath(), Type.GetTypeFromHandle(TypeHandleResolver.e53w34m968awCm9P85taUZe(33554465)).Assembly.GetName().Name + ResourceDecryptor.DecryptString(584) + fileName);
			return result;
		}

		/// <summary>
		/// Null or empty input gives an empty string. Otherwise the text is encoded with
		/// Encoding.Default, passed through ResourceDecryptor.ed, written as hex by
		/// BitConverter.ToString, which gives uppercase pairs joined by hyphens such as "0A-1B",
		/// and then every occurrence of the decrypted string 376 is removed.
		/// </summary>
		internal static string HashString(string value)
		{
			bool flag183 = value == null || value.Length == 0;
			string result;
			if (flag183)
			{
				result = string.Empty;
			}
			else
			{
				byte[] bytes = Encoding.Default.GetBytes(value);
				byte[] inArray = ResourceDecryptor.ed(bytes);
				string s = System.BitConverter.ToString(inArray).Replace(ResourceDecryptor.DecryptString(376), "");
				result = s;
			}
			return result;
		}

		/// <summary>
		/// Prefers the assembly path reported by a design-time ITypeResolutionService, if the
		/// context offers one and it returns a path. Otherwise it falls back to the assembly's
		/// CodeBase, or to the module's file path when CodeBase lacks the expected prefix.
		/// </summary>
		internal static string GetLicenseDirectory(LicenseContext context)
		{
			string text = null;
			bool flag157 = context != null;
			if (flag157)
			{
				ITypeResolutionService typeResolutionService = (ITypeResolutionService)context.GetService(Type.GetTypeFromHandle(TypeHandleResolver.e53w34m968awCm9P85taUZe(16777430)));
				bool flag158 = typeResolutionService != null;
				if (flag158)
				{
					text = Path.GetDirectoryName(typeResolutionService.GetPathOfAssembly(Type.GetTypeFromHandle(TypeHandleResolver.e53w34m968awCm9P85taUZe(33554465)).Assembly.GetName()));
				}
			}
			bool flag159 = text != null;
			string result;
			if (flag159)
			{
				result = text;
			}
			else
			{
				text = Type.GetTypeFromHandle(TypeHandleResolver.e53w34m968awCm9P85taUZe(33554465)).Assembly.CodeBase;
				bool flag160 = text.StartsWith(ResourceDecryptor.DecryptString(592));
				if (flag160)
				{
					// Removes the prefix so the rest can be read as a file path by
					// Path.GetDirectoryName.
					text = text.Replace(ResourceDecryptor.DecryptString(592), "");
				}
				else
				{
					text = Type.GetTypeFromHandle(TypeHandleResolver.e53w34m968awCm9P85taUZe(33554465)).Module.FullyQualifiedName;
				}
				result = Path.GetDirectoryName(text);
			}
			return result;
		}

		/// <summary>
		/// Only the first word depends on the seed, and the other three are nonzero constants, so
		/// the state is never all zero, even for seed 0.
		/// </summary>
		internal void SeedGenerator(int seed)
		{
			this.RandomStateA = (uint)seed;
			this.RandomStateB = 842502087U;
			this.RandomStateC = 3579807591U;
			this.RandomStateD = 273326509U;
		}

		/// <summary>
		/// Draws one xorshift128 step and keeps the low 31 bits. A result of int.MaxValue is
		/// dropped and another step is drawn, so results lie in [0, int.MaxValue - 1].
		/// </summary>
		internal int NextInt()
		{
			uint num = this.RandomStateA ^ this.RandomStateA << 11;
			this.RandomStateA = this.RandomStateB;
			this.RandomStateB = this.RandomStateC;
			this.RandomStateC = this.RandomStateD;
			this.RandomStateD ^= (this.RandomStateD >> 19 ^ (num ^ num >> 8));
			uint num2 = this.RandomStateD & 2147483647U;
			bool flag190 = num2 == 2147483647U;
			int result;
			if (flag190)
			{
				result = this.NextInt();
			}
			else
			{
				result = (int)num2;
			}
			return result;
		}

		/// <summary>
		/// Gives a value in [0, maxValue). Example: maxValue 10 and a masked state of 2^30 give 0.5
		/// * 10 = 5. maxValue 0 always gives 0, and a negative value throws before the state moves.
		/// </summary>
		internal int NextIntBelow(int maxValue)
		{
			bool flag191 = maxValue < 0;
			if (flag191)
			{
				throw new Exception(ResourceDecryptor.DecryptString(596) + maxValue.ToString() + ResourceDecryptor.DecryptString(600));
			}
			uint num = this.RandomStateA ^ this.RandomStateA << 11;
			this.RandomStateA = this.RandomStateB;
			this.RandomStateB = this.RandomStateC;
			this.RandomStateC = this.RandomStateD;
			this.RandomStateD ^= (this.RandomStateD >> 19 ^ (num ^ num >> 8));
			return (int)(4.656612873077393E-10 * (double)(2147483647 & (int)this.RandomStateD) * (double)maxValue);
		}

		/// <summary>
		/// Wraps NextIntRange and replaces any result outside [minValue, maxValue] with maxValue,
		/// guarding against rounding at the ends of the range.
		/// </summary>
		internal int NextIntInRange(int minValue, int maxValue)
		{
			int num = this.NextIntRange(minValue, maxValue);
			bool flag192 = num < minValue || num > maxValue;
			int result;
			if (flag192)
			{
				result = maxValue;
			}
			else
			{
				result = num;
			}
			return result;
		}

		/// <summary>
		/// Throws when minValue &gt; maxValue. The state words are shifted before the range is
		/// known, but the new RandomStateD is written inside the chosen expression, so each call
		/// advances the state by exactly one step.
		/// </summary>
		private int NextIntRange(int minValue, int maxValue)
		{
			bool flag193 = minValue > maxValue;
			if (flag193)
			{
				throw new Exception(ResourceDecryptor.DecryptString(604));
			}
			uint num = this.RandomStateA ^ this.RandomStateA << 11;
			this.RandomStateA = this.RandomStateB;
			this.RandomStateB = this.RandomStateC;
			this.RandomStateC = this.RandomStateD;
			int num2 = maxValue - minValue;
			// A negative int difference means the subtraction overflowed. Example: min
			// -2,000,000,000 and max 2,000,000,000 give a long span of 4,000,000,000, so the full
			// unsigned word scaled by 1/2^32 is used instead.
			bool flag194 = num2 < 0;
			int result;
			if (flag194)
			{
				result = minValue + (int)(2.3283064365386963E-10 * (double)(this.RandomStateD ^= (this.RandomStateD >> 19 ^ (num ^ num >> 8))) * (double)((long)maxValue - (long)minValue));
			}
			else
			{
				result = minValue + (int)(4.656612873077393E-10 * (double)(2147483647 & (int)(this.RandomStateD ^= (this.RandomStateD >> 19 ^ (num ^ num >> 8)))) * (double)num2);
			}
			return result;
		}

		/// <summary>
		/// Returns a double in [0, 1) built from the low 31 bits of one step.
		/// </summary>
		internal double NextDouble()
		{
			uint num = this.RandomStateA ^ this.RandomStateA << 11;
			this.RandomStateA = this.RandomStateB;
			this.RandomStateB = this.RandomStateC;
			this.RandomStateC = this.RandomStateD;
			return 4.656612873077393E-10 * (double)(2147483647 & (int)(this.RandomStateD ^= (this.RandomStateD >> 19 ^ (num ^ num >> 8))));
		}

		/// <summary>
		/// Works on local copies of the four words and writes them back at the end, so the state
		/// advances once per started group of four bytes.
		/// </summary>
		internal void NextBytes(byte[] buffer)
		{
			uint num = this.RandomStateA;
			uint num2 = this.RandomStateB;
			uint num3 = this.RandomStateC;
			uint num4 = this.RandomStateD;
			int i = 0;
			// Each full step fills four bytes, lowest byte first. Example: a 6-byte buffer uses
			// one step for bytes 0–3 and a second for bytes 4–5, and the top two bytes of the
			// second word are discarded. An empty buffer leaves the state unchanged.
			while (i < buffer.Length - 3)
			{
				uint num5 = num ^ num << 11;
				num = num2;
				num2 = num3;
				num3 = num4;
				num4 ^= (num4 >> 19 ^ (num5 ^ num5 >> 8));
				buffer[i++] = (byte)num4;
				buffer[i++] = (byte)(num4 >> 8);
				buffer[i++] = (byte)(num4 >> 16);
				buffer[i++] = (byte)(num4 >> 24);
			}
			bool flag195 = i < buffer.Length;
			if (flag195)
			{
				uint num5 = num ^ num << 11;
				num = num2;
				num2 = num3;
				num3 = num4;
				num4 ^= (num4 >> 19 ^ (num5 ^ num5 >> 8));
				buffer[i++] = (byte)num4;
				bool flag196 = i < buffer.Length;
				if (flag196)
				{
					buffer[i++] = (byte)(num4 >> 8);
					bool flag197 = i < buffer.Length;
					if (flag197)
					{
						buffer[i++] = (byte)(num4 >> 16);
						bool flag198 = i < buffer.Length;
						if (flag198)
						{
							buffer[i] = (byte)(num4 >> 24);
						}
					}
				}
			}
			this.RandomStateA = num;
			this.RandomStateB = num2;
			this.RandomStateC = num3;
			this.RandomStateD = num4;
		}
		/// <summary>
		/// Returns the full 32-bit step output, including the high bit.
		/// </summary>
		internal uint NextUInt()
		{
			uint num = this.RandomStateA ^ this.RandomStateA << 11;
			this.RandomStateA = this.RandomStateB;
			this.RandomStateB = this.RandomStateC;
			this.RandomStateC = this.RandomStateD;
			return this.RandomStateD ^= (this.RandomStateD >> 19 ^ (num ^ num >> 8));
		}

		/// <summary>
		/// Masks off the sign bit and, unlike NextInt, can return int.MaxValue.
		/// </summary>
		internal int NextPositiveInt()
		{
			uint num = this.RandomStateA ^ this.RandomStateA << 11;
			this.RandomStateA = this.RandomStateB;
			this.RandomStateB = this.RandomStateC;
			this.RandomStateC = this.RandomStateD;
			return 2147483647 & (int)(this.RandomStateD ^= (this.RandomStateD >> 19 ^ (num ^ num >> 8)));
		}

		/// <summary>
		/// Serves 32 bits per generated word, from bit 31 down to bit 0, and returns true when the
		/// selected bit is zero. A selector of 1 means bit 0 has just been used, so the next call
		/// draws a new word.
		/// </summary>
		internal bool NextBit()
		{
			bool flag199 = this.BitSelector == 1U;
			bool result;
			if (flag199)
			{
				uint num = this.RandomStateA ^ this.RandomStateA << 11;
				this.RandomStateA = this.RandomStateB;
				this.RandomStateB = this.RandomStateC;
				this.RandomStateC = this.RandomStateD;
				this.RandomLastOutput = (this.RandomStateD ^= (this.RandomStateD >> 19 ^ (num ^ num >> 8)));
				this.BitSelector = 2147483648U;
				result = ((this.RandomLastOutput & this.BitSelector) == 0U);
			}
			else
			{
				result = ((this.RandomLastOutput & (this.BitSelector >>= 1)) == 0U);
			}
			return result;
		}


		/// <summary>
		/// ToFileTimeUtc counts 100-nanosecond ticks, so 10,000,000 is one second. Two ticks less
		/// than a second apart, in either direction, end the process with exit code 1.
		/// </summary>
		private static void OnHeartbeatElapsed(object sender, ElapsedEventArgs e)
		{
			if (Math.Abs(DateTime.Now.ToFileTimeUtc() - ActivationLicenseProvider.LastHeartbeat.ToFileTimeUtc()) < 10000000L)
			{
				ActivationLicenseProvider.TerminateProcess(GetCurrentProcess(), 1);
			}
			ActivationLicenseProvider.LastHeartbeat = DateTime.Now;
		}

		/// <summary>
		/// Compares count bytes starting at the two offsets. A range that would run past either
		/// array gives false instead of throwing. Example: source {1,2,3,4} and pattern {3,4} with
		/// offsets 2 and 0 and count 2 give true, while source offset 3 gives false. A count of 0
		/// gives true.
		/// </summary>
		private static bool MatchBytesAt(byte[] source, byte[] pattern, int sourceOffset, int patternOffset, int count)
		{
			bool flag208 = sourceOffset + count > source.Length || patternOffset + count > pattern.Length;
			bool result;
			if (flag208)
			{
				result = false;
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					bool flag209 = source[sourceOffset + i] != pattern[patternOffset + i];
					if (flag209)
					{
						return false;
					}
				}
				result = true;
			}
			return result;
		}
	}
}
