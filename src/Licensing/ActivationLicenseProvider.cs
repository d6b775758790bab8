using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using App.Security;

namespace Licensing
{
	internal partial class ActivationLicenseProvider : LicenseProvider
	{
		private static void ShowFirstNotice(LicenseData3 notice)
		{
			if (notice.IsSubscription)
			{
				string ld = notice.Language;
				if (notice.IsEducational)
				{
					if (IsLicenseValid)
					{
						RefreshTimer.RestartTimer = new Timer(new TimerCallback(new RefreshTimer().OnTick), null, ErrorCode, 30000);
					}
					try
					{
						EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
					}
					catch
					{
					}
				}
				ShowMessage(ld);
			}
			if (notice.IsEducational)
			{
				try
				{
					TerminateProcess(GetCurrentProcess(), 1);
				}
				catch
				{
				}
			}
		}

		private static void ShowSecondNotice(LicenseData3 notice)
		{
			if (notice.IsMonthly)
			{
				string ld = notice.Platform;
				if (notice.IsEducational)
				{
					if (IsLicenseValid)
					{
						RefreshTimer.RestartTimer = new Timer(new TimerCallback(new RefreshTimer().OnTick), null, ErrorCode, 30000);
					}
					try
					{
						EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
					}
					catch
					{
					}
				}
				ShowMessage(ld);
			}
			if (notice.IsEducational)
			{
				try
				{
					TerminateProcess(GetCurrentProcess(), 1);
				}
				catch
				{
				}
			}
		}

		internal static bool TryDecryptActivation(byte[] key, byte[] iv, byte[] payload, LicenseData3 productInfo, LicenseData3 noticeInfo, ref MY.ActivationStatus status, bool silent)
		{
			try
			{
				byte[] array = new byte[8];
				using (RandomNumberGenerator random = RandomNumberGenerator.Create())
				{
					random.GetBytes(array);
				}
				ulong num = BitConverter.ToUInt64(array, 0);
				byte[] array2 = Encoding.Unicode.GetBytes(kj(true, true, true, true, true, true, true));
				string text = ke();
				if (text != null && text.Length > 0 && text != ResourceDecryptor.DecryptString(608))
				{
					array2 = Encoding.Unicode.GetBytes(text);
				}
				byte[] bytes = BitConverter.GetBytes(payload.Length);
				byte[] array3 = new byte[14 + array2.Length + payload.Length];
				array3[0] = 0;
				Array.Copy(array, 0, array3, 1, 8);
				array3[9] = Convert.ToByte(array2.Length);
				Array.Copy(bytes, 0, array3, 10, 4);
				Array.Copy(array2, 0, array3, 14, array2.Length);
				Array.Copy(payload, 0, array3, 14 + array2.Length, payload.Length);
				ActivationClient client = new ActivationClient(productInfo.Product);
				byte[] array4 = client.Activate2(array3);
				if (array4 != null && array4.Length != 0 && array4[0] == 1)
				{
					status = MY.ActivationStatus.Denied;
					if (!silent)
					{
						ShowSecondNotice(noticeInfo);
					}
					return false;
				}
				if (array4 == null || array4.Length == 0)
				{
					status = MY.ActivationStatus.Failed;
					if (!silent)
					{
						ShowFirstNotice(noticeInfo);
					}
					return false;
				}
				SymmetricAlgorithm symmetricAlgorithm = ResourceDecryptor.ec();
				symmetricAlgorithm.Mode = CipherMode.CBC;
				ICryptoTransform transform = symmetricAlgorithm.CreateDecryptor(key, iv);
				byte[] array6;
				using (MemoryStream memoryStream = new MemoryStream())
				{
					using (CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write))
					{
						cryptoStream.Write(array4, 0, array4.Length);
						cryptoStream.FlushFinalBlock();
						array6 = memoryStream.ToArray();
						memoryStream.Close();
						cryptoStream.Close();
					}
				}
				if (LicenseData3.LoadLicenseResource(array6))
				{
					MemoryStream memoryStream2 = new MemoryStream(array6);
					BinaryReader binaryReader = new BinaryReader(memoryStream2);
					memoryStream2.Position = 0L;
					int count = binaryReader.ReadInt32();
					byte[] array7 = binaryReader.ReadBytes(count);
					byte[] array8 = binaryReader.ReadBytes((int)(memoryStream2.Length - 4L - array7.Length));
					binaryReader.Close();
					if (array8.Length > 0 && array8[0] == 0)
					{
						if (MatchBytesAt(array, array8, 0, 1, 8))
						{
							byte[] array9 = new byte[16];
							Array.Copy(array8, 9, array9, 0, 16);
							Guid sessionId = new Guid(array9);
							int num2 = BitConverter.ToInt32(array8, 25);
							int num3 = BitConverter.ToInt32(array8, 29);
							if (LicenseSession.Instance != null)
							{
								LicenseSession.Instance.StopTimer();
							}
							LicenseSession.Instance = new LicenseSession(num, array2, sessionId, num2, productInfo.Product, num3, noticeInfo);
							LicenseSession.Instance.CheckTimer = new Timer(new TimerCallback(LicenseSession.Instance.OnCheckTimer), null, num3 * 1000, num3 * 1000);
							return true;
						}
						status = MY.ActivationStatus.Failed;
						if (!silent)
						{
							ShowFirstNotice(noticeInfo);
						}
						return false;
					}
					status = MY.ActivationStatus.Denied;
					if (!silent)
					{
						ShowSecondNotice(noticeInfo);
					}
					return false;
				}
				status = MY.ActivationStatus.Failed;
				if (!silent)
				{
					ShowFirstNotice(noticeInfo);
				}
				return false;
			}
			catch (Exception)
			{
				status = MY.ActivationStatus.Failed;
				if (!silent)
				{
					ShowFirstNotice(noticeInfo);
				}
				return false;
			}
		}

		private static void OnProcessExit(object sender, EventArgs e)
		{
			try
			{
				ActivationSession.VerifyAll(true);
			}
			catch
			{
			}
		}

		internal static bool TryActivateOnline(byte[] key, byte[] iv, LicenseData3 serviceInfo, LicenseData3 noticeInfo, ref MY.ActivationStatus status, bool silent, bool replaceExisting, out string sessionKey, SecurityMode securityMode, NetworkCredential credential)
		{
			sessionKey = "";
			try
			{
				if (!IsSigned)
				{
					IsSigned = true;
					AppDomain.CurrentDomain.ProcessExit += OnProcessExit;
				}
				byte[] array = new byte[8];
				using (RandomNumberGenerator random = RandomNumberGenerator.Create())
				{
					random.GetBytes(array);
				}
				ulong num = BitConverter.ToUInt64(array, 0);
				byte[] array2 = Encoding.Unicode.GetBytes(kj(true, true, true, true, true, true, true));
				string text = ke();
				if (text != null && text.Length > 0 && text != ResourceDecryptor.DecryptString(608))
				{
					array2 = Encoding.Unicode.GetBytes(text);
				}
				byte[] bytes = Encoding.Unicode.GetBytes(Environment.MachineName);
				byte[] array3 = new byte[11 + array2.Length + bytes.Length];
				array3[0] = 0;
				Array.Copy(array, 0, array3, 1, 8);
				array3[9] = Convert.ToByte(array2.Length);
				Array.Copy(array2, 0, array3, 10, array2.Length);
				array3[10 + array2.Length] = Convert.ToByte(bytes.Length);
				Array.Copy(bytes, 0, array3, 11 + array2.Length, bytes.Length);
				EndpointAddress remoteAddress = new EndpointAddress(new Uri(serviceInfo.Edition));
				NetTcpBinding netTcpBinding = new NetTcpBinding(securityMode);
				netTcpBinding.MaxConnections = 4500;
				ChannelFactory<IByteTransformService> channelFactory = new ChannelFactory<IByteTransformService>(netTcpBinding, remoteAddress);
				if (credential != null)
				{
					channelFactory.Credentials.Windows.ClientCredential = credential;
				}
				IByteTransformService channel = channelFactory.CreateChannel();
				byte[] array4 = channel.Transform(array3);
				if (array4 != null && array4.Length != 0 && array4[0] == 1)
				{
					status = MY.ActivationStatus.Denied;
					if (!silent)
					{
						ShowSecondNotice(noticeInfo);
					}
					return false;
				}
				if (array4 == null || array4.Length == 0)
				{
					status = MY.ActivationStatus.Failed;
					if (!silent)
					{
						ShowFirstNotice(noticeInfo);
					}
					return false;
				}
				byte[] response = array4;
				if (LicenseData3.LoadLicenseResource(response))
				{
					MemoryStream memoryStream = new MemoryStream(response);
					BinaryReader binaryReader = new BinaryReader(memoryStream);
					memoryStream.Position = 0L;
					int count = binaryReader.ReadInt32();
					byte[] array5 = binaryReader.ReadBytes(count);
					byte[] array6 = binaryReader.ReadBytes((int)(memoryStream.Length - 4L - array5.Length));
					binaryReader.Close();
					if (array6.Length > 0 && array6[0] == 0)
					{
						if (MatchBytesAt(array, array6, 0, 1, 8))
						{
							byte[] array7 = new byte[16];
							Array.Copy(array6, 9, array7, 0, 16);
							Guid sessionId = new Guid(array7);
							int num2 = BitConverter.ToInt32(array6, 25);
							int num3 = BitConverter.ToInt32(array6, 29);
							if (replaceExisting)
							{
								ActivationSession.CloseAll();
							}
							ActivationSession session = new ActivationSession(num, array2, sessionId, num2, serviceInfo.Edition, num3, noticeInfo, channel, channelFactory);
							session.EndpointUrl = serviceInfo.Edition;
							session.NetBinding = new NetTcpBinding(securityMode);
							session.NetBinding.MaxConnections = 4500;
							session.Credential = credential;
							ActivationSession.Register(session.SessionKey, session);
							session.Timer = new Timer(new TimerCallback(session.Verify), null, num3 * 1000, num3 * 1000);
							sessionKey = session.SessionKey;
							return true;
						}
						status = MY.ActivationStatus.Failed;
						if (!silent)
						{
							ShowFirstNotice(noticeInfo);
						}
						return false;
					}
					status = MY.ActivationStatus.Denied;
					if (!silent)
					{
						ShowSecondNotice(noticeInfo);
					}
					return false;
				}
				status = MY.ActivationStatus.Failed;
				if (!silent)
				{
					ShowFirstNotice(noticeInfo);
				}
				return false;
			}
			catch (Exception)
			{
				status = MY.ActivationStatus.Failed;
				if (!silent)
				{
					ShowFirstNotice(noticeInfo);
				}
				return false;
			}
		}

		private static void OnBackgroundWork(object sender, DoWorkEventArgs e)
		{
			RefreshLicense(for_new: true);
		}

		internal static void RefreshLicense(bool for_new)
		{
			if (IsValidated && !for_new)
			{
				return;
			}
			IsValidated = true;
			string appn = "";
			bool flag = false;
			LicenseData2 record = null;
			try
			{
				appn = kl(false);
				ReadRegistryLicense(ref record, null, appn);
				LoadDiskLicense(ref record, Type.GetTypeFromHandle(c.TypeHandleResolver.e53w34m968awCm9P85taUZe(33554473)), appn);
				ReadCommonDataLicense(ref record, null, appn);
				if (!for_new && record != null && record.nx != null && record.nx.Length > 0)
				{
					char[] separator = new char[1] { '\\' };
					string[] array = record.nx.Split(separator, StringSplitOptions.RemoveEmptyEntries);
					LicenseKey = array[0].Trim();
					LicenseOwner = array[1].Trim();
					LicenseType = array[2].Trim();
					LicenseData = Encoding.Unicode.GetString(Convert.FromBase64String(record.ny));
					flag = true;
				}
			}
			catch
			{
			}
			if (GetCheckValue() == 1718264361)
			{
				flag = false;
			}
			if (!flag)
			{
				LicenseKey = kd(true, true, true, true, true, true, false);
				LicenseOwner = kh(true, true, true, true, true, true, false);
				LicenseType = kj(true, true, true, true, true, true, false);
				if (ProxyUrl != null && ProxyUrl.Length > 0)
				{
					LicenseData = ProxyUrl;
				}
				else if (Email != null && Email.Length > 0)
				{
					LicenseData = Email;
				}
				else if (ServerToken != null && ServerToken.Length > 0)
				{
					LicenseData = ServerToken;
				}
				if (record == null)
				{
					record = new LicenseData2();
				}
				record.nx = LicenseKey + ResourceDecryptor.DecryptString(312) + LicenseOwner + ResourceDecryptor.DecryptString(312) + LicenseType;
				record.ny = Convert.ToBase64String(Encoding.Unicode.GetBytes(LicenseData));
				WriteLicenseStores(ref record, Type.GetTypeFromHandle(c.TypeHandleResolver.e53w34m968awCm9P85taUZe(33554473)), for_saved: false, appn);
			}
			bool lockTaken = false;
			try
			{
				Monitor.Enter(ActivationLock, ref lockTaken);
				if (!for_new && flag && !IsActivated)
				{
					IsActivated = true;
					HeartbeatTimer2.LicenseTimer = new Timer(new TimerCallback(HeartbeatTimer2.OnTimerTick), null, 500, 500);
					Mb.ApplicationEvents.zs6 += new Mb.ApplicationEvents.ApplicationEventHandler(DetachLicenseChanged);
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(ActivationLock);
				}
			}
		}

		private static void DetachLicenseChanged()
		{
			if (IsTrialExpired)
			{
				return;
			}
			IsTrialExpired = true;
			try
			{
				Mb.ApplicationEvents.zs6 -= new Mb.ApplicationEvents.ApplicationEventHandler(DetachLicenseChanged);
			}
			catch
			{
			}
		}

		internal static bool CheckLicenseKey(int count, LicenseData3 license, ref bool developerMatch, ref bool renewingMatch, ref bool enterpriseMatch, ref bool hiddenMatch, ref bool timeMatch, ref bool seatMatch)
		{
			developerMatch = false;
			renewingMatch = false;
			enterpriseMatch = false;
			hiddenMatch = false;
			timeMatch = false;
			seatMatch = false;
			string text = kj(license.IsDeveloperEdition, license.IsAutoRenewing, license.IsEnterprise, license.IsHidden, license.IsTimeLimited, license.IsSeatLimited, true);
			if (text.Length == 29)
			{
				int num = 0;
				if (license.IsTimeLimited && license.Customer.Substring(0, 4) != text.Substring(0, 4))
				{
					num++;
				}
				if (license.Customer.Substring(0, 4) == text.Substring(0, 4))
				{
					timeMatch = true;
				}
				if (license.IsDeveloperEdition && license.Customer.Substring(5, 4) != text.Substring(5, 4))
				{
					num++;
				}
				if (license.Customer.Substring(5, 4) == text.Substring(5, 4))
				{
					developerMatch = true;
				}
				if (license.IsAutoRenewing && license.Customer.Substring(10, 4) != text.Substring(10, 4) && !le(license.Customer.Substring(10, 4)))
				{
					num++;
				}
				if (license.Customer.Substring(10, 4) == text.Substring(10, 4))
				{
					renewingMatch = true;
				}
				else if (le(license.Customer.Substring(10, 4)))
				{
					renewingMatch = true;
				}
				if (license.IsEnterprise && license.Customer.Substring(15, 4) != text.Substring(15, 4))
				{
					num++;
				}
				if (license.Customer.Substring(15, 4) == text.Substring(15, 4))
				{
					enterpriseMatch = true;
				}
				if (license.IsHidden && license.Customer.Substring(20, 4) != text.Substring(20, 4) && !lm(license.Customer.Substring(20, 4)))
				{
					num++;
				}
				if (license.Customer.Substring(20, 4) == text.Substring(20, 4))
				{
					hiddenMatch = true;
				}
				else if (lm(license.Customer.Substring(20, 4)))
				{
					hiddenMatch = true;
				}
				if (license.IsSeatLimited && license.Customer.Substring(25, 4) != text.Substring(25, 4))
				{
					num++;
				}
				if (license.Customer.Substring(25, 4) == text.Substring(25, 4))
				{
					seatMatch = true;
				}
				if (license.LicenseTier - num < 0)
				{
					text = kh(license.IsDeveloperEdition, license.IsAutoRenewing, license.IsEnterprise, license.IsHidden, license.IsTimeLimited, license.IsSeatLimited, true);
					if (text.Length == 29)
					{
						num = 0;
						if (license.IsTimeLimited && license.Customer.Substring(0, 4) != text.Substring(0, 4))
						{
							num++;
						}
						if (license.IsDeveloperEdition && license.Customer.Substring(5, 4) != text.Substring(5, 4))
						{
							num++;
						}
						if (license.IsAutoRenewing && license.Customer.Substring(10, 4) != text.Substring(10, 4))
						{
							num++;
						}
						if (license.IsEnterprise && license.Customer.Substring(15, 4) != text.Substring(15, 4))
						{
							num++;
						}
						if (license.IsHidden && license.Customer.Substring(20, 4) != text.Substring(20, 4))
						{
							num++;
						}
						if (license.IsSeatLimited && license.Customer.Substring(25, 4) != text.Substring(25, 4))
						{
							num++;
						}
					}
					if (license.LicenseTier - num < 0)
					{
						text = kd(license.IsDeveloperEdition, license.IsAutoRenewing, license.IsEnterprise, license.IsHidden, license.IsTimeLimited, license.IsSeatLimited, true);
						if (text.Length == 29)
						{
							num = 0;
							if (license.IsTimeLimited && license.Customer.Substring(0, 4) != text.Substring(0, 4))
							{
								num++;
							}
							if (license.IsDeveloperEdition && license.Customer.Substring(5, 4) != text.Substring(5, 4))
							{
								num++;
							}
							if (license.IsAutoRenewing && license.Customer.Substring(10, 4) != text.Substring(10, 4))
							{
								num++;
							}
							if (license.IsEnterprise && license.Customer.Substring(15, 4) != text.Substring(15, 4))
							{
								num++;
							}
							if (license.IsHidden && license.Customer.Substring(20, 4) != text.Substring(20, 4))
							{
								num++;
							}
							if (license.IsSeatLimited && license.Customer.Substring(25, 4) != text.Substring(25, 4))
							{
								num++;
							}
						}
						if (license.LicenseTier - num < 0)
						{
							text = ke();
							if (license.Customer == text && text != ResourceDecryptor.DecryptString(608))
							{
								num = 0;
							}
						}
					}
				}
				return (count - num >= 0) ? true : false;
			}
			return false;
		}

		internal static void LoadRegistryStores(ref LicenseData2 record, string appn, bool needbackup1)
		{
			if (needbackup1)
			{
				ReadRegistryLicense(ref record, appn, ServerPath);
			}
			ReadRegistryLicense(ref record, appn, ServerUrl);
		}

		internal static void ReadRegistryLicense(ref LicenseData2 record, string appn, string fn)
		{
			try
			{
				string text = MessageTemplates.lx;
				string text2 = MessageTemplates.lz;
				string name = fn + ResourceDecryptor.DecryptString(312);
				RegistryKey currentUser = Registry.CurrentUser;
				RegistryKey registryKey = null;
				if (appn == null)
				{
					registryKey = currentUser.OpenSubKey(text + name, writable: false);
					if (registryKey == null)
					{
						registryKey = currentUser.OpenSubKey(text2 + name, writable: false);
					}
				}
				else
				{
					registryKey = currentUser.OpenSubKey(appn + name, writable: false);
				}
				if (registryKey != null)
				{
					LicenseData2 loaded = new LicenseData2();
					loaded.oa((string)registryKey.GetValue(ResourceDecryptor.DecryptString(612)), EncryptionKey, EncryptionIV);
					if (record == null)
					{
						record = loaded;
					}
					if (loaded.nt > record.nt)
					{
						record = loaded;
					}
				}
			}
			catch
			{
			}
		}

		internal static void LoadDiskLicense(ref LicenseData2 record, Type ownerType, string appn)
		{
			string path = ServerUrl;
			if (appn != null && appn.Length > 0)
			{
				path = appn;
			}
			try
			{
				if (ResourceDecryptor.ek(ownerType.Assembly).ToString().Length > 0 && File.Exists(ResourceDecryptor.ek(ownerType.Assembly).ToString()))
				{
					LicenseData2 loaded = new LicenseData2();
					string text = ko(Path.GetDirectoryName(ResourceDecryptor.ek(ownerType.Assembly).ToString()), path);
					if (text != null && text.Length > 0)
					{
						loaded.oa(text, EncryptionKey, EncryptionIV);
						if (record == null)
						{
							record = loaded;
						}
						if (loaded.nt > record.nt)
						{
							record = loaded;
						}
					}
				}
			}
			catch
			{
			}
			try
			{
				int num = Encoding.UTF8.GetBytes(path)[0];
				num &= 0xFF;
				if (num > 26)
				{
					num &= 0xF;
				}
				num += 64;
				ReadLicenseFromFolder(Environment.GetFolderPath(Environment.SpecialFolder.Personal), path, num, ref record);
				DriveInfo[] drives = DriveInfo.GetDrives();
				foreach (DriveInfo driveInfo in drives)
				{
					try
					{
						if (driveInfo.IsReady && driveInfo.DriveFormat == ResourceDecryptor.DecryptString(616) && driveInfo.DriveType.ToString().ToUpper() == ResourceDecryptor.DecryptString(620))
						{
							ReadLicenseFromFolder(driveInfo.Name, path, num, ref record);
						}
					}
					catch
					{
					}
				}
			}
			catch
			{
			}
		}

		private static void ReadLicenseFromFolder(string root, string dici, int bnew, ref LicenseData2 record)
		{
			try
			{
				byte b = (byte)bnew;
				for (int i = 0; i < 26; i++)
				{
					b++;
					if (b > 90)
					{
						b = 65;
					}
					string[] directories = Directory.GetDirectories(root, Encoding.ASCII.GetString(new byte[1] { b }) + ResourceDecryptor.DecryptString(624));
					if (directories != null && directories.Length > 0)
					{
						try
						{
							LicenseData2 loaded = new LicenseData2();
							string text = ko(directories[0], dici);
							if (text != null && text.Length > 0)
							{
								loaded.oa(text, EncryptionKey, EncryptionIV);
								if (record == null)
								{
									record = loaded;
								}
								if (loaded.nt > record.nt)
								{
									record = loaded;
								}
							}
							break;
						}
						catch
						{
							break;
						}
					}
				}
			}
			catch
			{
			}
		}

		internal static void LoadLicenseFiles(ref LicenseData2 record, string appn, bool needbackup1)
		{
			ReadCommonDataLicense(ref record, appn, ServerUrl);
			if (needbackup1)
			{
				ReadCommonDataLicense(ref record, appn, ServerPath);
			}
		}

		internal static void ReadCommonDataLicense(ref LicenseData2 record, string appn, string fn)
		{
			try
			{
				string path = MessageTemplates.ma;
				if (appn != null)
				{
					path = appn;
				}
				if (!File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + path + fn))
				{
					return;
				}
				LicenseData2 loaded = new LicenseData2();
				loaded.oa(Encoding.Unicode.GetString(kr(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + path + fn)), EncryptionKey, EncryptionIV);
				if (record == null)
				{
					record = loaded;
				}
				if (loaded.nt > record.nt)
				{
					record = loaded;
				}
			}
			catch
			{
			}
		}

		internal static void WriteLicenseStores(ref LicenseData2 record, Type ownerType, bool for_saved, string appn)
		{
			string text = ServerUrl;
			if (appn != null && appn.Length > 0)
			{
				text = appn;
			}
			if (for_saved)
			{
				try
				{
					string path = MessageTemplates.lx;
					string name = ServerPath + ResourceDecryptor.DecryptString(312);
					RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(path + name);
					if (registryKey == null)
					{
						registryKey = Registry.CurrentUser.CreateSubKey(path + name);
					}
					registryKey = Registry.CurrentUser.OpenSubKey(path + name, writable: true);
					if (registryKey != null)
					{
						string encoded = record.of(EncryptionKey, EncryptionIV);
						registryKey.SetValue(ResourceDecryptor.DecryptString(612), encoded);
						registryKey.Close();
					}
				}
				catch
				{
				}
			}
			try
			{
				string path2 = MessageTemplates.lx;
				string name2 = text + ResourceDecryptor.DecryptString(312);
				RegistryKey registryKey2 = Registry.CurrentUser.OpenSubKey(path2 + name2);
				if (registryKey2 == null)
				{
					registryKey2 = Registry.CurrentUser.CreateSubKey(path2 + name2);
				}
				registryKey2 = Registry.CurrentUser.OpenSubKey(path2 + name2, writable: true);
				if (registryKey2 != null)
				{
					string encoded2 = record.of(EncryptionKey, EncryptionIV);
					registryKey2.SetValue(ResourceDecryptor.DecryptString(612), encoded2);
					registryKey2.Close();
				}
			}
			catch
			{
			}
			try
			{
				if (ResourceDecryptor.ek(ownerType.Assembly).ToString().Length > 0 && File.Exists(ResourceDecryptor.ek(ownerType.Assembly).ToString()))
				{
					kn(Path.GetDirectoryName(ResourceDecryptor.ek(ownerType.Assembly).ToString()), text, record.of(EncryptionKey, EncryptionIV));
				}
			}
			catch
			{
			}
			try
			{
				int num = Encoding.UTF8.GetBytes(text)[0];
				num &= 0xFF;
				if (num > 26)
				{
					num &= 0xF;
				}
				num += 64;
				string binew = record.of(EncryptionKey, EncryptionIV);
				WriteLicenseToFolder(Environment.GetFolderPath(Environment.SpecialFolder.Personal), text, binew, num);
				DriveInfo[] drives = DriveInfo.GetDrives();
				foreach (DriveInfo driveInfo in drives)
				{
					try
					{
						if (driveInfo.IsReady && driveInfo.DriveFormat == ResourceDecryptor.DecryptString(616) && driveInfo.DriveType.ToString().ToUpper() == ResourceDecryptor.DecryptString(620))
						{
							WriteLicenseToFolder(driveInfo.Name, text, binew, num);
						}
					}
					catch
					{
					}
				}
			}
			catch
			{
			}
			try
			{
				FileStream fileStream = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + MessageTemplates.ma + text, FileMode.Create, FileAccess.ReadWrite);
				byte[] bytes = Encoding.Unicode.GetBytes(record.of(EncryptionKey, EncryptionIV));
				fileStream.Write(bytes, 0, bytes.Length);
				fileStream.Close();
			}
			catch
			{
			}
		}

		private static void WriteLicenseToFolder(string root, string dici, string bginew, int bnew)
		{
			try
			{
				byte b = (byte)bnew;
				for (int i = 0; i < 26; i++)
				{
					b++;
					if (b > 90)
					{
						b = 65;
					}
					string[] directories = Directory.GetDirectories(root, Encoding.ASCII.GetString(new byte[1] { b }) + ResourceDecryptor.DecryptString(624));
					if (directories != null && directories.Length > 0)
					{
						try
						{
							kn(directories[0], dici, bginew);
							break;
						}
						catch
						{
						}
					}
				}
			}
			catch
			{
			}
		}
	}
}
