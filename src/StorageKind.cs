/*
 * Internal enum of three storage kinds, Inbuilt, ExternalAssembly and HDD, pinned to the integer
 * values 0, 1 and 2.
 */
namespace O9;

internal enum StorageKind {
    [global::System.Reflection.Obfuscation(Exclude = true, StripAfterObfuscation = false)]
    Inbuilt = 0,
    [global::System.Reflection.Obfuscation(Exclude = true, StripAfterObfuscation = false)]
    ExternalAssembly = 1,
    [global::System.Reflection.Obfuscation(Exclude = true, StripAfterObfuscation = false)]
    HDD = 2,
}
