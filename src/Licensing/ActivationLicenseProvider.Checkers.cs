using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Web.Services.Protocols;
using System.Xml;
using App.Security;
using MY;
using O9;
using c;

namespace Licensing
{
    internal partial class ActivationLicenseProvider : LicenseProvider
    {
        internal partial class KeyTable : RSA
        {
            private const int KeyTypePublic = 1;

            private const int KeyTypePrivate = 2;

            internal int KeySizeBytes;

            internal static byte[] FixedBytes;

            internal BigNumber Modulus;

            internal BigNumber Exponent;

            internal BigNumber PrimeP;

            internal BigNumber PrimeQ;

            internal BigNumber ExponentP;

            internal BigNumber ExponentQ;

            internal BigNumber CrtCoefficient;

            internal BigNumber PrivateExponent;

            public KeyTable()
            {
                KeySizeBytes = 256;
            }

            public KeyTable(int keySizeBits)
            {
                KeySizeBytes = keySizeBits / 8;
            }

            public override void FromXmlString(string xmlString)
            {
                StringReader stringReader = new StringReader(xmlString);
                XmlTextReader xmlTextReader = new XmlTextReader(stringReader);
                PrivateExponent = null;
                Modulus = Exponent = PrimeP = PrimeQ = ExponentP = ExponentQ = CrtCoefficient = null;
                while (true)
                {
                    switch (xmlTextReader.MoveToContent())
                    {
                        case XmlNodeType.None:
                            return;
                        case XmlNodeType.Element:
                        {
                            string name = xmlTextReader.Name;
                            if (yDK(xmlTextReader, name, ResourceDecryptor.DecryptString(1388), ref Modulus))
                            {
                                continue;
                            }
                            if (yDK(xmlTextReader, name, ResourceDecryptor.DecryptString(1392), ref Exponent))
                            {
                                continue;
                            }
                            if (yDK(xmlTextReader, name, ResourceDecryptor.DecryptString(1396), ref PrimeP))
                            {
                                continue;
                            }
                            if (yDK(xmlTextReader, name, ResourceDecryptor.DecryptString(1400), ref PrimeQ))
                            {
                                continue;
                            }
                            if (yDK(xmlTextReader, name, ResourceDecryptor.DecryptString(1404), ref ExponentP))
                            {
                                continue;
                            }
                            if (yDK(xmlTextReader, name, ResourceDecryptor.DecryptString(1408), ref ExponentQ))
                            {
                                continue;
                            }
                            if (yDK(xmlTextReader, name, ResourceDecryptor.DecryptString(1412), ref CrtCoefficient))
                            {
                                continue;
                            }
                            if (yDK(xmlTextReader, name, ResourceDecryptor.DecryptString(980), ref PrivateExponent))
                            {
                                continue;
                            }
                            xmlTextReader.ReadString();
                            continue;
                        }
                        case XmlNodeType.EndElement:
                            xmlTextReader.ReadEndElement();
                            break;
                        default:
                            throw new ArgumentException();
                    }
                }
            }

            public override void ImportParameters(RSAParameters parameters)
            {
                Modulus = new BigNumber(parameters.Modulus);
                Exponent = new BigNumber(parameters.Exponent);
                PrimeP = ((!object.ReferenceEquals(parameters.P, null)) ? new BigNumber(parameters.P) : null);
                PrimeQ = ((!object.ReferenceEquals(parameters.Q, null)) ? new BigNumber(parameters.Q) : null);
                ExponentP = ((!object.ReferenceEquals(parameters.DP, null)) ? new BigNumber(parameters.DP) : null);
                ExponentQ = ((!object.ReferenceEquals(parameters.DQ, null)) ? new BigNumber(parameters.DQ) : null);
                CrtCoefficient = ((!object.ReferenceEquals(parameters.InverseQ, null)) ? new BigNumber(parameters.InverseQ) : null);
                PrivateExponent = ((!object.ReferenceEquals(parameters.D, null)) ? new BigNumber(parameters.D) : null);
            }

            public override RSAParameters ExportParameters(bool includePrivateParameters)
            {
                return new RSAParameters
                {
                    Modulus = Modulus.MDa(),
                    Exponent = Exponent.MDa(),
                    P = (includePrivateParameters ? PrimeP.MDa() : null),
                    Q = (includePrivateParameters ? PrimeQ.MDa() : null),
                    DP = (includePrivateParameters ? ExponentP.MDa() : null),
                    DQ = (includePrivateParameters ? ExponentQ.MDa() : null),
                    InverseQ = (includePrivateParameters ? CrtCoefficient.MDa() : null),
                    D = (includePrivateParameters ? PrivateExponent.MDa() : null)
                };
            }

            public byte[] RawPublicTransform(byte[] input)
            {
                if (checked(input.Length != KeySizeBytes))
                {
                    throw new ArgumentException(ResourceDecryptor.DecryptString(1416));
                }
                if (object.ReferenceEquals(Modulus, null))
                {
                    throw new ArgumentException(ResourceDecryptor.DecryptString(1420));
                }
                BigNumber number = new BigNumber(input);
                if (number >= Modulus)
                {
                    throw new ArgumentException(ResourceDecryptor.DecryptString(1424));
                }
                number = number.tDO(Exponent, Modulus);
                byte[] result = number.MDa();
                return xDc(result, KeySizeBytes);
            }
        }

        internal partial class ActivationServiceProxy : System.Web.Services.Protocols.SoapHttpClientProtocol
        {

            [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Activate", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
            [return: System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
            public byte[] Activate([System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] license)
            {
                return ((byte[])(this.Invoke(ResourceDecryptor.DecryptString(1384), new object[] {
                                license })[0]));
            }

            public System.IAsyncResult BeginActivate(byte[] license, System.AsyncCallback callback, object asyncState)
            {
                return this.BeginInvoke(ResourceDecryptor.DecryptString(1384), new object[] {
                                license }, callback, asyncState);
            }

            public byte[] EndActivate(System.IAsyncResult asyncResult)
            {
                object[] results = this.EndInvoke(asyncResult);
                return ((byte[])(results[0]));
            }

            public void ActivateAsync(byte[] license)
            {
                this.ActivateAsyncWithState(license, null);
            }

            public void ActivateAsyncWithState(byte[] license, object userState)
            {
                if ((this.activateCompletedCallback == null))
                {
                    this.activateCompletedCallback = new System.Threading.SendOrPostCallback(this.OnActivateOperationCompleted);
                }
                this.InvokeAsync(ResourceDecryptor.DecryptString(1384), new object[] {
                                license }, this.activateCompletedCallback, userState);
            }

            private void OnActivateOperationCompleted(object arg)
            {
                if ((this.activationOptions != null))
                {
                    InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                    this.activationOptions(this, new ActivateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
                }
            }

            public event ActivationOptions ActivateCompleted
            {
                add
                {
                    ActivationOptions current = this.activationOptions;
                    ActivationOptions previous;
                    do
                    {
                        previous = current;
                        ActivationOptions combined = ((ActivationOptions)(System.Delegate.Combine(previous, value)));
                        current = System.Threading.Interlocked.CompareExchange(ref this.activationOptions, combined, previous);
                    }
                    while ((current != previous));
                }
                remove
                {
                    ActivationOptions current = this.activationOptions;
                    ActivationOptions previous;
                    do
                    {
                        previous = current;
                        ActivationOptions combined = ((ActivationOptions)(System.Delegate.Remove(previous, value)));
                        current = System.Threading.Interlocked.CompareExchange(ref this.activationOptions, combined, previous);
                    }
                    while ((current != previous));
                }
            }

            public void CancelActivateAsync(object userState)
            {
                this.CancelAsync(userState);
            }
        }
        [System.CodeDom.Compiler.GeneratedCode("wsdl", "2.0.50727.42")]
        [System.Diagnostics.DebuggerStepThrough()]
        [System.ComponentModel.DesignerCategory("code")]
        internal class ActivateCompletedEventArgs : AsyncCompletedEventArgs
        {
            private System.Object[] results;

            internal ActivateCompletedEventArgs(System.Object[] results, System.Exception exception, bool cancelled, System.Object userState) :
                base(exception, cancelled, userState)
            {
                this.results = results;
            }

            [System.Runtime.CompilerServices.SpecialName()]
            public byte[] GetResult()
            {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
        [LicenseProvider(typeof(ActivationLicenseProvider))]
        private class LicenseValidator
        {
            private void ValidateLicense()
            {
                LicenseManager.Validate(Type.GetTypeFromHandle(TypeHandleResolver.e53w34m968awCm9P85taUZe(33554473)));
            }

        }
        
        private class DeniedLicense : License
        {
            private object owner;

            private string key;

            public override string LicenseKey
            {
                get
                {
                    return key;
                }
            }

            public DeniedLicense(object owner, string key)
            {
                this.owner = owner;
                this.key = key;
            }

            public override void Dispose()
            {
            }
        }
        private class HeartbeatTimer2
        {
            internal static Timer LicenseTimer;

            private static bool handled;

            private static object syncLock;

            static HeartbeatTimer2()
            {
                handled = false;
                syncLock = new object();
            }

            internal static void OnTimerTick(object state)
            {
                bool lockTaken = false;
                object obj = default(object);
                while (true)
                {
                    try
                    {
                        Monitor.Enter(obj = syncLock, ref lockTaken);
                        if (!handled && IsTrialExpired)
                        {
                            handled = true;
                            RefreshLicense(true);
                            DisposeTimer();
                        }
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit(obj);
                        }
                    }
                    break;
                }
            }

            public static void DisposeTimer()
            {
                if (LicenseTimer != null)
                {
                    LicenseTimer.Dispose();
                }
                LicenseTimer = null;
            }
        }
        private class ExpiryChecker
        {
            internal static ExpiryChecker Instance;

            internal Timer Timer;

            private LicenseData3 licenseData;

            private LicenseData2 licenseState;

            internal LicenseTimerHolder Counter;

            private bool counted;

            private Type licenseType;

            private byte[] primaryData = new byte[0];

            private byte[] secondaryData = new byte[0];

            static ExpiryChecker()
            {
            }

            public ExpiryChecker(LicenseData3 licenseData, LicenseData2 licenseState, Type licenseType, byte[] primaryData, byte[] secondaryData)
            {
                this.licenseData = licenseData;
                this.licenseState = licenseState;
                this.licenseType = licenseType;
                this.primaryData = primaryData;
                this.secondaryData = secondaryData;
            }

            public void ReleaseInstance()
            {
                if (Timer != null)
                {
                    Timer.Dispose();
                }
                Instance = null;
            }

            internal void OnUsageTick(object state)
            {
                bool lockTaken = false;
                object obj = default(object);
                string text;
                while (true)
                {
                    try
                    {
                        Monitor.Enter(obj = SyncRoot, ref lockTaken);
                        licenseState.nr++;
                        Mb.ApplicationEvents.LsZ().Executions = licenseState.nr;
                        WriteLicenseStores(ref licenseState, licenseType, true, null);
                        if (licenseState.nr >= licenseData.Revision)
                        {
                            if (!counted)
                            {
                                Counter.Count++;
                                counted = true;
                            }
                            if ((licenseData.IsRemoteAllowed && Counter.Threshold <= Counter.Count) || (!licenseData.IsRemoteAllowed && Counter.Count > 0))
                            {
                                if (licenseData != null && licenseData.IsUpgradeEligible)
                                {
                                    Mb.ApplicationEvents.LsZ().SetPrimaryLicenseType(ActivationStatus.NotifyLogServer);
                                }
                                else
                                {
                                    Mb.ApplicationEvents.LsZ().SetPrimaryLicenseType(ActivationStatus.NotifyLogLocal);
                                }
                                if (Mb.ApplicationEvents.LsZ().GetCertificate() == StorageKind.HDD)
                                {
                                    Mb.ApplicationEvents.LsZ().SetSecondaryLicenseType(Mb.ApplicationEvents.LsZ().GetEffectiveLicenseType());
                                }
                                if (Mb.ApplicationEvents.LsZ().GetCertificate() == StorageKind.ExternalAssembly)
                                {
                                    Mb.ApplicationEvents.LsZ().SetFallbackLicenseType(Mb.ApplicationEvents.LsZ().GetEffectiveLicenseType());
                                }
                                Timer.Dispose();
                                if (licenseData.IsLifetime)
                                {
                                    int num = licenseData.Revision - licenseState.nr;
                                    if (num < 0)
                                    {
                                        num = 0;
                                    }
                                    text = licenseData.Fingerprint;
                                    text = text.Replace(MessageTemplates.mw, licenseState.nr.ToString());
                                    text = text.Replace(MessageTemplates.mx, licenseData.Revision.ToString());
                                    text = text.Replace(MessageTemplates.mo, num.ToString());
                                    if (licenseData.IsEducational)
                                    {
                                        if (IsLicenseValid)
                                        {
                                            RefreshTimer.RestartTimer = new Timer(new RefreshTimer().OnTick, null, ErrorCode, 30000);
                                        }
                                        try
                                        {
                                            EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    ShowMessage(text);
                                }
                                if (licenseData.IsEducational)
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
                        }
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit(obj);
                        }
                    }
                    break;
                }
            }
        }

        private class LicenseTimerHolder
        {
            internal int Threshold;

            internal int Count = 0;
        }

        private class ServiceChecker
        {
            internal static ServiceChecker Instance;

            internal Timer Timer;

            internal LicenseTimerHolder Counter;

            private bool counted;

            private LicenseData3 licenseData;

            private Assembly assembly;

            public ServiceChecker(LicenseData3 licenseData, Assembly assembly)
            {
                this.assembly = assembly;
                this.licenseData = licenseData;
            }

            public void ReleaseInstance()
            {
                if (Timer != null)
                {
                    Timer.Dispose();
                }
                Instance = null;
            }

            internal void OnExpiryTick(object state)
            {
                try
                {
                    Timer.Dispose();
                }
                catch
                {
                }
                if (!counted)
                {
                    Counter.Count++;
                    counted = true;
                }
                try
                {
                    if ((licenseData.IsRemoteAllowed && Counter.Threshold <= Counter.Count) || (!licenseData.IsRemoteAllowed && Counter.Count > 0))
                    {
                        if (licenseData != null && licenseData.IsUpgradeEligible)
                        {
                            Mb.ApplicationEvents.LsZ().SetPrimaryLicenseType(ActivationStatus.NotifyLogServer);
                        }
                        else
                        {
                            Mb.ApplicationEvents.LsZ().SetPrimaryLicenseType(ActivationStatus.NotifyLogLocal);
                        }
                        if (Mb.ApplicationEvents.LsZ().GetCertificate() == StorageKind.HDD)
                        {
                            Mb.ApplicationEvents.LsZ().SetSecondaryLicenseType(Mb.ApplicationEvents.LsZ().GetEffectiveLicenseType());
                        }
                        if (Mb.ApplicationEvents.LsZ().GetCertificate() == StorageKind.ExternalAssembly)
                        {
                            Mb.ApplicationEvents.LsZ().SetFallbackLicenseType(Mb.ApplicationEvents.LsZ().GetEffectiveLicenseType());
                        }
                        if (licenseData.IsBundled)
                        {
                            if (licenseData.IsEducational)
                            {
                                if (IsLicenseValid)
                                {
                                    RefreshTimer.RestartTimer = new Timer(new RefreshTimer().OnTick, null, ErrorCode, 30000);
                                }
                                try
                                {
                                    EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
                                }
                                catch
                                {
                                }
                            }
                            string message = licenseData.Token;
                            ShowMessage(message);
                        }
                        if (licenseData.IsEducational)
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
                }
                catch
                {
                }
            }

            static ServiceChecker()
            {
                Instance = null;
            }
        }

        private class RefreshTimer
        {
            internal static Timer RestartTimer;

            internal void OnTick(object state)
            {
                RestartTimer.Dispose();
                try
                {
                    TerminateProcess(GetCurrentProcess(), 1);
                }
                catch
                {
                }
            }
        }

        private class RefreshChecker
        {
            internal static RefreshChecker Instance;

            internal Timer Timer;

            internal LicenseTimerHolder Counter;

            private bool counted;

            private LicenseData3 licenseData;

            private LicenseData2 licenseState;

            private Type licenseType;

            private byte[] primaryData = new byte[0];

            private byte[] secondaryData = new byte[0];

            static RefreshChecker()
            {
            }

            public RefreshChecker(LicenseData3 licenseData, LicenseData2 licenseState, Type licenseType, byte[] primaryData, byte[] secondaryData)
            {
                this.licenseData = licenseData;
                this.licenseState = licenseState;
                this.licenseType = licenseType;
                this.primaryData = primaryData;
                this.secondaryData = secondaryData;
            }

            public void ReleaseInstance()
            {
                if (Timer != null)
                {
                    Timer.Dispose();
                }
                Instance = null;
            }

            internal void OnDateTick(object state)
            {
                lock (SyncRoot)
                {
                    if (DateTime.Compare(DateTime.Now, licenseState.nn) >= 0)
                    {
                        licenseState.nn = DateTime.Now;
                        WriteLicenseStores(ref licenseState, licenseType, true, null);
                    }
                    if (licenseState.nn >= licenseData.ExpiryDate)
                    {
                        if (!counted)
                        {
                            Counter.Count++;
                            counted = true;
                        }
                        if ((licenseData.IsRemoteAllowed && Counter.Threshold <= Counter.Count) || (!licenseData.IsRemoteAllowed && Counter.Count > 0))
                        {
                            try
                            {
                                if (licenseData != null && licenseData.IsUpgradeEligible)
                                {
                                    Mb.ApplicationEvents.LsZ().SetPrimaryLicenseType(ActivationStatus.NotifyLogServer);
                                }
                                else
                                {
                                    Mb.ApplicationEvents.LsZ().SetPrimaryLicenseType(ActivationStatus.NotifyLogLocal);
                                }
                                if (Mb.ApplicationEvents.LsZ().GetCertificate() == StorageKind.HDD)
                                {
                                    Mb.ApplicationEvents.LsZ().SetSecondaryLicenseType(Mb.ApplicationEvents.LsZ().GetEffectiveLicenseType());
                                }
                                if (Mb.ApplicationEvents.LsZ().GetCertificate() == StorageKind.ExternalAssembly)
                                {
                                    Mb.ApplicationEvents.LsZ().SetFallbackLicenseType(Mb.ApplicationEvents.LsZ().GetEffectiveLicenseType());
                                }
                                Timer.Dispose();
                                if (licenseData.IsPartner)
                                {
                                    string text = licenseData.Salt;
                                    text = text.Replace(MessageTemplates.mq, licenseData.ExpiryDate.ToString());
                                    text = text.Replace(MessageTemplates.mr, DateTime.Now.ToString());
                                    if (licenseData.IsEducational)
                                    {
                                        if (IsLicenseValid)
                                        {
                                            RefreshTimer.RestartTimer = new Timer(new RefreshTimer().OnTick, null, ErrorCode, 30000);
                                        }
                                        try
                                        {
                                            EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    ShowMessage(text);
                                }
                                if (licenseData.IsEducational)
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
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }

        private class ServiceMonitor
        {
            internal static ServiceMonitor Instance;

            internal Timer Timer;

            private LicenseData3 licenseData;

            private LicenseData2 licenseState;

            internal LicenseTimerHolder Counter;

            private bool counted;

            private Type licenseType;

            private byte[] primaryData = new byte[0];

            private byte[] secondaryData = new byte[0];

            static ServiceMonitor()
            {
            }

            public ServiceMonitor(LicenseData3 licenseData, LicenseData2 licenseState, Type licenseType, byte[] primaryData, byte[] secondaryData)
            {
                this.licenseData = licenseData;
                this.licenseState = licenseState;
                this.licenseType = licenseType;
                this.primaryData = primaryData;
                this.secondaryData = secondaryData;
            }

            public void ReleaseInstance()
            {
                if (Timer != null)
                {
                    Timer.Dispose();
                }
                Instance = null;
            }

            internal void OnDayTick(object state)
            {
                lock (SyncRoot)
                {
                    int usedDays = licenseState.ns;
                    if (usedDays != licenseState.ns + Math.Abs(DateTime.Now.Subtract(licenseState.no).Days))
                    {
                        if (DateTime.Now.CompareTo(licenseState.no) > 0)
                        {
                            licenseState.ns += Math.Abs(DateTime.Now.Subtract(licenseState.no).Days);
                        }
                        DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                        licenseState.no = today;
                        Mb.ApplicationEvents.LsZ().ExpirationDays = licenseState.ns;
                        WriteLicenseStores(ref licenseState, licenseType, true, null);
                    }
                    if (licenseState.ns > licenseData.BuildNumber)
                    {
                        if (!counted)
                        {
                            Counter.Count++;
                            counted = true;
                        }
                        if ((licenseData.IsRemoteAllowed && Counter.Threshold <= Counter.Count) || (!licenseData.IsRemoteAllowed && Counter.Count > 0))
                        {
                            try
                            {
                                if (licenseData != null && licenseData.IsUpgradeEligible)
                                {
                                    Mb.ApplicationEvents.LsZ().SetPrimaryLicenseType(ActivationStatus.NotifyLogServer);
                                }
                                else
                                {
                                    Mb.ApplicationEvents.LsZ().SetPrimaryLicenseType(ActivationStatus.NotifyLogLocal);
                                }
                                if (Mb.ApplicationEvents.LsZ().GetCertificate() == StorageKind.HDD)
                                {
                                    Mb.ApplicationEvents.LsZ().SetSecondaryLicenseType(Mb.ApplicationEvents.LsZ().GetEffectiveLicenseType());
                                }
                                if (Mb.ApplicationEvents.LsZ().GetCertificate() == StorageKind.ExternalAssembly)
                                {
                                    Mb.ApplicationEvents.LsZ().SetFallbackLicenseType(Mb.ApplicationEvents.LsZ().GetEffectiveLicenseType());
                                }
                                Timer.Dispose();
                                if (licenseData.IsGovernment)
                                {
                                    int remaining = licenseData.BuildNumber - licenseState.ns;
                                    if (remaining < 0)
                                    {
                                        remaining = 0;
                                    }
                                    string text = licenseData.KeyHash;
                                    text = text.Replace(MessageTemplates.mm, licenseState.ns.ToString());
                                    text = text.Replace(MessageTemplates.mp, licenseData.BuildNumber.ToString());
                                    text = text.Replace(MessageTemplates.mn, remaining.ToString());
                                    if (licenseData.IsEducational)
                                    {
                                        if (IsLicenseValid)
                                        {
                                            RefreshTimer.RestartTimer = new Timer(new RefreshTimer().OnTick, null, ErrorCode, 30000);
                                        }
                                        try
                                        {
                                            EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    ShowMessage(text);
                                }
                                if (licenseData.IsEducational)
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
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }

        internal class LicenseSession
        {
            internal static LicenseSession Instance;

            internal Timer CheckTimer;

            private ulong sessionId;

            private byte[] payload;

            private int timeoutSeconds;

            private string serviceUrl;

            private DateTime lastConfirmed;

            private Guid clientId;

            private int interval;

            private LicenseData3 licenseData;

            static LicenseSession()
            {
            }

            internal static void HandleLicenseState(LicenseData3 licenseData)
            {
                if (licenseData.IsAnnual)
                {
                    string message = licenseData.Channel;
                    if (licenseData.IsEducational)
                    {
                        if (IsLicenseValid)
                        {
                            RefreshTimer.RestartTimer = new Timer(new RefreshTimer().OnTick, null, ErrorCode, 30000);
                        }
                        try
                        {
                            EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
                        }
                        catch
                        {
                        }
                    }
                    ShowMessage(message);
                }
                if (licenseData.IsEducational)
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

            public LicenseSession(ulong sessionId, byte[] payload, Guid clientId, int timeoutSeconds, string serviceUrl, int interval, LicenseData3 licenseData)
            {
                this.sessionId = sessionId;
                this.payload = payload;
                this.clientId = clientId;
                this.timeoutSeconds = timeoutSeconds;
                this.serviceUrl = serviceUrl;
                this.interval = interval;
                this.licenseData = licenseData;
                lastConfirmed = DateTime.Now;
            }

            public void StopTimer()
            {
                if (CheckTimer != null)
                {
                    try
                    {
                        CheckTimer.Change(-1, -1);
                        CheckTimer.Dispose();
                        CheckTimer = null;
                    }
                    catch
                    {
                    }
                }
                Instance = null;
            }

            internal void OnCheckTimer(object state)
            {
                if ((DateTime.Now - lastConfirmed).TotalSeconds > (double)timeoutSeconds)
                {
                    if (Mb.ApplicationEvents.LsZ().useOverride)
                    {
                        Mb.ApplicationEvents.LsZ().overrideType = ActivationStatus.NotifyLogServerLoopArgLose;
                    }
                    else
                    {
                        if (Mb.ApplicationEvents.LsZ().GetCertificate() == StorageKind.HDD)
                        {
                            Mb.ApplicationEvents.LsZ().SetSecondaryLicenseType(ActivationStatus.NotifyLogServerLoopArgLose);
                        }
                        if (Mb.ApplicationEvents.LsZ().GetCertificate() == StorageKind.ExternalAssembly)
                        {
                            Mb.ApplicationEvents.LsZ().SetFallbackLicenseType(ActivationStatus.NotifyLogServerLoopArgLose);
                        }
                    }
                    StopTimer();
                    Mb.ApplicationEvents.Lsm();
                    HandleLicenseState(licenseData);
                }
                else
                {
                    try
                    {
                        byte[] bytes = BitConverter.GetBytes(sessionId);
                        RandomNumberGenerator random = RandomNumberGenerator.Create();
                        byte[] array = new byte[8];
                        random.GetBytes(array);
                        byte[] array2 = new byte[33 + payload.Length];
                        array2[0] = 1;
                        Array.Copy(bytes, 0, array2, 1, 8);
                        Array.Copy(array, 0, array2, 9, 8);
                        Array.Copy(clientId.ToByteArray(), 0, array2, 17, 16);
                        Array.Copy(payload, 0, array2, 33, payload.Length);
                        ActivationClient client = new ActivationClient(serviceUrl);
                        byte[] array3 = client.Activate2(array2);
                        if (array3 != null && array3.Length >= 8)
                        {
                            byte[] decrypted = new byte[0];
                            SymmetricAlgorithm tripleDES = ResourceDecryptor.ec();
                            tripleDES.Mode = CipherMode.CBC;
                            ICryptoTransform transform = tripleDES.CreateDecryptor(EncryptionKey, EncryptionIV);
                            MemoryStream memoryStream = new MemoryStream();
                            CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
                            cryptoStream.Write(array3, 0, array3.Length);
                            cryptoStream.FlushFinalBlock();
                            decrypted = memoryStream.ToArray();
                            memoryStream.Close();
                            cryptoStream.Close();
                            if (decrypted != null && decrypted.Length == 8 && MatchBytesAt(decrypted, array, 0, 0, 8))
                            {
                                lastConfirmed = DateTime.Now;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        internal class ActivationSession
        {
            internal string SessionKey = Guid.NewGuid().ToString();

            internal Timer Timer;

            private ulong sessionId;

            private byte[] payload;

            private int timeoutSeconds;

            private string serviceUrl;

            private DateTime lastConfirmed;

            private Guid clientId;

            private int interval;

            private IByteTransformService service;

            private LicenseData3 licenseData;

            private ChannelFactory<IByteTransformService> factory;

            internal NetTcpBinding NetBinding;

            internal NetworkCredential Credential;

            internal string EndpointUrl;

            private bool connecting = false;

            private static Dictionary<string, ActivationSession> sessions;

            private static void HandleLicenseLost(LicenseData3 licenseData)
            {
                LicenseSession.HandleLicenseState(licenseData);
            }

            internal static void StopAllTimers()
            {
                lock (sessions)
                {
                    foreach (KeyValuePair<string, ActivationSession> item in sessions)
                    {
                        item.Value.StopTimer();
                    }
                }
            }

            internal static void StopSession(string key)
            {
                lock (sessions)
                {
                    if (sessions.ContainsKey(key))
                    {
                        sessions[key].StopTimer();
                    }
                }
            }

            internal static int Count()
            {
                return sessions.Count;
            }

            internal static void CloseAll()
            {
                lock (sessions)
                {
                    foreach (KeyValuePair<string, ActivationSession> item in sessions)
                    {
                        item.Value.CloseChannel();
                    }
                    sessions.Clear();
                }
            }

            internal static void CloseSession(string key)
            {
                lock (sessions)
                {
                    if (sessions.ContainsKey(key))
                    {
                        sessions[key].CloseChannel();
                        sessions.Remove(key);
                    }
                }
            }

            internal static void Clear()
            {
                lock (sessions)
                {
                    sessions.Clear();
                }
            }

            internal static void Register(string key, ActivationSession session)
            {
                sessions.Add(key, session);
            }

            static ActivationSession()
            {
                sessions = new Dictionary<string, ActivationSession>();
            }

            public ActivationSession(ulong sessionId, byte[] payload, Guid clientId, int timeoutSeconds, string serviceUrl, int interval, LicenseData3 licenseData, IByteTransformService service, ChannelFactory<IByteTransformService> factory)
            {
                this.sessionId = sessionId;
                this.payload = payload;
                this.clientId = clientId;
                this.timeoutSeconds = timeoutSeconds;
                this.serviceUrl = serviceUrl;
                this.interval = interval;
                this.licenseData = licenseData;
                this.service = service;
                lastConfirmed = DateTime.Now;
                this.factory = factory;
            }

            public void StopTimer()
            {
                if (Timer != null)
                {
                    try
                    {
                        Timer.Change(-1, -1);
                        Timer.Dispose();
                        Timer = null;
                    }
                    catch
                    {
                    }
                }
            }

            internal void CloseChannel()
            {
                IChannel channel = null;
                try
                {
                    try
                    {
                        channel = service as IChannel;
                        if (channel != null)
                        {
                            if (channel.State != CommunicationState.Faulted)
                            {
                                channel.Close();
                            }
                            else
                            {
                                channel.Abort();
                            }
                        }
                    }
                    catch
                    {
                        if (channel != null)
                        {
                            channel.Abort();
                        }
                    }
                }
                catch
                {
                }
                finally
                {
                    service = null;
                }
            }

            internal void Connect()
            {
                connecting = true;
                try
                {
                    service = factory.CreateChannel();
                }
                catch
                {
                    try
                    {
                        ChannelFactory<IByteTransformService> newFactory = new ChannelFactory<IByteTransformService>(NetBinding, new EndpointAddress(new Uri(EndpointUrl)));
                        if (Credential != null)
                        {
                            newFactory.Credentials.Windows.ClientCredential = Credential;
                        }
                        factory = newFactory;
                        service = factory.CreateChannel();
                    }
                    catch
                    {
                    }
                }
                connecting = false;
            }

            internal static void VerifyAll(object state)
            {
                lock (sessions)
                {
                    foreach (KeyValuePair<string, ActivationSession> item in sessions)
                    {
                        item.Value.Verify(state);
                    }
                }
            }

            internal static void VerifySession(object state, string key)
            {
                lock (sessions)
                {
                    if (sessions.ContainsKey(key))
                    {
                        sessions[key].Verify(state);
                    }
                }
            }

            internal void Verify(object state)
            {
                if (connecting)
                {
                    return;
                }
                if (service == null)
                {
                    Connect();
                }
                if (service != null)
                {
                    try
                    {
                        byte[] bytes = BitConverter.GetBytes(sessionId);
                        RandomNumberGenerator random = RandomNumberGenerator.Create();
                        byte[] array = new byte[8];
                        random.GetBytes(array);
                        byte[] array2 = new byte[33 + payload.Length];
                        if (state is bool && (bool)state)
                        {
                            array2[0] = 2;
                        }
                        else
                        {
                            array2[0] = 1;
                        }
                        Array.Copy(bytes, 0, array2, 1, 8);
                        Array.Copy(array, 0, array2, 9, 8);
                        Array.Copy(clientId.ToByteArray(), 0, array2, 17, 16);
                        Array.Copy(payload, 0, array2, 33, payload.Length);
                        byte[] array3 = service.Transform(array2);
                        if (array3 != null && array3.Length >= 8)
                        {
                            byte[] bytes2 = array3;
                            if (LicenseData3.LoadLicenseResource(bytes2))
                            {
                                MemoryStream memoryStream = new MemoryStream(bytes2);
                                BinaryReader binaryReader = new BinaryReader(memoryStream);
                                memoryStream.Position = 0L;
                                byte[] array4 = binaryReader.ReadBytes(binaryReader.ReadInt32());
                                byte[] array5 = binaryReader.ReadBytes((int)(memoryStream.Length - 4 - array4.Length));
                                binaryReader.Close();
                                if (MatchBytesAt(array, array5, 0, 0, 8) && MatchBytesAt(clientId.ToByteArray(), array5, 0, 8, 16))
                                {
                                    lastConfirmed = DateTime.Now;
                                }
                            }
                        }
                    }
                    catch
                    {
                        try
                        {
                            CloseChannel();
                        }
                        catch
                        {
                        }
                        try
                        {
                            Connect();
                        }
                        catch
                        {
                        }
                    }
                }
                if ((DateTime.Now - lastConfirmed).TotalSeconds > (double)timeoutSeconds)
                {
                    if (Mb.ApplicationEvents.LsZ().useOverride)
                    {
                        Mb.ApplicationEvents.LsZ().overrideType = ActivationStatus.NotifyLogServerLoopArgLose;
                    }
                    else
                    {
                        if (Mb.ApplicationEvents.LsZ().GetCertificate() == StorageKind.HDD)
                        {
                            Mb.ApplicationEvents.LsZ().SetSecondaryLicenseType(ActivationStatus.NotifyLogServerLoopArgLose);
                        }
                        if (Mb.ApplicationEvents.LsZ().GetCertificate() == StorageKind.ExternalAssembly)
                        {
                            Mb.ApplicationEvents.LsZ().SetFallbackLicenseType(ActivationStatus.NotifyLogServerLoopArgLose);
                        }
                    }
                    StopTimer();
                    Mb.ApplicationEvents.rsy(SessionKey);
                    Mb.ApplicationEvents.Lsm();
                    HandleLicenseLost(licenseData);
                }
            }
        }
    }

}
