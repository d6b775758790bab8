using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Numerics;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using App.Security;
using Configuration;

namespace Licensing;

internal partial class ActivationLicenseProvider : LicenseProvider {
	internal uint BitSelector = 1U;

	/// <summary>
	/// Texts and store paths of the licence runtime; each is one of the hidden strings.
	/// </summary>
	internal static class MessageTemplates {
		internal static readonly string ml = ResourceDecryptor.DecryptString(628);
		internal static readonly string lx = ResourceDecryptor.DecryptString(632);
		internal static readonly string lz = ResourceDecryptor.DecryptString(636);
		internal static readonly string ma = ResourceDecryptor.DecryptString(640);
		internal static readonly string mw = ResourceDecryptor.DecryptString(644);
		internal static readonly string mx = ResourceDecryptor.DecryptString(648);
		internal static readonly string mo = ResourceDecryptor.DecryptString(652);
		internal static readonly string mq = ResourceDecryptor.DecryptString(656);
		internal static readonly string mr = ResourceDecryptor.DecryptString(664);
		internal static readonly string mm = ResourceDecryptor.DecryptString(668);
		internal static readonly string mp = ResourceDecryptor.DecryptString(672);
		internal static readonly string mn = ResourceDecryptor.DecryptString(676);
	}

	/// <summary>
	/// Validates the licence file against this machine and sets the process's LicenseState. An
	/// unlicensed machine gets Denied (no file) or Failed (a file that does not verify), never an
	/// exception or null.
	/// </summary>
	internal License ValidateLicense(LicenseContext context, Type type, object instance, bool allowExceptions, bool silent, bool replaceExisting, bool secureChannel, string appn, string payload, NetworkCredential credential, bool for_new, bool needbackup1, bool for_saved)
	{
		LicenseState state = Mb.ApplicationEvents.LsZ();
		RefreshLicense(for_new);
		string store = appn.Length > 0 ? appn : null;
		string fileName = ResourceDecryptor.DecryptString(680);
		string path = new string[] { BuildLicensePath(fileName), BuildAlternatePath(fileName), BuildTempPath(fileName) }.FirstOrDefault(File.Exists);
		MY.ActivationStatus status = path == null ? MY.ActivationStatus.Denied : MY.ActivationStatus.Failed;
		string key = "";
		LicenseData3 license = new LicenseData3();
		byte[] bytes = path == null ? null : kr(path);
		bool developerMatch = false, renewingMatch = false, enterpriseMatch = false, hiddenMatch = false, timeMatch = false, seatMatch = false;
		if (LicenseData3.LoadLicenseResource(bytes) && license.ParseLicenseData(bytes) && CheckLicenseKey(license.LicenseTier, license, ref developerMatch, ref renewingMatch, ref enterpriseMatch, ref hiddenMatch, ref timeMatch, ref seatMatch))
		{
			status = MY.ActivationStatus.Activated;
			bool activated = true;
			if (license.IsNetworkLicensed)
			{
				activated = TryActivateOnline(EncryptionKey, EncryptionIV, license, license, ref status, silent, replaceExisting, out key, secureChannel ? SecurityMode.Transport : SecurityMode.None, credential);
			}
			else if (license.IsVerified)
			{
				activated = TryDecryptActivation(EncryptionKey, EncryptionIV, Encoding.Unicode.GetBytes(payload), license, license, ref status, silent);
			}
			if (activated)
			{
				CurrentLicense = license;
				IsLicenseValid = true;
				state.SetIsValid(true);
				state.ExpirationDate = license.ExpiryDate;
				state.SetProperties(license.Properties);
				state.HardwareID = license.Customer;
				state.SetCertificate(O9.StorageKind.HDD);
				StartCheckers(license, type, store, needbackup1, for_saved);
			}
		}
		if (status != MY.ActivationStatus.Activated)
		{
			CurrentLicense = null;
			IsLicenseValid = false;
			state.SetIsValid(false);
		}
		state.SetPrimaryLicenseType(status);
		return new DeniedLicense(this, key);
	}

	/// <summary>
	/// Loads the licence's usage record and starts one checker for each limit the licence sets,
	/// once a process. Counter.Threshold is the number of limits started.
	/// </summary>
	private static void StartCheckers(LicenseData3 license, Type type, string store, bool needbackup1, bool for_saved)
	{
		LicenseData2 record = null;
		LoadRegistryStores(ref record, store, needbackup1);
		LoadDiskLicense(ref record, type, store);
		LoadLicenseFiles(ref record, store, needbackup1);
		if (record == null)
		{
			record = new LicenseData2();
			WriteLicenseStores(ref record, type, for_saved, store);
		}
		LicenseTimerHolder counter = new LicenseTimerHolder();
		ExpiryChecker runs = license.Revision > 0 && ExpiryChecker.Instance == null ? ExpiryChecker.Instance = new ExpiryChecker(license, record, type, EmptyBuffer, EmptyBuffer) { Counter = counter } : null;
		RefreshChecker date = license.ExpiryDate > DateTime.MinValue && RefreshChecker.Instance == null ? RefreshChecker.Instance = new RefreshChecker(license, record, type, EmptyBuffer, EmptyBuffer) { Counter = counter } : null;
		ServiceMonitor days = license.BuildNumber > 0 && ServiceMonitor.Instance == null ? ServiceMonitor.Instance = new ServiceMonitor(license, record, type, EmptyBuffer, EmptyBuffer) { Counter = counter } : null;
		ServiceChecker once = license.Days > 0 && ServiceChecker.Instance == null ? ServiceChecker.Instance = new ServiceChecker(license, type.Assembly) { Counter = counter } : null;
		counter.Threshold = new object[] { runs, date, days, once }.Count(checker => checker != null);
		if (runs != null)
		{
			runs.Timer = new System.Threading.Timer(runs.OnUsageTick);
			runs.Timer.Change(0, Timeout.Infinite);
		}
		if (date != null)
		{
			date.Timer = new System.Threading.Timer(date.OnDateTick);
			date.Timer.Change(0, 60000);
		}
		if (days != null)
		{
			days.Timer = new System.Threading.Timer(days.OnDayTick);
			days.Timer.Change(0, 60000);
		}
		if (once != null)
		{
			// The one-shot limit is the licence's run time in minutes.
			once.Timer = new System.Threading.Timer(once.OnExpiryTick);
			once.Timer.Change(license.Days * 60000, Timeout.Infinite);
		}
	}

	internal static void ShowMessage(string text)
	{
		MessageBox.Show(text);
	}

	/// <summary>
	/// Store names, made from the assembly's name while they are empty: ServerUrl, or with backup
	/// ServerPath.
	/// </summary>
	internal static string kl(bool backup)
	{
		if (ServerUrl.Length == 0)
		{
			ServerUrl = HashString(typeof(ActivationLicenseProvider).Assembly.GetName().Name);
		}
		if (ServerPath.Length == 0)
		{
			ServerPath = HashString(ServerUrl);
		}
		return backup ? ServerPath : ServerUrl;
	}

	internal static string ko(string dir, string name)
	{
		string path = Path.Combine(dir, name);
		return File.Exists(path) ? File.ReadAllText(path) : null;
	}

	internal static void kn(string dir, string name, string text)
	{
		File.WriteAllText(Path.Combine(dir, name), text);
	}

	internal static byte[] kr(string path)
	{
		return File.ReadAllBytes(path);
	}

	/// <summary>
	/// The next piece of the key data: a 4-byte length, then that many bytes.
	/// </summary>
	internal static byte[] rl(ref int offset, byte[] data)
	{
		int length = BitConverter.ToInt32(data, offset);
		byte[] piece = new byte[length];
		Array.Copy(data, offset + 4, piece, 0, length);
		offset += 4 + length;
		return piece;
	}

	/// <summary>
	/// Checks an RSA signature (PKCS #1 v1.5 over the SHA-1 hash of the payload) with the public key.
	/// </summary>
	internal static bool kq(KeyTable keyTable, byte[] payload, byte[] signature)
	{
		if (keyTable == null)
		{
			return false;
		}
		byte[] block = keyTable.RawPublicTransform(signature);
		byte[] digestInfo = { 0x30, 0x21, 0x30, 0x09, 0x06, 0x05, 0x2B, 0x0E, 0x03, 0x02, 0x1A, 0x05, 0x00, 0x04, 0x14 };
		byte[] hash = ResourceDecryptor.ed(payload);
		byte[] expected = new byte[block.Length];
		int start = expected.Length - digestInfo.Length - hash.Length;
		expected[1] = 1;
		for (int i = 2; i < start - 1; i++)
		{
			expected[i] = 0xFF;
		}
		digestInfo.CopyTo(expected, start);
		hash.CopyTo(expected, start + digestInfo.Length);
		return block.SequenceEqual(expected);
	}

	internal static string ke()
	{
		return IsMachineIdValid ? MachineId : ResourceDecryptor.DecryptString(608);
	}

	/// <summary>
	/// Whether s is the group-2 code of one of this machine's network adapters.
	/// </summary>
	internal static bool le(string s)
	{
		return AdapterValues(0).Any(value => GroupCode(value) == s);
	}

	/// <summary>
	/// Whether s is the group-4 code of one of this machine's drives.
	/// </summary>
	internal static bool lm(string s)
	{
		return DriveValues(0).Any(value => GroupCode(value) == s);
	}

	internal static string kj(bool developer, bool renewing, bool enterprise, bool hidden, bool time, bool seat, bool dashed)
	{
		return MachineCode(0, developer, renewing, enterprise, hidden, time, seat, dashed);
	}

	internal static string kh(bool developer, bool renewing, bool enterprise, bool hidden, bool time, bool seat, bool dashed)
	{
		return MachineCode(1, developer, renewing, enterprise, hidden, time, seat, dashed);
	}

	internal static string kd(bool developer, bool renewing, bool enterprise, bool hidden, bool time, bool seat, bool dashed)
	{
		return MachineCode(2, developer, renewing, enterprise, hidden, time, seat, dashed);
	}

	/// <summary>
	/// Six groups of four characters, in the order CheckLicenseKey compares them: machine,
	/// processor, network adapter, operating system, drive, user. A group whose flag is false is a
	/// fixed filler; dashed gives XXXX-XXXX-XXXX-XXXX-XXXX-XXXX. The source picks which of the
	/// machine's values make the groups.
	/// </summary>
	private static string MachineCode(int source, bool developer, bool renewing, bool enterprise, bool hidden, bool time, bool seat, bool dashed)
	{
		string[] values = source == 0
			? new string[] { Environment.MachineName, Environment.ProcessorCount.ToString(), AdapterValues(0).FirstOrDefault(), Environment.OSVersion.VersionString, DriveValues(0).FirstOrDefault(), Environment.UserName }
			: source == 1
			? new string[] { Dns.GetHostName(), Environment.Is64BitOperatingSystem.ToString(), AdapterValues(1).FirstOrDefault(), Environment.OSVersion.Platform.ToString(), DriveValues(1).FirstOrDefault(), Environment.UserDomainName }
			: new string[] { Environment.MachineName + Environment.UserDomainName, IntPtr.Size.ToString(), AdapterValues(2).FirstOrDefault(), Environment.Version.ToString(), DriveValues(2).FirstOrDefault(), Environment.UserName + Environment.UserDomainName };
		bool[] flags = { time, developer, renewing, enterprise, hidden, seat };
		return string.Join(dashed ? "-" : "", values.Select((value, i) => flags[i] ? GroupCode(value) : "0000"));
	}

	private static string GroupCode(string value)
	{
		return BitConverter.ToString(ResourceDecryptor.ed(Encoding.UTF8.GetBytes(value ?? "")), 0, 2).Replace("-", "");
	}

	private static string[] AdapterValues(int source)
	{
		return NetworkInterface.GetAllNetworkInterfaces().Where(adapter => adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback)
			.Select(adapter => source == 0 ? adapter.GetPhysicalAddress().ToString() : source == 1 ? adapter.Id : adapter.Name).ToArray();
	}

	private static string[] DriveValues(int source)
	{
		return DriveInfo.GetDrives().Where(drive => drive.IsReady)
			.Select(drive => drive.Name + (source == 0 ? drive.TotalSize.ToString() : source == 1 ? drive.DriveFormat : drive.DriveType.ToString())).ToArray();
	}

	/// <summary>
	/// The licence's usage record, kept encrypted in several stores; of the copies read, the one
	/// written last (nt) wins.
	/// </summary>
	internal class LicenseData2 {
		internal long nt;

		internal int nr;

		internal DateTime nn = DateTime.Now;

		internal DateTime no = DateTime.Now.Date;

		internal int ns;

		internal string nv = "";

		internal string nx = "";

		internal string ny = "";

		internal void oa(string text, byte[] key, byte[] iv)
		{
			SymmetricAlgorithm cipher = ResourceDecryptor.ec();
			cipher.Mode = CipherMode.CBC;
			byte[] data = Convert.FromBase64String(text);
			using (ICryptoTransform transform = cipher.CreateDecryptor(key, iv))
			using (BinaryReader reader = new BinaryReader(new MemoryStream(transform.TransformFinalBlock(data, 0, data.Length)), Encoding.UTF8))
			{
				nt = reader.ReadInt64();
				nr = reader.ReadInt32();
				nn = DateTime.FromBinary(reader.ReadInt64());
				no = DateTime.FromBinary(reader.ReadInt64());
				ns = reader.ReadInt32();
				nv = reader.ReadString();
				nx = reader.ReadString();
				ny = reader.ReadString();
			}
		}

		internal string of(byte[] key, byte[] iv)
		{
			nt = DateTime.UtcNow.Ticks;
			MemoryStream stream = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8))
			{
				writer.Write(nt);
				writer.Write(nr);
				writer.Write(nn.ToBinary());
				writer.Write(no.ToBinary());
				writer.Write(ns);
				writer.Write(nv);
				writer.Write(nx);
				writer.Write(ny);
			}
			SymmetricAlgorithm cipher = ResourceDecryptor.ec();
			cipher.Mode = CipherMode.CBC;
			byte[] data = stream.ToArray();
			using (ICryptoTransform transform = cipher.CreateEncryptor(key, iv))
			{
				return Convert.ToBase64String(transform.TransformFinalBlock(data, 0, data.Length));
			}
		}
	}

	internal partial class LicenseData3 {
		internal static KeyTable SharedKeyTable;

		internal Hashtable Entries = new Hashtable();

		internal SortedList Properties = new SortedList();

		internal bool IsTrialAllowed, IsPerpetual, IsNetworkLicensed, IsVerified, IsLocked, IsExpiryDisabled, IsOfflineAllowed, IsHidden, IsDeveloperEdition, IsTimeLimited, IsSeatLimited, IsSupportIncluded, IsUpgradeEligible, IsAutoRenewing, IsEnterprise, IsTelemetryEnabled, IsWatermarked, IsReadOnly, IsRegionLocked, IsBetaBuild, IsSigned, IsFloating, IsDemoMode, IsAddonEnabled, IsDebugBuild, IsActive, IsRemoteAllowed, IsExportable, IsCommercial, IsEducational, IsNonProfit, IsGovernment, IsPartner, IsReseller, IsLegacy, IsPreview, IsLifetime, IsMultiSeat, IsSubscription, IsMonthly, IsAnnual, IsBundled, IsCloudBacked;

		internal string Product = "", Edition = "", Owner = "", Company = "", Customer = "", KeyHash = "", Salt = "", Signature = "", Nonce = "", Checksum = "", Fingerprint = "", Region = "", Language = "", Channel = "", Platform = "", Token = "", Alias = "", Label = "";

		internal int Seats, Days, LicenseTier, BuildNumber, MajorVersion, MinorVersion, Revision, MaxDevices, Priority;

		internal DateTime ExpiryDate = DateTime.MinValue;
	}

	internal partial class KeyTable {
		private static bool yDK(XmlTextReader reader, string name, string element, ref BigNumber value)
		{
			if (name != element)
			{
				return false;
			}
			value = new BigNumber(Convert.FromBase64String(reader.ReadString()));
			return true;
		}

		internal static byte[] xDc(byte[] value, int size)
		{
			if (value.Length >= size)
			{
				return value;
			}
			byte[] padded = new byte[size];
			Array.Copy(value, 0, padded, size - value.Length, value.Length);
			return padded;
		}
	}

	/// <summary>
	/// A non-negative whole number for the RSA arithmetic, on System.Numerics.BigInteger.
	/// </summary>
	internal partial class BigNumber {
		private readonly BigInteger value;

		public BigNumber(BigInteger value)
		{
			this.value = value;
		}

		/// <summary>
		/// From big-endian bytes, as RSA keys and signatures carry them.
		/// </summary>
		public BigNumber(byte[] bigEndian) : this(new BigInteger(bigEndian.Reverse().Concat(new byte[1]).ToArray()))
		{
		}

		/// <summary>
		/// The 32-bit words of the number, least significant first, without leading zero words.
		/// </summary>
		internal uint[] aDN
		{
			get
			{
				byte[] bytes = value.ToByteArray();
				uint[] words = new uint[(bytes.Length + 3) / 4];
				for (int i = 0; i < bytes.Length; i++)
				{
					words[i / 4] |= (uint)bytes[i] << (8 * (i % 4));
				}
				int count = words.Length;
				while (count > 1 && words[count - 1] == 0)
				{
					count--;
				}
				return words.Take(count).ToArray();
			}
		}

		internal uint CDr => (uint)aDN.Length;

		public static implicit operator BigNumber(int number) => new BigNumber(number);

		public static implicit operator BigNumber(uint number) => new BigNumber(number);

		public static BigNumber operator %(BigNumber left, BigNumber right) => new BigNumber(left.value % right.value);

		public static uint operator %(BigNumber left, uint right) => (uint)(left.value % right);

		public static BigNumber operator *(BigNumber left, BigNumber right) => new BigNumber(left.value * right.value);

		public static bool operator ==(BigNumber left, uint right) => left.value == right;

		public static bool operator !=(BigNumber left, uint right) => left.value != right;

		public static bool operator >=(BigNumber left, BigNumber right) => left.value >= right.value;

		public static bool operator <=(BigNumber left, BigNumber right) => left.value <= right.value;

		public override bool Equals(object obj) => obj is BigNumber other && other.value == value;

		public override int GetHashCode() => value.GetHashCode();

		/// <summary>
		/// Quotient and remainder.
		/// </summary>
		internal static BigNumber[] oDx(BigNumber dividend, BigNumber divisor)
		{
			BigInteger quotient = BigInteger.DivRem(dividend.value, divisor.value, out BigInteger remainder);
			return new BigNumber[] { new BigNumber(quotient), new BigNumber(remainder) };
		}

		/// <summary>
		/// This number to the power exponent, modulo modulus.
		/// </summary>
		internal BigNumber tDO(BigNumber exponent, BigNumber modulus) => new BigNumber(BigInteger.ModPow(value, exponent.value, modulus.value));

		/// <summary>
		/// Big-endian bytes without leading zero bytes.
		/// </summary>
		internal byte[] MDa()
		{
			byte[] bytes = value.ToByteArray().Reverse().SkipWhile(b => b == 0).ToArray();
			return bytes.Length > 0 ? bytes : new byte[1];
		}

		/// <summary>
		/// Arithmetic modulo one modulus.
		/// </summary>
		internal class vu {
			private readonly BigInteger modulus;

			public vu(BigNumber modulus)
			{
				this.modulus = modulus.value;
			}

			/// <summary>
			/// left - right, modulo the modulus.
			/// </summary>
			internal BigNumber tDF(BigNumber left, BigNumber right) => new BigNumber(((left.value - right.value) % modulus + modulus) % modulus);
		}
	}
}
