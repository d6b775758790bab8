/*
 * Holds one mutable record of license state: flags, counters, dates, status values and a property
 * list, each exposed through a plain getter and setter. Two members do more than that.
 * ReadLicenseData and WriteLicenseData take the lock shared through ActivationLicenseProvider,
 * load the stored license record from registry, disk and files in that order, and then read or
 * replace its nv text with a string substitution in opposite directions. GetEffectiveLicenseType
 * lets an internal override replace the primary status, but only for four status values.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;

namespace Configuration;

/// <summary>
/// The setters store what they are given; nothing ties the counters to their limits or the flags to
/// each other.
/// </summary>
internal class LicenseState {
	private bool isTrial;

	private bool isLocked;

	private int expirationDays;

	private int executionLimit;

	private int executions;

	private int mode;

	private int attempts;

	private bool isRegistered;

	private bool isActivated;

	private int runtime;

	private bool isDemo;

	private int globalTime;

	private int generation;

	private int instances;

	private bool isOffline;

	private bool isPersistent;

	private bool isInitialized;

	/// <summary>
	/// Only GetEffectiveLicenseType reads this field, and the override below can mask it.
	/// </summary>
	private MY.ActivationStatus primaryLicenseType;

	private MY.ActivationStatus secondaryLicenseType;

	private MY.ActivationStatus fallbackLicenseType;

	private O9.StorageKind certificate;

	private bool isLicensed;

	private bool floatingLicense;

	private bool isNetworked;

	private bool isRenewable;

	private bool isSynced;

	private bool isLocal;

	private bool isRemote;

	private bool isValid;

	private bool isCompleted;

	/// <summary>
	/// These two fields are internal, so code in the same assembly sets them directly rather than
	/// through accessors.
	/// </summary>
	internal bool useOverride;

	internal MY.ActivationStatus overrideType;

	/// <summary>
	/// Starts at the local time when the object is built, not at any loaded expiry.
	/// </summary>
	private DateTime expirationDate = DateTime.Now;

	private string hardwareId = Licensing.ActivationLicenseProvider.MessageTemplates.ml;

	/// <summary>
	/// SetProperties replaces the list outright, so GetProperties returns whatever was last set,
	/// null included.
	/// </summary>
	private SortedList properties = new SortedList();

	/// <summary>
	/// This field and serverAddress start from the same decoded resource string, but they are set
	/// independently after that.
	/// </summary>
	private string licenseServer = App.Security.ResourceDecryptor.DecryptString(660);

	private string serverAddress = App.Security.ResourceDecryptor.DecryptString(660);

	public bool FloatingLicense {
		get
		{
			return floatingLicense;
		}
		set
		{
			floatingLicense = value;
		}
	}

	public string LicenseServer {
		get
		{
			return licenseServer;
		}
		set
		{
			licenseServer = value;
		}
	}

	public DateTime ExpirationDate {
		get
		{
			return expirationDate;
		}
		set
		{
			expirationDate = value;
		}
	}

	public int ExpirationDays {
		get
		{
			return expirationDays;
		}
		set
		{
			expirationDays = value;
		}
	}

	public int Executions {
		get
		{
			return executions;
		}
		set
		{
			executions = value;
		}
	}

	public int Runtime {
		get
		{
			return runtime;
		}
		set
		{
			runtime = value;
		}
	}

	public int GlobalTime {
		get
		{
			return globalTime;
		}
		set
		{
			globalTime = value;
		}
	}

	public int Instances {
		get
		{
			return instances;
		}
		set
		{
			instances = value;
		}
	}

	public string HardwareID {
		get
		{
			return hardwareId;
		}
		set
		{
			hardwareId = value;
		}
	}

	[SpecialName]
	public bool GetIsTrial()
	{
		return isTrial;
	}

	[SpecialName]
	public void SetIsTrial(bool value)
	{
		isTrial = value;
	}

	[SpecialName]
	public bool GetIsLocked()
	{
		return isLocked;
	}

	[SpecialName]
	public void SetIsLocked(bool value)
	{
		isLocked = value;
	}

	[SpecialName]
	public int GetExecutionLimit()
	{
		return executionLimit;
	}

	[SpecialName]
	public void SetExecutionLimit(int value)
	{
		executionLimit = value;
	}

	[SpecialName]
	public int GetAttempts()
	{
		return attempts;
	}

	[SpecialName]
	public void SetAttempts(int value)
	{
		attempts = value;
	}

	[SpecialName]
	public bool GetIsRegistered()
	{
		return isRegistered;
	}

	[SpecialName]
	public void SetIsRegistered(bool value)
	{
		isRegistered = value;
	}

	[SpecialName]
	public bool GetIsActivated()
	{
		return isActivated;
	}

	[SpecialName]
	public void SetIsActivated(bool value)
	{
		isActivated = value;
	}

	[SpecialName]
	public bool GetIsDemo()
	{
		return isDemo;
	}

	[SpecialName]
	public void SetIsDemo(bool value)
	{
		isDemo = value;
	}

	[SpecialName]
	public int GetGeneration()
	{
		return generation;
	}

	[SpecialName]
	public void SetGeneration(int value)
	{
		generation = value;
	}

	[SpecialName]
	public bool GetIsOffline()
	{
		return isOffline;
	}

	[SpecialName]
	public void SetIsOffline(bool value)
	{
		isOffline = value;
	}

	[SpecialName]
	public bool GetIsPersistent()
	{
		return isPersistent;
	}

	[SpecialName]
	public void SetIsPersistent(bool value)
	{
		isPersistent = value;
	}

	[SpecialName]
	public string ReadLicenseData()
	{
		// The same SyncRoot guards WriteLicenseData, so a read and a write cannot interleave their
		// loads of the stores; lockTaken makes the finally block release the lock only if it was
		// acquired.
		object syncRoot = Licensing.ActivationLicenseProvider.SyncRoot;
		bool lockTaken = false;
		try
		{
			System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
			// WriteLicenseData makes the same call, with the same argument, before loading.
			Licensing.ActivationLicenseProvider.kl(true);
			Licensing.ActivationLicenseProvider.LicenseData2 data = null;
			// Each loader receives data by ref, so a later source may set or replace what an
			// earlier one produced; the order is registry stores, then the disk license for this
			// type, then license files.
			Licensing.ActivationLicenseProvider.LoadRegistryStores(ref data, null, true);
			Licensing.ActivationLicenseProvider.LoadDiskLicense(ref data, GetType(), null);
			Licensing.ActivationLicenseProvider.LoadLicenseFiles(ref data, null, true);
			// When no source yields a record, a new default instance is used, so the read below
			// still has an object.
			if (data == null)
			{
				data = new Licensing.ActivationLicenseProvider.LicenseData2();
			}
			// Every occurrence of the first decoded string becomes the second; WriteLicenseData
			// applies the reverse swap before storing, so callers see one form and the stores hold
			// the other.
			return data.nv.Replace(App.Security.ResourceDecryptor.DecryptString(1380), App.Security.ResourceDecryptor.DecryptString(1016));
		}
		catch
		{
		}
		finally
		{
			if (lockTaken)
			{
				System.Threading.Monitor.Exit(syncRoot);
			}
		}
		// Reached only when something in the try block threw, for example a null nv making Replace
		// fail; such errors are swallowed and an empty string is returned.
		return "";
	}

	[SpecialName]
	public void WriteLicenseData(string value)
	{
		object syncRoot = Licensing.ActivationLicenseProvider.SyncRoot;
		bool lockTaken = false;
		try
		{
			System.Threading.Monitor.Enter(syncRoot, ref lockTaken);
			Licensing.ActivationLicenseProvider.kl(true);
			Licensing.ActivationLicenseProvider.LicenseData2 data = null;
			Licensing.ActivationLicenseProvider.LoadRegistryStores(ref data, null, true);
			Licensing.ActivationLicenseProvider.LoadDiskLicense(ref data, GetType(), null);
			Licensing.ActivationLicenseProvider.LoadLicenseFiles(ref data, null, true);
			if (data == null)
			{
				data = new Licensing.ActivationLicenseProvider.LicenseData2();
			}
			// A null value throws here, and the catch swallows it, so nothing is written.
			data.nv = value.Replace(App.Security.ResourceDecryptor.DecryptString(1016), App.Security.ResourceDecryptor.DecryptString(1380));
			// The whole merged record goes back to the stores, so its other contents are kept as
			// loaded and only nv changes.
			Licensing.ActivationLicenseProvider.WriteLicenseStores(ref data, GetType(), true, null);
		}
		catch
		{
		}
		finally
		{
			if (lockTaken)
			{
				System.Threading.Monitor.Exit(syncRoot);
			}
		}
	}

	[SpecialName]
	public bool GetIsInitialized()
	{
		return isInitialized;
	}

	[SpecialName]
	public void SetIsInitialized(bool value)
	{
		isInitialized = value;
	}

	[SpecialName]
	public MY.ActivationStatus GetEffectiveLicenseType()
	{
		// For example, useOverride true with overrideType Trial returns Trial, but useOverride
		// true with any status outside Demo, Trial, Rent and Lease still returns
		// primaryLicenseType.
		if (useOverride && (overrideType == MY.ActivationStatus.Demo || overrideType == MY.ActivationStatus.Trial || overrideType == MY.ActivationStatus.Rent || overrideType == MY.ActivationStatus.Lease))
		{
			return overrideType;
		}
		return primaryLicenseType;
	}

	[SpecialName]
	public void SetPrimaryLicenseType(MY.ActivationStatus value)
	{
		primaryLicenseType = value;
	}

	[SpecialName]
	public MY.ActivationStatus GetSecondaryLicenseType()
	{
		return secondaryLicenseType;
	}

	[SpecialName]
	public void SetSecondaryLicenseType(MY.ActivationStatus value)
	{
		secondaryLicenseType = value;
	}

	[SpecialName]
	public MY.ActivationStatus GetFallbackLicenseType()
	{
		return fallbackLicenseType;
	}

	[SpecialName]
	public void SetFallbackLicenseType(MY.ActivationStatus value)
	{
		fallbackLicenseType = value;
	}

	[SpecialName]
	public O9.StorageKind GetCertificate()
	{
		return certificate;
	}

	[SpecialName]
	public void SetCertificate(O9.StorageKind value)
	{
		certificate = value;
	}

	[SpecialName]
	public bool GetIsLicensed()
	{
		return isLicensed;
	}

	[SpecialName]
	public void SetIsLicensed(bool value)
	{
		isLicensed = value;
	}

	[SpecialName]
	public SortedList GetProperties()
	{
		return properties;
	}

	[SpecialName]
	public void SetProperties(SortedList value)
	{
		properties = value;
	}

	[SpecialName]
	public bool GetIsNetworked()
	{
		return isNetworked;
	}

	[SpecialName]
	public void SetIsNetworked(bool value)
	{
		isNetworked = value;
	}

	[SpecialName]
	public bool GetIsRenewable()
	{
		return isRenewable;
	}

	[SpecialName]
	public void SetIsRenewable(bool value)
	{
		isRenewable = value;
	}

	[SpecialName]
	public bool GetIsSynced()
	{
		return isSynced;
	}

	[SpecialName]
	public void SetIsSynced(bool value)
	{
		isSynced = value;
	}

	[SpecialName]
	public bool GetIsLocal()
	{
		return isLocal;
	}

	[SpecialName]
	public void SetIsLocal(bool value)
	{
		isLocal = value;
	}

	[SpecialName]
	public bool GetIsRemote()
	{
		return isRemote;
	}

	[SpecialName]
	public void SetIsRemote(bool value)
	{
		isRemote = value;
	}

	[SpecialName]
	public bool GetIsValid()
	{
		return isValid;
	}

	[SpecialName]
	public void SetIsValid(bool value)
	{
		isValid = value;
	}

	[SpecialName]
	public bool GetIsCompleted()
	{
		return isCompleted;
	}

	[SpecialName]
	public void SetIsCompleted(bool value)
	{
		isCompleted = value;
	}

	[SpecialName]
	public int GetMode()
	{
		return mode;
	}

	[SpecialName]
	public void SetMode(int value)
	{
		mode = value;
	}

	/// <summary>
	/// These go through the FloatingLicense property, which uses the same backing field as the
	/// property itself.
	/// </summary>
	[SpecialName]
	public bool GetFloatingLicense()
	{
		return FloatingLicense;
	}

	[SpecialName]
	public void SetFloatingLicense(bool value)
	{
		FloatingLicense = value;
	}

	[SpecialName]
	public string GetServerAddress()
	{
		return serverAddress;
	}

	[SpecialName]
	public void SetServerAddress(string value)
	{
		serverAddress = value;
	}
}
