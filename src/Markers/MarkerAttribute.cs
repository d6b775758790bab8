/*
 * Declares a memberless attribute, applied at most once to a class or struct.
 */
using System;
using System.Runtime.CompilerServices;

namespace Markers;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
internal sealed class MarkerAttribute : Attribute {}
