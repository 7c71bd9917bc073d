/*
 * Checks a candidate license string against a list of accepted licenses stored encrypted as an
 * embedded resource of a given assembly. GetLicenses finds that resource, decrypts it with
 * TrialWare.DecrptData and splits the text on commas. HasValidLicense compares the candidate with
 * each entry after removing dashes from the entry, ignoring case. The candidate is either passed
 * in or read as the first line of license.txt in the current directory.
 */
using System;
using System.IO;
using ReUsableCode.TrialWareHelper;
using System.Reflection;

namespace ReUsableCode.LicenseGeneratorHelper
{
    public class LicenseGeneratorHelper
    {
        /// <summary>
        /// Only the file name part is used, to pick the embedded resource; nothing is read from
        /// this path on disk.
        /// </summary>
        private static string licensesFile = Directory.GetCurrentDirectory() + "\\licenses.txt";
        public static string licenseFile = Directory.GetCurrentDirectory() + "\\license.txt";

        private static string[] GetLicenses(Assembly asmInfo)
        {
            Stream licenseDataStrm = null;
            string[] resourceNames = asmInfo.GetManifestResourceNames();
            BinaryReader binRdr = null;
            
            String licensesData = String.Empty;


            for (int i = 0; i < resourceNames.Length; i++)
            {
                String findName = Path.GetFileName(licensesFile);

                // Contains rather than equality lets a resource name with a prefix before
                // "licenses.txt" match; the first match wins.
                if (resourceNames[i].Contains(findName))
                {
                    licenseDataStrm = asmInfo.GetManifestResourceStream(resourceNames[i]);

                    binRdr = new BinaryReader(licenseDataStrm);

                    // Reads the whole resource in one call; the int cast limits this to lengths up
                    // to int.MaxValue.
                    byte[] data = binRdr.ReadBytes((int)licenseDataStrm.Length);

                    licensesData = TrialWare.DecrptData(data);
                    return licensesData.Split(',');
                }
            }
            // With no matching resource the list is empty, so HasValidLicense returns false for
            // any candidate.
            return new string[0];
        }

        public static string ReadLicense()
        {
            string userLicense = String.Empty;

            if (File.Exists(licenseFile))
            {
                StreamReader strmRdr = null;
                try
                {
                    strmRdr = File.OpenText(licenseFile);

                    userLicense = strmRdr.ReadLine();
                }
                finally
                {
                    if (strmRdr != null)
                        strmRdr.Close();
                }
            }
            return userLicense;
        }

        public static bool HasValidLicense(Assembly asmInfo, string license)
        {
            return HasValidLicense(asmInfo, new string[] { license });
        }

        /// <summary>
        /// With no arguments the candidate comes from ReadLicense; with several, only the first is
        /// checked. Example: a stored "AB-CD" becomes "ABCD" and matches "abcd", while a candidate
        /// "ab-cd" keeps its dash and does not match.
        /// </summary>
        public static bool HasValidLicense(Assembly asmInfo, params String[] l)
        {
            string[] genuineLicenses = GetLicenses(asmInfo);
            string userLicense = String.Empty;

            if (l.Length == 0)
            {
                userLicense = LicenseGeneratorHelper.ReadLicense();
            }
            else
                userLicense = l[0];

            for (int i = 0; i < genuineLicenses.Length; i++)
            {
                // The stripped entry is written back into the array, which is local to this call.
                genuineLicenses[i] = genuineLicenses[i].Replace("-", String.Empty);
                if (userLicense.ToUpper().Equals(genuineLicenses[i].ToUpper()))
                    return true;
            }
            return false;
        }

    }
}
