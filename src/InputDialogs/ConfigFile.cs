/*
 * Wraps the kernel32 private-profile functions so settings can be read from and written to the INI
 * file named by FileName. Every method passes FileName straight through, so it must be set before
 * any call, either by the one-argument constructor or directly; the parameterless constructor
 * leaves it null.
 */
using Licensing;
using System.Runtime.InteropServices;
using System.Text;
using System.ComponentModel;

namespace InputDialogs
{
    /// <summary>
    /// 公共类文件
    /// </summary>
	[LicenseProvider(typeof(ActivationLicenseProvider))]
    public class ConfigFile
    {
        #region ini文件操作

        /// <summary>
        /// Path handed to every kernel32 call. A name without a full path is looked up in the
        /// Windows directory, not the current directory.
        /// </summary>
        public string FileName; //INI文件名

        [DllImport("kernel32")]//读取INI文件
        private static extern int GetPrivateProfileInt(string section, string key, int defVal, string filePath);

        [DllImport("kernel32")]//读取INI文件
        private static extern int GetPrivateProfileString(string section, string key, string defVal, StringBuilder retVal, int size, string filePath);

        [DllImport("kernel32")]//读取INI文件的所有节名
        private static extern int GetPrivateProfileSectionNames(byte[] buffer, int size, string filePath);

        [DllImport("kernel32")]//写入INI文件
        private static extern int WritePrivateProfileString(string section, string key, string val, string filePath);

        static ConfigFile()
        {
            LicenseManager.Validate(typeof(ConfigFile));
        }

        public ConfigFile(string fileName)
        {
            this.FileName = fileName;
        }

        public ConfigFile()
        {
        }

        //Write字符串值
        public void WriteStrValue(string section, string key, string strValueToBeWrite)
        {
            WritePrivateProfileString(section, key, strValueToBeWrite, FileName);
        }

        //写整数值
        public void WriteIntValue(string section, string key, int intValueToBeWrite)
        {
            // Integers are stored as decimal text, which ReadIntValue parses back; for example, 12
            // is written as "12".
            WritePrivateProfileString(section, key, intValueToBeWrite.ToString(), FileName);
        }

        //读整数值
        public int ReadIntValue(string section, string key, int Defaultvalue)
        {
            // Returns Defaultvalue when the section or key is missing.
            return GetPrivateProfileInt(section, key, Defaultvalue, FileName);
        }

        //读字符串值
        public string ReadStrValue(string section, string key, string Defaultvalue)
        {
            // The 2048-character buffer caps the result, so a longer stored value comes back
            // truncated. When the key is missing, Defaultvalue is copied into the buffer and
            // returned.
            StringBuilder temp = new StringBuilder(1024 * 2);
            GetPrivateProfileString(section, key, Defaultvalue, temp, 1024 * 2, FileName);
            return temp.ToString();
        }

        //删除节的所有值
        public void DeleteSection(string section)
        {
            // A null key deletes the whole section together with all its keys.
            WritePrivateProfileString(section, null, null, FileName);
        }

        //删除所有节的所有值
        public void DeleteAllSection()
        {
            // With every argument null the system call only flushes its cache, so each section is
            // deleted by name.
            byte[] buffer = new byte[1024 * 32];
            int length = GetPrivateProfileSectionNames(buffer, buffer.Length, FileName);
            foreach (string section in Encoding.Default.GetString(buffer, 0, length).Split(new char[] { '\0' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                DeleteSection(section);
            }
        }

        #endregion
    }
}
