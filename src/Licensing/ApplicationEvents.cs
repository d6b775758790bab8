using Configuration;
using Licensing;

namespace Mb;

/// <summary>
/// The process's licence state and the event that tells the add-in's licensing parts it changed.
/// </summary>
internal static class ApplicationEvents {
	internal delegate void ApplicationEventHandler();

	/// <summary>
	/// Raised when a validation ends and when a session's licence is lost.
	/// </summary>
	internal static event ApplicationEventHandler zs6;

	/// <summary>
	/// Set once licensing has started in this process.
	/// </summary>
	internal static bool KRt;

	private static readonly LicenseState state = new LicenseState();

	internal static LicenseState LsZ()
	{
		return state;
	}

	internal static LicenseState GetLicense()
	{
		return state;
	}

	internal static void IsE()
	{
		zs6?.Invoke();
	}

	internal static void Lsm()
	{
		zs6?.Invoke();
	}

	internal static void rsy(string key)
	{
		ActivationLicenseProvider.ActivationSession.CloseSession(key);
	}
}
