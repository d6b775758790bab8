// Stand-in for the obfuscator's type-token resolver. The tokens of the obfuscated build do not
// exist in this one: the type-reference token (0x01...) the callers ask a type-resolution service
// with answers ITypeResolutionService, and every type-definition token answers the licensing
// class of this assembly.
using System;
using System.ComponentModel.Design;

namespace c
{
    internal static class TypeHandleResolver
    {
        internal static RuntimeTypeHandle e53w34m968awCm9P85taUZe(int token)
        {
            return (token >> 24) == 1 ? typeof(ITypeResolutionService).TypeHandle : typeof(Licensing.ActivationLicenseProvider).TypeHandle;
        }
    }
}
