/*
 * Static helpers that share process-wide state. Api is used by the company and item-variant
 * checks; VM is a dynamic object whose apinn member serves the variant cache, company-settings and
 * invoice-number lookups, and whose afbrigdivorunnar list receives matching variants; log4j
 * receives the object dumps and the invoice-number trace. These fields must be assigned before the
 * helpers that read them run, or a NullReferenceException follows. The remaining methods stand
 * alone: word-wrapping text, encrypting a string under a fresh random passphrase, copying
 * same-named members between objects by reflection, locating the default browser's executable
 * through the registry, and building random alphanumeric ids.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ZenmeTor.Service;
using ZenmeTor.System;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.ClientTools.DataModel;
using Microsoft.Win32;
using System.Text;
using System.Security.Cryptography;

namespace Helpers
{
    public static class Globals
    {
        /// <summary>
        /// Read by ErMedSersmidi and ErMedVoruafbrigdi, so it must be assigned before either is
        /// called.
        /// </summary>
        public static CrudAPI Api;

        /// <summary>The status value a card terminal gives as the last of a finished transaction.</summary>
        public enum TerminalStatus { done = 1 }

        /// <summary>
        /// Returns true only when the name matches one of the listed cases and the current Api's
        /// CompanyId equals the number tied to that case; any other name gives false.
        /// </summary>
        public static bool ErMedSersmidi(string nafn)
        {
            switch (nafn)
            {
                case "OBVENO Hjólabúðin Reiðhjólaverslun":
                    return ((BaseAPI)Api).CompanyId == 57420;
                case "Weldedor":
                    return ((BaseAPI)Api).CompanyId == 57420;
                case "Velnoza":
                    return ((BaseAPI)Api).CompanyId == 16583;
                case "QuadeRel":
                    return ((BaseAPI)Api).CompanyId == 117819;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns false at once when the company has item variants turned off. Otherwise it blocks
        /// on the variant query for this item, and returns true only if the item's _UseVariants
        /// flag is set and at least one variant detail comes back.
        /// </summary>
        public static bool ErMedVoruafbrigdi(InvItemClient itm)
        {
            if (Api.CompanyEntity.ItemVariants)
            {
                var varlist = Api.Query<InvVariantDetail>(itm).GetAwaiter().GetResult();
                return itm._UseVariants && varlist != null &&  varlist.Length > 0;
            }
            return false;
        }

        /// <summary>
        /// Its UTF-8 bytes serve as the CBC initialisation vector in EncryptString, so it must
        /// encode to exactly 16 bytes, which is the 128-bit Rijndael block size.
        /// </summary>
        private const string initVector = "PLACEHOLDER_IV16";
        /// <summary>
        /// In bits; EncryptString divides it by 8 to ask the key derivation for 32 key bytes.
        /// </summary>
        private const int keysize = 256;

        /// <summary>
        /// Uses the company's InvVariantDetailClient cache, loading it first if it is not yet in
        /// memory. Each cached variant whose _Item equals the item's Item is appended to
        /// VM.afbrigdivorunnar. The list is not cleared here, so earlier entries stay in it.
        /// </summary>
        public static async Task GetItemVariations(Torlatec.ClientTools.DataModel.InvItemClient doubleClickedItem)
        {
            SQLCache variants = VM.apinn.CompanyEntity.GetCache(typeof(Torlatec.ClientTools.DataModel.InvVariantDetailClient));
            if (variants == null)
                variants = await VM.apinn.CompanyEntity.LoadCache(typeof(Torlatec.ClientTools.DataModel.InvVariantDetailClient), VM.apinn);
            foreach (var variant in (IEnumerable<InvVariantDetail>)variants.GetNotNullArray)
            {
                if (variant._Item == doubleClickedItem.Item)
                    VM?.afbrigdivorunnar.Add(variant);
            }
        }

        /// <summary>
        /// Word-wraps recursively. Null or empty input gives "". Example with maxLength 8: "hello
        /// world foo" is longer than 8, and the last space at or before index 8 is at 5, giving
        /// "hello". The rest, "world foo", is split the same way into "world" and "foo", so the
        /// result is the three words on separate lines.
        /// </summary>
        public static string SetjaLinubilIStrenginn(string input, int maxLength)
        {
            string result = "";
            if (!string.IsNullOrEmpty(input))
            {
                if (input.Length <= maxLength)
                {
                    return input;
                }

                int breakPoint = input.LastIndexOf(' ', maxLength);
                // With no space in range, the text is cut hard at maxLength.
                if (breakPoint == -1)
                {
                    breakPoint = maxLength;
                }

                string firstPart = input.Substring(0, breakPoint);
                // TrimStart removes the space at the break, so the next line does not begin with
                // it.
                string secondPart = input.Substring(breakPoint).TrimStart();
                result = firstPart + Environment.NewLine + SetjaLinubilIStrenginn(secondPart, maxLength);
            }
            return result;
        }

         public static string EncryptedUsername { get; set; }
        public static string EncryptedPassword { get; set; }

        public static string EncryptString(string plainText, string passPhrase = null)
        {
            // Any passPhrase argument is replaced by a random seven-digit number from 1000000 up
            // to 9999999 exclusive, which then appears in plain form in the returned value.
            passPhrase = RandomNumberGenerator.GetInt32(1000000, 9999999).ToString();

            var initVectorBytes = Encoding.UTF8.GetBytes(initVector );
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            // No salt is supplied, so the derived key depends only on the passphrase.
            var password = new PasswordDeriveBytes(passPhrase, null);
            var keyBytes = password.GetBytes(keysize / 8);
            // RijndaelManaged defaults to a 128-bit block with PKCS7 padding, so the ciphertext
            // length is a multiple of 16 bytes.
            var symmetricKey = new RijndaelManaged { Mode = CipherMode.CBC };
            var encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);
            var memoryStream = new System.IO.MemoryStream();
            var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
            // Writes the padded last block; without it the final partial block would never reach
            // memoryStream.
            cryptoStream.FlushFinalBlock();
            var cipherTextBytes = memoryStream.ToArray();
            memoryStream.Close();
            cryptoStream.Close();

            // Return the encrypted string along with the plain password
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(passPhrase + ";" + Convert.ToBase64String(cipherTextBytes)));
        }

        /// <summary>
        /// Extension method that copies public fields and properties from src into same-named
        /// members of dst. Constant target fields are skipped. A source property whose value is
        /// null is skipped, so it never overwrites dst. A target property with no setter, or with
        /// an incompatible type, makes SetValue throw.
        /// </summary>
        public static void dCopy(this object dst, object src)
        {
            Type srcType = src.GetType();
            Type dstType = dst.GetType();

            // Copy fields
            foreach (FieldInfo sourceFieldInfo in srcType.GetFields())
            {
                FieldInfo targetFieldInfo = dstType.GetField(sourceFieldInfo.Name);
                if (targetFieldInfo != null && !targetFieldInfo.IsLiteral) // Check if the target field exists and is not constant
                {
                    targetFieldInfo.SetValue(dst, sourceFieldInfo.GetValue(src));
                }
            }

            // Copy properties
            foreach (PropertyInfo sourcePropertyInfo in srcType.GetProperties())
            {
                PropertyInfo targetPropertyInfo = dstType.GetProperty(sourcePropertyInfo.Name);
                if (targetPropertyInfo != null && sourcePropertyInfo.GetValue(src, null) != null) // Check if the target property exists and the source value is not null
                {
                    targetPropertyInfo.SetValue(dst, sourcePropertyInfo.GetValue(src, null), null);
                }
            }
        }

        /// <summary>
        /// Must be assigned before SkodaGogn_I_klasa or GetLastInvoiceNumber runs, since both call
        /// Log on it.
        /// </summary>
        public static XpressErrorLogger.Lvl log4j = null;
        public static string FaersluHirdir = "";
        public static object minUserRights = null;
        public static object posiLine = null;
        public static dynamic VM = null;
        public static string temp = "";
        public static bool UseExternalTerminalOverride { get; set; } = false;

        /// <summary>
        /// Logs every readable, non-indexed public instance property and every public instance
        /// field of the object. Each appears as name=value=type, sorted by name, between two
        /// separator lines carrying nafn.
        /// </summary>
        public static void SkodaGogn_I_klasa(string nafn, Object HvadaKlasiSemEr)
        {
            var members = HvadaKlasiSemEr.GetType()
                                .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                                .Where(pi => pi.CanRead)
                                .Where(pi => !pi.GetIndexParameters().Any())
                                .Select(pi => new { name = pi.Name, value = pi.GetValue(pi.GetGetMethod().IsStatic ? null : HvadaKlasiSemEr), type = pi.PropertyType, type2 = "property" }).
                Concat(HvadaKlasiSemEr.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).
                Select(fi => new { name = fi.Name, value = fi.GetValue(fi.IsStatic ? null : HvadaKlasiSemEr), type = fi.FieldType, type2 = "field" }));

             var records = from record in members orderby record.name
         
                           select $"{record.name}={record.value}={record.type}";

            log4j.Log("------------------------------------------------------------------------------------------ " + nafn, 1, true);
            log4j.Log(String.Join(Environment.NewLine, records), 1, false);
            log4j.Log("------------------------------------------------------------------------------------------ " + nafn, 1, true);
        }

        enum BrowserApplication
        {
            InternetExplorer,
            Firefox,
            Chrome,
            Opera,
            Safari,
            Edge,
            Unknown
        }

        /// <summary>
        /// Reads the Progid of the user's http handler, then reads the default value of the
        /// matching "Progid\shell\open\command" key under ClassesRoot. Any step that finds nothing,
        /// or throws, gives "".
        /// </summary>
        public static string GetBrowserLocation()
        {
            string htmlFileLocation;


            // http://www.codeproject.com/Articles/676882/Reading-from-Windows-Registry
            using (RegistryKey regKey =
             Registry.CurrentUser.OpenSubKey(
               @"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice")
          )
            {
                var RegVal = regKey?.GetValue("Progid");
                if (RegVal == null)
                    return "";
                var BrowserName = RegVal.ToString();
                switch (BrowserName)
                {
                    // Internet Explorer
                    case "IE.HTTP":
                        break;
                    // FireFox
                    case "FirefoxURL":
                        break;
                    // Chrome
                    case "ChromeHTML":
                        break;
                    // Opera
                    case "OperaStable":
                        break;
                    // Safari
                    case "SafariHTML":
                        break;
                    // Windows 10 Edge?
                    case "AppXq0fevzme2pys62n3e0fbqa7peapykr8v":
                        break;
                    // Edge
                    case "MSEdgeHTM":
                        break;
                    default:
                        break;
                }
                // The switch does not change BrowserName, so every Progid produces this key path.
                htmlFileLocation = $"{BrowserName}\\shell\\open\\command";
            }

            using (RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(htmlFileLocation))
            {
                if (regKey == null)
                {
                    htmlFileLocation = "";
                }
                else
                {
                    try
                    {
                        // Example: a command of "C:\App\b.exe" "%1" becomes c:\app\b.exe %1. That
                        // does not end in .exe, so it is cut just after the last ".exe", giving
                        // c:\app\b.exe. A missing default value makes ToString throw, and the
                        // catch turns that into "".
                        string s = regKey.GetValue(null).ToString().ToLower().Replace("\"", "");

                        if (!s.EndsWith(".exe"))
                        {
                            s = s.Substring(0, s.LastIndexOf(".exe", StringComparison.Ordinal) + 4);
                            var fileinfo = new FileInfo(s);
                        }

                        htmlFileLocation = s;
                    } catch
                    {
                        htmlFileLocation = "";
                    }

                }
                return htmlFileLocation;
            }

        }

        /// <summary>
        /// The 62 letters and digits each appear exactly twice, so every one is equally likely to
        /// be picked.
        /// </summary>
        private static string AlphanumericCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz01234567899876543210zyxwvutsrqponmlkjihgfedcbaZYXWVUTSRQPONMLKJIHGFEDCBA";
        private static Random Random = new Random();

        /// <summary>
        /// Builds the id from length independent picks from the shared Random; a length of 0 gives
        /// "".
        /// </summary>
        public static string GetRandomAlphanumericId(int length = 10)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                builder.Append(AlphanumericCharacters[Random.Next(AlphanumericCharacters.Length)]);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Blocks on the CompanySettingsClient query and returns the first row, or null when there
        /// is none.
        /// </summary>
        static async Task<CompanySettings> GetDebtorVoucherSerie()
        { 
            var companySettings = (VM.apinn.Query<CompanySettingsClient>().Result as CompanySettingsClient[]).FirstOrDefault();
            if (companySettings != null)
                return companySettings;

            return null;
        }


        public static async Task<long> GetLastInvoiceNumber(string ActionType)
        {
            var ns_settings = await GetDebtorVoucherSerie().ConfigureAwait(false);

            int? nextNumber;
            // When vouchers serve as invoices, the number comes from the debtor number series if
            // one is named, otherwise 0. When they do not, the company's _SalesInvoice value is
            // used. A null settings object makes this line throw.
            if (ns_settings._UseVoucherAsInvoice)
            {   if (ns_settings._DebtorVoucherSerie != "" )
                {// ns_settings._DebtorVoucherSerie: A specific serie is given for debtor invoices
                    // SingleOrDefault throws if more than one series has this name. If none
                    // matches, nextNumber is null, and .Value below throws
                    // InvalidOperationException.
                    nextNumber = ((IEnumerable<NumberSerieClient>)VM.apinn.Query<NumberSerieClient>().Result).Where(s => s.Serie == ns_settings._DebtorVoucherSerie).SingleOrDefault()?.Next;
                }
                else
                    nextNumber = 0; // No specific serie, the first available is used
            }
            else
                nextNumber = ns_settings._SalesInvoice;

            log4j.Log("nextNumber="+nextNumber, 1, true);

            return nextNumber.Value;
        }
    }
}
