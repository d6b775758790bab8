/*
 * Gives static access to the license state returned by ApplicationEvents.LsZ() and to that state's
 * effective license type.
 */
using System.Runtime.CompilerServices;
using Configuration;
using Mb;
using MY;

namespace LicenseAccess;

internal static class LicenseFacade {
	[SpecialName]
	public static LicenseState GetLicenseState()
	{
		return ApplicationEvents.LsZ();
	}

	[SpecialName]
	public static ActivationStatus GetLicenseType()
	{
		// Calls LsZ() again on every call instead of keeping a result.
		return ApplicationEvents.LsZ().GetEffectiveLicenseType();
	}
}
