/*
 * Gathers registry helpers: P/Invoke declarations and flags for key change notification, splitting
 * of "HIVE\sub\path" strings, and conversions between hive names, RegistryHive values, RegistryKey
 * roots and native root handles. It also offers a path existence check and import of Regedit
 * favorites as XML elements. Hives travel as full names such as "HKEY_LOCAL_MACHINE".
 * ConvertStringHiveToRegistryHive followed by ConvertRegistryHiveToRegistryKey turns a name into a
 * root key, as DoesRegPathExist does. Unknown names or hives throw InvalidEnumArgumentException
 * instead of falling back to a default.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Xml;
using Microsoft.Win32;

namespace ReUsableCode.RegistryHelpers
{
    public class RegistryHelper 
    {
        #region Filters
    
        /// <summary>
        /// Bit flags for RegNotifyChangeKeyValue; REG_LEGAL_CHANGE_FILTER is the OR of the other
        /// four, 0x1|0x2|0x4|0x8 = 0xF.
        /// </summary>
        public enum Filter {  KEY_NAME_CHANGE=0x0001,
                                ATTRIBUTES_CHANGE=0x0002,
                                    VALUE_CHANGE=0x0004,
                                        SECURITY_CHANGE=0x0008,
                                            REG_LEGAL_CHANGE_FILTER=0x000F };
    
        	/// <summary>
        	/// The predefined Win32 root key handles; unchecked lets values from 0x80000000 up,
        	/// which exceed int.MaxValue, wrap to negative ints so IntPtr can hold them.
        	/// </summary>
        	private static readonly IntPtr 
        HKEY_CLASSES_ROOT   = new IntPtr(unchecked((int)0x80000000)),
                HKEY_CURRENT_USER   = new IntPtr(unchecked((int)0x80000001)),
                HKEY_LOCAL_MACHINE  = new IntPtr(unchecked((int)0x80000002)),
                HKEY_USERS          = new IntPtr(unchecked((int)0x80000003)),
                HKEY_CURRENT_CONFIG = new IntPtr(unchecked((int)0x80000005));		

        /// <summary>
        /// Access rights for the desired parameter of RegOpenKeyEx; a handle needs KEY_NOTIFY
        /// before RegNotifyChangeKeyValue can watch it.
        /// </summary>
        public const int KEY_QUERY_VALUE = 0x01;
        public const int KEY_NOTIFY      = 0x10;
        public const int STANDERS_RIGHTS_READ =(0x00020000);


        /// <summary>
        /// Returns a Win32 error code, 0 on success; a handle it opens must be released with
        /// RegCloseKey.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(@"advapi32.dll", SetLastError = true)]
        public static extern int RegOpenKeyEx(
                IntPtr hKey,
                string subKey,
                uint options,
                int desired,
                out IntPtr result);

        /// <summary>
        /// With the last argument true, the call returns at once and signals hEvent when the key
        /// changes; with false, it blocks until a change occurs.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(@"advapi32.dll", SetLastError = true)]
        public static extern int RegNotifyChangeKeyValue(
                IntPtr hKey,
                bool watchSubTree,
                Filter notifyFilter,
                IntPtr hEvent,
                bool Asyhronous);

        [System.Runtime.InteropServices.DllImport(@"advapi32.dll", SetLastError = true)]
        public static extern int RegCloseKey(
                IntPtr hKey);
        #endregion
        
        #region RegPathConstants
        /// <summary>
        /// Startup paths, relative to a hive such as HKEY_CURRENT_USER or HKEY_LOCAL_MACHINE.
        /// </summary>
        public static string REGPATH_RUN = @"Software\Microsoft\Windows\CurrentVersion\Run";
        public static string REGPATH_RUNONCE = @"Software\Microsoft\Windows\CurrentVersion\RunOnce";
        public static string REGPATH_RUNSERVICES = @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunServices";
        public static string REGPATH_RUNSERVICESONCE = @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunServicesOnce";
        #endregion
        
        #region RegEx and Constants

        /// <summary>
        /// Alternation that ImportRegeditFavorites uses to find where a hive name starts inside a
        /// stored favorite path.
        /// </summary>
        public static string regExHiveMatch = "HKEY_CLASSES_ROOT|HKEY_CURRENT_USER|HKEY_LOCAL_MACHINE|HKEY_USERS|HKEY_CURRENT_CONFIG";
        /// <summary>
        /// User32Helpers.OpenKey starts this program when no regedit window is open.
        /// </summary>
        public static string REGEDITNAME = "regedit.exe";

        public enum RegHives
        {
            HKEY_CLASSES_ROOT,
            HKEY_CURRENT_USER,
            HKEY_LOCAL_MACHINE,
            HKEY_USERS,
            HKEY_CURRENT_CONFIG
        }

        #endregion

        public static bool SaveSnapShot(string savePath, ArrayList snapShot)
        {
            return false;
        }

        /// <summary>
        /// Returns everything after the first backslash. Example: "HKEY_CURRENT_USER\Software\Run"
        /// gives "Software\Run"; without a backslash, IndexOf returns -1 and the whole string comes
        /// back.
        /// </summary>
        public static string GetSubPathAsStringFromFullPath(string fullPath)
        {
            int indexPath  = fullPath.IndexOf("\\");
            string subPath = fullPath.Substring(indexPath + 1);
            return subPath;
        }

        /// <summary>
        /// Returns the text before the first backslash, such as "HKEY_USERS" from
        /// "HKEY_USERS\.DEFAULT"; a string without a backslash comes back whole.
        /// </summary>
        public static string GetRootKeyAsStringFromFullPath(string fullPath)
        {
            string[] strArrhive = Microsoft.VisualBasic.Strings.Split(fullPath, "\\", -1, Microsoft.VisualBasic.CompareMethod.Binary);
            string hive = strArrhive[0];
            return hive;
        }

        public static RegistryKey ConvertRegistryHiveToRegistryKey(RegistryHive hive)
        {
            switch (hive)
            {
                case RegistryHive.ClassesRoot:
                    return Registry.ClassesRoot;

                case RegistryHive.CurrentConfig:
                    return Registry.CurrentConfig;

                case RegistryHive.CurrentUser:
                    return Registry.CurrentUser;

                case RegistryHive.LocalMachine:
                    return Registry.LocalMachine;

                case RegistryHive.Users:
                    return Registry.Users;

                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("The specified hive " + hive.ToString() + " is not valid");
            }
        }

        /// <summary>
        /// Builds one "Key" element per value under the current user's Regedit Favorites key that
        /// contains a hive name. Returns null, not an empty list, when that key does not exist. The
        /// elements are created from the loaded document but not appended to it.
        /// </summary>
        public static ArrayList ImportRegeditFavorites(string xmlPath)
        {
            RegistryKey regKey = null;
            ArrayList keyNodes = null;
            XmlElement xmlKeyNode = null;
            string idTag = string.Empty;
            Regex regExpHive = null;
            MatchCollection col = null;
            string hive = string.Empty;
            try
            {
                regKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Applets\Regedit\Favorites");
     
                if (regKey != null)
                {
                    XmlDocument mainDoc = new XmlDocument();
                    // The document serves only as a factory for elements, yet Load still throws if
                    // the file is missing or malformed.
                    mainDoc.Load(xmlPath);
                    keyNodes = new ArrayList();
                    string[] vNames = regKey.GetValueNames();
                    regExpHive = new Regex(regExHiveMatch);

                    for (int vNameCount = 0; vNameCount < vNames.Length; vNameCount++)
                    {
                        // Only the first hive match counts. Example: a value
                        // "Computer\HKEY_LOCAL_MACHINE\SOFTWARE" matches at index 9, so Hive
                        // becomes "HKEY_LOCAL_MACHINE" and InnerText
                        // "HKEY_LOCAL_MACHINE\SOFTWARE".
                        col = regExpHive.Matches(regKey.GetValue(vNames[vNameCount]).ToString());

                        if (col.Count == 0)
                            continue;
                        hive = col[0].Value;
                        
                        // A new GUID per element, so importing the same favorite twice yields
                        // different ids.
                        idTag = System.Guid.NewGuid().ToString();
                        xmlKeyNode = mainDoc.CreateElement("Key");
                        xmlKeyNode.SetAttribute("id", idTag);
                        xmlKeyNode.SetAttribute("Hive", hive);
                        xmlKeyNode.InnerText = regKey.GetValue(vNames[vNameCount]).ToString().Substring(col[0].Index);
                        keyNodes.Add(xmlKeyNode);
                    }
                }
            }
            finally
            {
                if (regKey != null)
                    regKey.Close();
            }
            return keyNodes;
        }

        public static string ExtractPathFromHive(string fullPath)
        {
            // Gives the same result as GetSubPathAsStringFromFullPath.
            return fullPath.Substring(fullPath.IndexOf("\\") + 1);
        }

        public static string ExtractHiveFromPath(string fullPath)
        {
            // Without a backslash the length is -1 and Substring throws
            // ArgumentOutOfRangeException.
            return fullPath.Substring(0, fullPath.IndexOf("\\"));
        }

        /// <summary>
        /// Takes a full hive name and a subkey path, opens the subkey read-only and closes it at
        /// once, so only existence is tested. An unknown hive name throws rather than returning
        /// false.
        /// </summary>
        public static bool DoesRegPathExist(string hive, string path)
        {
            RegistryKey regKeypath = null;

            try
            {
                regKeypath = ConvertRegistryHiveToRegistryKey(ConvertStringHiveToRegistryHive(hive)).OpenSubKey(path);  
                
                if (regKeypath == null)
                    return false;

                return true;

            }
            finally
            {
                if (regKeypath != null)
                    regKeypath.Close();
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so "hkey_users" throws rather than returning
        /// "HKU".
        /// </summary>
        public static string ConvertStringHiveToShortenedRegistryHive(string hive)
        {
            switch (hive)
            {
                case "HKEY_CLASSES_ROOT":
                    return "HKCR";
                case "HKEY_CURRENT_USER":
                    return "HKCU";
                case "HKEY_LOCAL_MACHINE":
                    return "HKLM";
                case "HKEY_USERS":
                    return "HKU";
                case "HKEY_CURRENT_CONFIG":
                    return "HKCC";
              

                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("The specified hive " + hive.ToString() + " is not valid");
            }
        }

        public static RegistryHive ConvertStringHiveToRegistryHive(string hive)
        {
            switch (hive)
            {
                case "HKEY_CLASSES_ROOT":
                    return RegistryHive.ClassesRoot;
                case "HKEY_CURRENT_USER":
                    return RegistryHive.CurrentUser;
                case "HKEY_LOCAL_MACHINE":
                    return RegistryHive.LocalMachine;
                case "HKEY_USERS":
                    return RegistryHive.Users;
                case "HKEY_CURRENT_CONFIG":
                    return RegistryHive.CurrentConfig;

                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("The specified hive " + hive.ToString() + " is not valid");
            }
        }

        /// <summary>
        /// Maps a hive to its native root handle for RegOpenKeyEx; DynData and PerformanceData
        /// throw, as any unlisted value does.
        /// </summary>
        public static IntPtr ConvertDotNetHiveToIntPtr(RegistryHive hive)
        {
            switch (hive)
            {
                case RegistryHive.ClassesRoot:
                    return HKEY_CLASSES_ROOT;

                case RegistryHive.CurrentConfig:
                    return  HKEY_CURRENT_CONFIG;

                case RegistryHive.CurrentUser:
                    return  HKEY_CURRENT_USER;

                case RegistryHive.DynData:
                    throw new System.ComponentModel.InvalidEnumArgumentException("The specified hive " + hive.ToString() + " is not valid");

                case RegistryHive.LocalMachine:
                    return  HKEY_LOCAL_MACHINE;

                case RegistryHive.PerformanceData:
                    throw new System.ComponentModel.InvalidEnumArgumentException("The specified hive " + hive.ToString() + " is not valid");

                case RegistryHive.Users:
                    return HKEY_USERS;   

                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("The specified hive " + hive.ToString() + " is not valid");
            }
        }
    }
}
