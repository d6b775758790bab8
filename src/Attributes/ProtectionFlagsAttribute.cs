/*
 * Declares an attribute that can be placed several times on almost any kind of program element,
 * with one label and three flags. Each flag and the label is read and written through its own get
 * and set method. All three flags start true and the label starts empty, so a bare use of the
 * attribute carries those defaults.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Attributes;

/// <summary>
/// AllowMultiple lets one element carry several instances with different settings, and Inherited =
/// false keeps a derived class from picking up a base class's instances.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = true, Inherited = false)]
[ComVisible(true)]
internal sealed class ProtectionFlagsAttribute : Attribute {
	/// <summary>
	/// These defaults hold until a setter runs; none of the setters validate or cross-check the
	/// other fields.
	/// </summary>
	private bool enabled = true;
	private bool visible = true;
	private bool active = true;
	private string label = "";

	[SpecialName]
	public bool GetEnabled()
	{
		return enabled;
	}

	[SpecialName]
	public void SetEnabled(bool value)
	{
		enabled = value;
	}

	[SpecialName]
	public bool GetVisible()
	{
		return visible;
	}

	[SpecialName]
	public void SetVisible(bool value)
	{
		visible = value;
	}

	[SpecialName]
	public string GetLabel()
	{
		return label;
	}

	[SpecialName]
	public void SetLabel(string value)
	{
		label = value;
	}

	[SpecialName]
	public bool GetActive()
	{
		return active;
	}

	[SpecialName]
	public void SetActive(bool value)
	{
		active = value;
	}
}
