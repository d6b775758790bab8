// Stand-in for the obfuscator's runtime that the obfuscator puts into the add-in's assembly. The
// hidden string table is not part of the sources and is not rebuilt: DecryptString decodes nothing
// and answers a placeholder that names the index. The other members do the plain work their
// callers need: a symmetric cipher, a hash and the assembly's file path.
using System.Reflection;
using System.Security.Cryptography;

namespace App.Security
{
    internal static class ResourceDecryptor
    {
        internal static string DecryptString(int index) => "[" + index + "]";

        // A 32-byte key and a 16-byte IV, as the callers pass them.
        internal static SymmetricAlgorithm ec() => Aes.Create();

        internal static byte[] ed(byte[] data)
        {
            using (SHA1 sha = SHA1.Create())
            {
                return sha.ComputeHash(data);
            }
        }

        internal static string ek(Assembly assembly) => assembly.Location;
    }
}
