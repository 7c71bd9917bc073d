/*
 * Records a trial start time per product and reports whether the trial period has run out.
 * AddTrialWareKey writes the current time once, Rijndael-encrypted, to a per-product file in the
 * system folder. HasTrialWareExpired reads that file back, decrypts it and compares the elapsed
 * days with Products.GetProductExpirationDays. The same key and IV serve both directions and also
 * decrypt LicenseGeneratorHelper's embedded license list.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using ReUsableCode.ProductsHelper;

namespace ReUsableCode.TrialWareHelper
{
    public class TrialWare
    {
        /// <summary>
        /// RegistryJumper and every product except RegistryBouncer use this file name.
        /// </summary>
        private static string FILENAMETRA = "i32sysmaincad54.dll";
        private static string FILENAMERB = "i32sys54.dll";
        /// <summary>
        /// If writing here fails, AddTrialWareKey drops the exception, no file exists and
        /// HasTrialWareExpired then returns true.
        /// </summary>
        private static string SAVEPATH = Environment.GetFolderPath(Environment.SpecialFolder.System);

        /// <summary>
        /// Key and IV are shared by EncrptData and DecrptData; changing either leaves every
        /// existing stamp file and embedded license list undecryptable.
        /// </summary>
        private static byte[] anahtar = new byte[32] {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
             0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        private static byte[] ilk = new byte[16] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        /// <summary>
        /// Text is ASCII-encoded, so non-ASCII characters become '?'. RijndaelManaged defaults to a
        /// 128-bit block in CBC mode with PKCS7 padding; a 19-character date string gives 19 bytes,
        /// padded to 32.
        /// </summary>
        public static byte[] EncrptData(string data)
        {
            MemoryStream ms = new MemoryStream();

            ASCIIEncoding enc = new ASCIIEncoding();
            byte[] bdata = enc.GetBytes(data);

            RijndaelManaged cryp = new RijndaelManaged();

            cryp.Key = anahtar;
            cryp.IV = ilk;

            CryptoStream viewCrypt = new CryptoStream(ms, cryp.CreateEncryptor(),
                 CryptoStreamMode.Write);

            viewCrypt.Write(bdata, 0, bdata.Length);

            // Closing flushes the final padded block; MemoryStream.ToArray still works after the
            // stream is closed.
            viewCrypt.Close();

            byte[] cdata = ms.ToArray();
            return cdata;
        }

        /// <summary>
        /// Input whose length is not a multiple of 16, or whose padding does not check out, throws
        /// CryptographicException at Close.
        /// </summary>
        public static string DecrptData(byte[] data)
        {
            MemoryStream ms = new MemoryStream();

            RijndaelManaged cryp = new RijndaelManaged();
            cryp.Key = anahtar;
            cryp.IV = ilk;

            CryptoStream viewCrypt = new CryptoStream(ms, cryp.CreateDecryptor(),
                         CryptoStreamMode.Write);

            viewCrypt.Write(data, 0, data.Length);

            viewCrypt.Close();

            byte[] decrypted = ms.ToArray();

            return Encoding.ASCII.GetString(decrypted);
        }

        private static string GetFileName(Products.CompanyProducts product)
        {
            switch (product)
            {
                case Products.CompanyProducts.RegistryBouncer:
                    return FILENAMERB;
            

                case Products.CompanyProducts.RegistryJumper:
                    return FILENAMETRA;
             

                default:
                    return FILENAMETRA;
            
            }
        }

        /// <summary>
        /// Any failure, such as a missing file, a decryption error or an unparsable date, falls
        /// into the catch and yields true, so a product without a stamp counts as expired. Example:
        /// a stamp 31 days old gives span.Days 31 &gt; 30 and the trial has expired; 30 days and
        /// some hours gives 30 and it has not.
        /// </summary>
        public static bool HasTrialWareExpired(Products.CompanyProducts product)
        {
            byte[] cryp = null;
            string data;
            TimeSpan span;
            int maxTrialExpireTime;

            try
            {
                cryp = File.ReadAllBytes(SAVEPATH + "\\" + GetFileName(product));

                data = DecrptData(cryp);
                // Convert.ToDateTime parses with the current culture, which must match the one
                // DateTime.Now.ToString used when the stamp was written.
                span = DateTime.Now.Subtract(Convert.ToDateTime(data));
                maxTrialExpireTime = Products.GetProductExpirationDays(product);

                if (span.Days > maxTrialExpireTime)
                        return true;
              
                else
                    return false;
               
            }
            catch (Exception ex)
            {
            }       
            return true;
        }

        /// <summary>
        /// Writes a stamp only when none exists, so repeated calls keep the first start time;
        /// errors are dropped, and closing the writer closes the file.
        /// </summary>
        public static void AddTrialWareKey(Products.CompanyProducts prod)
        {
            BinaryWriter bw = null;
            
            try
            {
                if (!File.Exists(SAVEPATH + "\\" + GetFileName(prod)))
                {
                    bw = new BinaryWriter(File.Open(SAVEPATH + "\\" + GetFileName(prod), FileMode.Create));
                    // BinaryWriter.Write(byte[]) writes the raw bytes without a length prefix, so
                    // File.ReadAllBytes gets back exactly the ciphertext.
                    bw.Write(TrialWare.EncrptData(DateTime.Now.ToString()));
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (bw != null)
                    bw.Close();
            }
        }

    }
    


}
