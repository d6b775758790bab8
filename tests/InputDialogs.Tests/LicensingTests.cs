using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Configuration;
using Licensing;
using MY;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace InputDialogs.Tests
{
    public class LicensingTests
    {
        private static readonly string LicenseFile = ActivationLicenseProvider.BuildLicensePath(App.Security.ResourceDecryptor.DecryptString(680));

        private static ActivationStatus Validate()
        {
            System.ComponentModel.License license = new ActivationLicenseProvider().GetLicense(null, typeof(CADApplication), null, true);
            Assert.NotNull(license);
            return LicenseAccess.LicenseFacade.GetLicenseType();
        }

        [Fact]
        public void NoLicenseFileReadsDeniedAndRandomBytesReadFailed()
        {
            File.Delete(LicenseFile);
            Assert.Equal(ActivationStatus.Denied, Validate());
            Assert.False(Mb.ApplicationEvents.GetLicense().GetIsValid());
            byte[] noise = new byte[300];
            new Random(7).NextBytes(noise);
            File.WriteAllBytes(LicenseFile, noise);
            try
            {
                Assert.Equal(ActivationStatus.Failed, Validate());
                Assert.False(ActivationLicenseProvider.IsLicenseValid);
            }
            finally
            {
                File.Delete(LicenseFile);
            }
        }

        [Fact]
        public void LicenseDataWrittenIsReadBackThroughTheStores()
        {
            string value = "v" + Guid.NewGuid().ToString("N");
            new LicenseState().WriteLicenseData(value);
            Assert.Equal(value, new LicenseState().ReadLicenseData());
        }

        [Fact]
        public void UsageRecordRoundTripsEncryptedAndNeedsTheKey()
        {
            byte[] key = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray(), iv = new byte[16];
            var record = new ActivationLicenseProvider.LicenseData2 { nr = 3, ns = 9, nv = "data", nx = "ids", ny = "eQ==", nn = new DateTime(2026, 1, 2) };
            string text = record.of(key, iv);
            Assert.DoesNotContain("data", Encoding.UTF8.GetString(Convert.FromBase64String(text)));
            var loaded = new ActivationLicenseProvider.LicenseData2();
            loaded.oa(text, key, iv);
            Assert.Equal((record.nt, 3, 9, "data", "ids", "eQ==", record.nn, record.no), (loaded.nt, loaded.nr, loaded.ns, loaded.nv, loaded.nx, loaded.ny, loaded.nn, loaded.no));
            Assert.ThrowsAny<Exception>(() => new ActivationLicenseProvider.LicenseData2().oa(text, new byte[32], iv));
        }

        [Fact]
        public void MachineCodesHaveSixGroupsInTheFlagOrder()
        {
            string all = ActivationLicenseProvider.kj(true, true, true, true, true, true, true);
            Assert.Matches("^[0-9A-F]{4}(-[0-9A-F]{4}){5}$", all);
            Assert.Equal(all.Replace("-", ""), ActivationLicenseProvider.kj(true, true, true, true, true, true, false));
            // 5th flag → group 0, 1st → 1, 2nd → 2, 3rd → 3, 4th → 4, 6th → 5.
            string[] groups = all.Split('-');
            string timeOnly = string.Join("-", groups[0], "0000", "0000", "0000", "0000", "0000");
            Assert.Equal(timeOnly, ActivationLicenseProvider.kj(false, false, false, false, true, false, true));
            Assert.Equal(groups[1], ActivationLicenseProvider.kj(true, false, false, false, false, false, true).Split('-')[1]);
            Assert.Equal(groups[5], ActivationLicenseProvider.kj(false, false, false, false, false, true, true).Split('-')[5]);
            Assert.True(ActivationLicenseProvider.le(groups[2]));
            Assert.True(ActivationLicenseProvider.lm(groups[4]));
            Assert.False(ActivationLicenseProvider.le("XYZW"));
        }

        [Fact]
        public void LicenseKeyMatchesThisMachineWithinItsTier()
        {
            var license = new ActivationLicenseProvider.LicenseData3 { IsDeveloperEdition = true, IsTimeLimited = true, IsSeatLimited = true };
            string code = ActivationLicenseProvider.kj(true, false, false, false, true, true, true);
            bool dev = false, renew = false, ent = false, hidden = false, time = false, seat = false;
            license.Customer = code;
            Assert.True(ActivationLicenseProvider.CheckLicenseKey(0, license, ref dev, ref renew, ref ent, ref hidden, ref time, ref seat));
            Assert.True(dev && time && seat);
            // One checked group of another machine: refused at tier 0, taken at tier 1.
            license.Customer = "ZZZZ" + code.Substring(4);
            license.LicenseTier = 0;
            Assert.False(ActivationLicenseProvider.CheckLicenseKey(0, license, ref dev, ref renew, ref ent, ref hidden, ref time, ref seat));
            Assert.False(time);
            license.LicenseTier = 1;
            Assert.True(ActivationLicenseProvider.CheckLicenseKey(1, license, ref dev, ref renew, ref ent, ref hidden, ref time, ref seat));
            // A group whose flag is off is not compared.
            license.IsTimeLimited = false;
            license.LicenseTier = 0;
            Assert.True(ActivationLicenseProvider.CheckLicenseKey(0, license, ref dev, ref renew, ref ent, ref hidden, ref time, ref seat));
        }

        [Fact]
        public void SignatureCheckAgreesWithRsa()
        {
            Assert.False(ActivationLicenseProvider.kq(null, new byte[1], new byte[128]));
            using (RSA rsa = RSA.Create())
            {
                rsa.KeySize = 1024;
                byte[] payload = Encoding.Unicode.GetBytes("licence payload");
                byte[] signature = rsa.SignData(payload, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
                var table = new ActivationLicenseProvider.KeyTable(1024);
                table.ImportParameters(rsa.ExportParameters(false));
                Assert.True(ActivationLicenseProvider.kq(table, payload, signature));
                Assert.False(ActivationLicenseProvider.kq(table, Encoding.Unicode.GetBytes("licence payloaD"), signature));
                signature[5] ^= 1;
                Assert.False(ActivationLicenseProvider.kq(table, payload, signature));
                RSAParameters exported = table.ExportParameters(false);
                Assert.Equal(rsa.ExportParameters(false).Modulus, exported.Modulus);
            }
        }
    }
}
