using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Windows.Forms;
using S = System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Linq;
using System.Drawing;
using System.Diagnostics;
using App.Security;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Net.NetworkInformation;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.ServiceModel;
using System.Xml.Schema;
using System.IO;

namespace Licensing
{
    internal partial class ActivationLicenseProvider : LicenseProvider
    {
        internal partial class LicenseData3
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool LoadLicenseResource(byte[] licenseBytes)
            {
                BinaryReader resourceReader;
                byte[] encrypted, key, iv;
                System.Security.Cryptography.SymmetricAlgorithm cipher;
                ICryptoTransform decryptor;
                MemoryStream plainStream;
                System.Security.Cryptography.CryptoStream cryptoStream;
                byte[] keyData;
                int offset;
                MemoryStream licenseStream;
                BinaryReader licenseReader;
                byte[] signature, payload;
                try
                {
                    try
                    {
                        if (SharedKeyTable == null)
                        {
                            resourceReader = new BinaryReader(typeof(ActivationLicenseProvider.ActivationServiceProxy).Assembly.GetManifestResourceStream(ResourceDecryptor.DecryptString(1088)));
                            resourceReader.BaseStream.Position = 0L;
                            encrypted = resourceReader.ReadBytes((int)resourceReader.BaseStream.Length);
                            key = new byte[32]; // placeholder key
                            iv = new byte[16]; // placeholder IV
                            cipher = ResourceDecryptor.ec();
                            cipher.Mode = S.Security.Cryptography.CipherMode.CBC;
                            decryptor = cipher.CreateDecryptor(key, iv);
                            plainStream = new MemoryStream();
                            cryptoStream = new System.Security.Cryptography.CryptoStream(plainStream, decryptor, System.Security.Cryptography.CryptoStreamMode.Write);
                            cryptoStream.Write(encrypted, 0, encrypted.Length);
                            cryptoStream.FlushFinalBlock();
                            keyData = plainStream.ToArray();
                            plainStream.Close();
                            cryptoStream.Close();
                            resourceReader.Close();
                            SharedKeyTable = new KeyTable(1024);
                            offset = 0;
                            SharedKeyTable.Modulus = new BigNumber(rl(ref offset, keyData));
                            SharedKeyTable.Exponent = new BigNumber(rl(ref offset, keyData));
                            if (offset < keyData.Length - 1)
                            {
                                SharedKeyTable.PrimeP = new BigNumber(rl(ref offset, keyData));
                                SharedKeyTable.PrimeQ = new BigNumber(rl(ref offset, keyData));
                                SharedKeyTable.ExponentP = new BigNumber(rl(ref offset, keyData));
                                SharedKeyTable.ExponentQ = new BigNumber(rl(ref offset, keyData));
                                SharedKeyTable.CrtCoefficient = new BigNumber(rl(ref offset, keyData));
                                SharedKeyTable.PrivateExponent = new BigNumber(rl(ref offset, keyData));
                            }
                        }
                    }
                    catch { }

                    if (licenseBytes == null)
                        return false;
                    licenseStream = new MemoryStream(licenseBytes);
                    licenseReader = new BinaryReader(licenseStream);
                    licenseStream.Position = 0L;
                    signature = licenseReader.ReadBytes(licenseReader.ReadInt32());
                    payload = licenseReader.ReadBytes((int)(licenseStream.Length - 4L - signature.Length));
                    licenseReader.Close();
                    if (ActivationLicenseProvider.kq(SharedKeyTable, payload, signature))
                        return true;
                    return false;
                }
                catch
                {
                    return false;
                }
            }

            internal bool ParseLicenseData(byte[] licenseBytes)
            {
                try
                {
                    MemoryStream stream = new MemoryStream(licenseBytes);
                    BinaryReader reader = new BinaryReader(stream);
                    stream.Position = 0;
                    byte[] signature = reader.ReadBytes(reader.ReadInt32());
                    byte[] payload = reader.ReadBytes((int)(stream.Length - 4L - signature.Length));
                    reader.Close();
                    string text = Encoding.Unicode.GetString(payload, 0, payload.Length);
                    Entries.Clear();
                    Properties.Clear();
                    string[] parts = text.Split('|');
                    for (int i = 0; i < parts.Length / 2; i++)
                    {
                        string name = parts[i * 2];
                        string value = parts[i * 2 + 1];
                        if (name == null)
                            continue;
                        if (name == ResourceDecryptor.DecryptString(1092))
                            IsTrialAllowed = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1096))
                            IsPerpetual = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1100))
                            Product = DecodeText(value);
                        else if (name == ResourceDecryptor.DecryptString(1104))
                            Edition = DecodeText(value);
                        else if (name == ResourceDecryptor.DecryptString(1108))
                            IsNetworkLicensed = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1112))
                            IsVerified = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1116))
                            IsLocked = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1120))
                            IsExpiryDisabled = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1124))
                            IsOfflineAllowed = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1128))
                            IsHidden = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1132))
                            IsDeveloperEdition = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1136))
                            IsTimeLimited = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1140))
                            IsSeatLimited = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1144))
                            IsSupportIncluded = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1148))
                            IsUpgradeEligible = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1152))
                            Owner = DecodeText(value);
                        else if (name == ResourceDecryptor.DecryptString(1156))
                            IsAutoRenewing = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1160))
                            IsEnterprise = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1164))
                            IsTelemetryEnabled = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1168))
                            IsWatermarked = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1172))
                            Company = DecodeText(value);
                        else if (name == ResourceDecryptor.DecryptString(1176))
                            IsReadOnly = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1180))
                            Seats = ParseInt(value);
                        else if (name == ResourceDecryptor.DecryptString(1184))
                            Customer = DecodeText(value);
                        else if (name == ResourceDecryptor.DecryptString(1188))
                            Days = ParseInt(value);
                        else if (name == ResourceDecryptor.DecryptString(1192))
                            LicenseTier = ParseInt(value);
                        else if (name == ResourceDecryptor.DecryptString(1196))
                            IsRegionLocked = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1200))
                            IsBetaBuild = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1204))
                            BuildNumber = ParseInt(value);
                        else if (name == ResourceDecryptor.DecryptString(1208))
                            IsSigned = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1212))
                            ExpiryDate = ParseDate(value);
                        else if (name == ResourceDecryptor.DecryptString(1216))
                            IsFloating = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1220))
                            MajorVersion = ParseInt(value);
                        else if (name == ResourceDecryptor.DecryptString(1224))
                            IsDemoMode = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1228))
                            MinorVersion = ParseInt(value);
                        else if (name == ResourceDecryptor.DecryptString(1232))
                            IsAddonEnabled = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1236))
                            Revision = ParseInt(value);
                        else if (name == ResourceDecryptor.DecryptString(1240))
                            IsDebugBuild = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1244))
                            MaxDevices = ParseInt(value);
                        else if (name == ResourceDecryptor.DecryptString(1248))
                            IsActive = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1252))
                            IsRemoteAllowed = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1256))
                            IsExportable = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1260))
                            IsCommercial = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1264))
                            IsEducational = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1268))
                            IsNonProfit = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1272))
                            IsGovernment = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1276))
                            IsPartner = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1280))
                            IsReseller = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1284))
                            IsLegacy = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1288))
                            IsPreview = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1292))
                            IsLifetime = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1296))
                            IsMultiSeat = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1300))
                            IsSubscription = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1304))
                            IsMonthly = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1308))
                            IsAnnual = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1312))
                            IsBundled = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1316))
                            KeyHash = DecodeText(value);
                        else if (name == ResourceDecryptor.DecryptString(1320))
                            Salt = DecodeText(value);
                        else if (name == ResourceDecryptor.DecryptString(1324))
                            Signature = DecodeText(value);
                        else if (name == ResourceDecryptor.DecryptString(1328))
                            Nonce = DecodeText(value);
                        else if (name == ResourceDecryptor.DecryptString(1332))
                            Checksum = DecodeText(value);
                        else if (name == ResourceDecryptor.DecryptString(1336))
                            Fingerprint = DecodeText(value);
                        else if (name == ResourceDecryptor.DecryptString(1340))
                            Region = DecodeText(value);
                        else if (name == ResourceDecryptor.DecryptString(1344))
                            Language = DecodeText(value);
                        else if (name == ResourceDecryptor.DecryptString(1348))
                            Channel = DecodeText(value);
                        else if (name == ResourceDecryptor.DecryptString(1352))
                            Platform = DecodeText(value);
                        else if (name == ResourceDecryptor.DecryptString(1356))
                            Token = DecodeText(value);
                        else if (name == ResourceDecryptor.DecryptString(1360))
                            IsCloudBacked = ParseFlag(value);
                        else if (name == ResourceDecryptor.DecryptString(1364))
                            Priority = ParseInt(value);
                        else if (name == ResourceDecryptor.DecryptString(1368))
                            Alias = DecodeText(value);
                        else if (name == ResourceDecryptor.DecryptString(1372))
                            Label = DecodeText(value);
                        else if (name == ResourceDecryptor.DecryptString(1376))
                        {
                            string[] properties = DecodeText(value).Split('|');
                            for (int k = 0; k < properties.Length / 2; k++)
                                Properties.Add(properties[k * 2].Replace(ResourceDecryptor.DecryptString(1380), ResourceDecryptor.DecryptString(1016)), properties[k * 2 + 1].Replace(ResourceDecryptor.DecryptString(1380), ResourceDecryptor.DecryptString(1016)));
                        }
                    }
                    if (IsBetaBuild || IsSigned || IsFloating || IsDemoMode || IsAddonEnabled || IsDebugBuild)
                        IsActive = false;
                }
                catch
                {
                    return false;
                }
                return true;
            }

            internal bool ParseFlag(string value) => value == ResourceDecryptor.DecryptString(612);

            internal int ParseInt(string value) => Convert.ToInt32(value);

            internal string DecodeText(string value)
            {
                if (value.Length == 0)
                    return "";
                byte[] bytes = Convert.FromBase64String(value);
                return Encoding.Unicode.GetString(bytes, 0, bytes.Length).Trim();
            }

            internal DateTime ParseDate(string value)
            {
                string year = value.Substring(0, 4);
                string month = value.Substring(4, 2);
                string day = value.Substring(6, 2);
                return new DateTime(Convert.ToInt32(year), Convert.ToInt32(month), Convert.ToInt32(day));
            }

            static LicenseData3()
            {
            }

            internal static bool AlwaysTrue() => true;

            internal static bool AlwaysFalse() => false;
        }
        internal class ActivationClient
        {
            private object client;

            public ActivationClient(string url)
            {
                client = new ActivationServiceProxy(url);
            }

            public byte[] Activate2(byte[] request) => ((ActivationServiceProxy)client).Activate(request);
        }

        [GeneratedCode("wsdl", "2.0.50727.42")]
        [DebuggerStepThrough]
        [WebServiceBinding(Name = "ActivationServiceSoap", Namespace = "http://tempuri.org/")]
        [DesignerCategory("code")]
        internal partial class ActivationServiceProxy : SoapHttpClientProtocol
        {
            private SendOrPostCallback activateCompletedCallback;

            private ActivationOptions activationOptions;

            public ActivationServiceProxy(string url)
            {
                Url = url;
            }
        }
    }
}
