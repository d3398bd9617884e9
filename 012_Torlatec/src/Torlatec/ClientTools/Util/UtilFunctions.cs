/*
 * Provides static client helpers for reading files and streams, localizing and formatting text,
 * reflecting over entity types and filling placeholders in email bodies. The encoding and file
 * readers borrow buffers from ReuseBuffer, return them once the data has been copied out, and
 * rewind a stream before handing it back. The reflection helpers read attributes (Display, Key,
 * ForeignKey, Price, Dimension, Reporting) to choose properties and build labels. The dimension
 * helpers all use the company's NumberOfDimensions and its _Dim1 to _Dim5 names to decide which
 * dimension properties count and what they are called. Email placeholders of the form
 * {Entity.Property[.Format]} are found, resolved by walking properties, formatted and then
 * replaced in the body.
 */
using System.Collections.Generic;
using System.IO;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.DataModel;
using System.Text;
using Torlatec.Common.Enums;
using Torlatec.ClientTools;
using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Linq;
using System.Collections;
using System.Data;
using Torlatec.Common.Utility;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Globalization;
using IOPath = System.IO.Path;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace Torlatec.ClientTools.Util
{
    public static partial class UtilFunctions
    {
        /// <summary>
        /// Entity names that the debtor/invoice overload of CheckDebtorKeyWords accepts as the
        /// first segment of a placeholder. They are parsed case-insensitively, and any other first
        /// segment leaves its placeholder untouched.
        /// </summary>
        enum EmailBodyKeywords
        {
            Debtor,
            DebtorInfo,
            DebtorInvoice,
            Creditor,
            CreditorInfo,
            CreditorInvoice,
            Invoice
        }

        /// <summary>
        /// Guesses the text encoding of a stream from one buffer-sized read and leaves the stream
        /// rewound to its start, so the stream must be seekable.
        /// </summary>
        public static Encoding FindEncoding(Stream fileStream)
        {
            Encoding enc;
            // Takes a pooled buffer, or allocates one when the pool returns null. Only this single
            // Read fills it, so detection sees at most one read's worth of bytes.
            var b = ReuseBuffer.Get(85000, 3) ?? new byte[524288];
            int len = fileStream.Read(b, 0, b.Length);
            // UTF-16 is decided from the first ten bytes at most (fewer for a shorter stream).
            // UTF-8 is checked over everything read. Anything else gets the platform default
            // encoding.
            if (ANSICodePage.IsUnicode(b, 0, Math.Min(len, 10)))
                enc = Encoding.Unicode;
            else if (ANSICodePage.IsUTF8(b, 0, len))
                enc = Encoding.UTF8;
            else
                enc = Encoding.Default;
            ReuseBuffer.ReleaseConditionel(b);
            // Rewinds so the caller's next read starts at the first byte that the detection
            // consumed.
            fileStream.Seek(0, SeekOrigin.Begin);
            return enc;
        }

        /// <summary>
        /// Same as the two-argument overload with no fallback, so undetected text is read with
        /// Encoding.Default.
        /// </summary>
        public static StreamReader CreateStreamReader(Stream fileStream)
        {
            return CreateStreamReader(fileStream, null);
        }

        /// <summary>
        /// Detects the encoding like FindEncoding, then returns a reader. It may take ownership of
        /// the caller's stream: when one read returns less than a full buffer, the stream is
        /// disposed and the reader runs over the buffered bytes.
        /// </summary>
        public static StreamReader CreateStreamReader(Stream fileStream, Encoding forUnknown)
        {
            Encoding enc;
            // A 10,485,760-byte buffer is used so most files fit in one read and never have to be
            // read twice.
            var b = ReuseBuffer.Get(10485760, 1) ?? new byte[10485760];
            int len = fileStream.Read(b, 0, b.Length);
            if (ANSICodePage.IsUnicode(b, 0, Math.Min(len, 10)))
                enc = Encoding.Unicode;
            else if (ANSICodePage.IsUTF8(b, 0, len))
                enc = Encoding.UTF8;
            else
                enc = forUnknown ?? Encoding.Default;

            // A short read is taken as the whole content. The buffer is wrapped, cut to the bytes
            // read and handed to the reader, so it is not released back to the pool here.
            if (len < b.Length)
            {
                // The caller's stream is closed on this path, so the caller must not use it after
                // this call.
                fileStream.Dispose();
                var us = new UnistreamDisposable(b);
                us.setLength(len);
                return new StreamReader(us, enc);
            }
            // For larger content the buffer goes back to the pool and the stream is rewound. The
            // reader is created with byte-order-mark detection on, so a BOM in the data can
            // override enc.
            ReuseBuffer.ReleaseConditionel(b);
            fileStream.Seek(0, SeekOrigin.Begin);
            return new StreamReader(fileStream, enc, true);
        }

        /// <summary>
        /// Reads a whole file asynchronously into a new byte array, or returns null when the path
        /// does not exist.
        /// </summary>
        public static async Task<byte[]> LoadFile(string Url)
        {
            if (!File.Exists(Url))
                return null;
            // FileShare.Read lets other readers open the file at the same time but blocks writers
            // while it is loading.
            using (var fileStream = File.Open(Url, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                var us = UnistreamReuse.Create();
                var buf = ReuseBuffer.Get(85000, 1) ?? new byte[88000];
                int bytes;
                // Appends each chunk to a pooled growable stream. A read that returns fewer bytes
                // than the buffer holds, including 0 at end of file, ends the loop.
                do
                {
                    bytes = await fileStream.ReadAsync(buf, 0, buf.Length).ConfigureAwait(false);
                    us.write(buf, 0, bytes);
                } while (bytes == buf.Length);
                ReuseBuffer.Release(buf);
                // Copies the collected bytes into a fresh array and hands the pooled stream back
                // in the same call.
                return us.ToArrayAndRelease();
            }
        }

        /// <summary>
        /// Returns the pooled (interned) instance of text and adds it to the intern pool if needed.
        /// Null passes through.
        /// </summary>
        public static string Intern(string text)
        {
            return text == null ? null : String.Intern(text);
        }

        /// <summary>
        /// Puts a space before each capital that follows a lower-case letter or digit, e.g.
        /// "UnitedKingdom" gives "United Kingdom".
        /// </summary>
        public static string PascalToSpace(string text)
        {
            // Null passes through. A capital is not split from a preceding capital, so "VATCode"
            // stays "VATCode" while "Item2Name" becomes "Item2 Name".
            if (text == null)
                return null;
            // Eight extra characters of capacity cover a few inserted spaces without the builder
            // having to grow.
            var sb = new StringBuilder(text.Length + 8);
            for (int i = 0; i < text.Length; i++)
            {
                var ch = text[i];
                if (i > 0 && char.IsUpper(ch) && char.IsLetterOrDigit(text[i - 1]) && !char.IsUpper(text[i - 1]))
                    sb.Append(' ');
                sb.Append(ch);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Unlike Intern, this never adds to the pool. It returns the pooled instance when one
        /// exists and otherwise the same string.
        /// </summary>
        public static string IsInterned(string text)
        {
            return text == null ? null : String.IsInterned(text) ?? text;
        }

        /// <summary>
        /// Builds a three-line localized message: Error plus the localized error code, Function
        /// plus inFunction, and Source plus the message. Lines are joined with CRLF.
        /// </summary>
        public static string FormatError(ErrorCodes errorCode, StandardError stndError)
        {
            var err = stndError.message;
            var prop = stndError.inProperty;

            // A message starting with "Property;" is split on ';' and needs at least four parts.
            // Parts 1 to 3 are each localized and combined as "A=B, C", so "Property;X;Y;Z" gives
            // lookup(X)=lookup(Y), lookup(Z).
            if (err != null && string.Compare(err, 0, "Property;", 0, 9) == 0)
            {
                var arr = stndError.message.Split(';');
                err = string.Format("{0}={1}, {2}", Localization.lookup(arr[1]), Localization.lookup(arr[2]), Localization.lookup(arr[3]));
            }
            // Only for a refused delete of a referenced record, and only when a property name is
            // known, a second line naming that property is appended to the source text.
            if (err != null && prop != null && errorCode == ErrorCodes.CouldNotDeleteRecordThatIsReferred)
            {
                err = string.Format("{0}\r\n{1}: {2}", err, Localization.lookup("RefInProperty"), prop);
            }
            return Localization.lookup("Error") + ": " + Localization.lookup(errorCode.ToString()) + "\r\n" + Localization.lookup("Function") + ": " + stndError.inFunction + "\r\n" + Localization.lookup("Source") + ": " + err;
        }

        /// <summary>
        /// Maps a file type to a file-dialog filter in "description|pattern" form. HTML returns two
        /// description/pattern pairs, and any unlisted type gets the all-files filter.
        /// </summary>
        public static string GetFilteredExtensions(FileextensionsTypes docType)
        {
            switch (docType)
            {
                /* Images */
                case FileextensionsTypes.BMP:
                    return "Bitmap Image (.bmp)|*.bmp";
                case FileextensionsTypes.GIF:
                    return "Gif Image (.gif)|*.gif";
                case FileextensionsTypes.IEF:
                    return "Image File (.ief)|*ief";
                case FileextensionsTypes.JFIF:
                    return "JPEG Image (.jfif)|*.jfif";
                case FileextensionsTypes.JPEG:
                    return "JPEG Image |*.jpg; *.jpeg; *.jpe";
                case FileextensionsTypes.PNG:
                    return "PNG Image (.png)|*.png";
                case FileextensionsTypes.SVG:
                    return "SVG Image (.svg)|*.svg";
                case FileextensionsTypes.TIFF:
                    return "TIF Image |*.tif; *.tiff";

                /* Normal File Types */
                case FileextensionsTypes.TXT:
                    return "Text Files (.txt)|*.txt";
                case FileextensionsTypes.PDF:
                    return "PDF Files (.pdf)|*.pdf";
                case FileextensionsTypes.DOC:
                    return "MS-Word (.doc)|*.doc";
                case FileextensionsTypes.DOCX:
                    return "MS-Word (.docx)|*.docx";
                case FileextensionsTypes.XLS:
                    return "MS-Excel (.xls)|*.xls";
                case FileextensionsTypes.XLSX:
                    return "MS-Excel (.xlsx)|*.xlsx";
                case FileextensionsTypes.HTML:
                    return "HTML Webpage(.htm)|*.htm|HTML Complete(.html)|*.html";
                case FileextensionsTypes.MHT:
                    return "Web Archive,Single File(.mht)|*.mht";
                case FileextensionsTypes.ODT:
                    return "Open Document Text (.odt)|*.odt";
                case FileextensionsTypes.XML:
                    return "Word XML Document (.xml)|*.xml";
                case FileextensionsTypes.ENUB:
                    return "Electronic Publication (.enub)|*.enub";
                case FileextensionsTypes.CSV:
                    return "Comma Sepearated Values (.csv)|*.csv";
                case FileextensionsTypes.MSG:
                    return "Microsoft Outlook (.msg)|*.msg";
                case FileextensionsTypes.EML:
                    return "Email Files (.eml)|*.eml";
                case FileextensionsTypes.ODS:
                    return "Open Document Spreadsheet (.ods)|*.ods";
                default:
                    return "All Files (.*)|*.*";
            }
        }

        /// <summary>
        /// Resolves a language in this order: the debtor's own language, the language of the
        /// debtor's country, the language of the company's country, then Language.Default.
        /// </summary>
        public static Language GetLanguage(DCAccount debtor, Company Comp = null)
        {
            if (debtor != null)
            {
                // An explicit language on the debtor wins even when its country says otherwise.
                if (debtor._Language != Language.Default)
                    return debtor._Language;
                if (debtor._Country != 0)
                    return Country2Language.Convert(debtor._Country);
                if (Comp == null) // we are getting from company only when we are missing from both debtor language and country.
                    Comp = Company.Get(debtor.CompanyId);
            }
            // When both debtor and Comp are null, no company is fetched and Language.Default comes
            // back.
            return Comp != null ? Country2Language.Convert((CountryCode)Comp._Country) : Language.Default;
        }

        /// <summary>
        /// Gives a display name for a country: the localized text if a translation exists,
        /// otherwise the enum name spaced out by PascalToSpace. Code 0 or an unknown code gives
        /// null.
        /// </summary>
        public static string CountryName(CountryCode Country)
        {
            if (Country == 0) return null;
            var n = AppEnums.Countries.ToString((int)Country);
            if (n == null) return null;
            var lookup = Localization.lookup(n);
            // Reference comparison on purpose: a lookup that returns the very same string object
            // as the key counts as having no translation.
            if ((Object)lookup != (Object)n)
                return lookup;
            return UtilFunctions.PascalToSpace(n);
        }

        /// <summary>
        /// Parses a country name case-insensitively after removing spaces, so "United Kingdom"
        /// matches UnitedKingdom. Null or unparseable text keeps OrgValue.
        /// </summary>
        public static CountryCode SetCountry(string value, CountryCode OrgValue)
        {
            if (value == null)
                return OrgValue;
            CountryCode result;
            // Enum.TryParse also accepts numeric text, so "45" yields code 45 whether or not a
            // member has that value.
            var result2 = Enum.TryParse(value.Replace(" ", ""), true, out result);
            if (result2)
                return result;
            return OrgValue;
        }

        /// <summary>
        /// Default maps to the thread's current culture. A culture name that CultureInfo rejects is
        /// caught and also falls back to the current culture.
        /// </summary>
        public static CultureInfo GetCultureInfo(Language language)
        {
            try
            {
                return language != Language.Default
                    ? new CultureInfo(GetCultureNameFromLanguage(language))
                    : CultureInfo.CurrentCulture;
            }
            catch
            {
                return CultureInfo.CurrentCulture;
            }
        }

        /// <summary>
        /// Same as GetCultureInfo but falls back to the current UI culture, which is used for
        /// resource lookup rather than number and date formatting.
        /// </summary>
        public static CultureInfo GetUICultureInfo(Language language)
        {
            try
            {
                return language != Language.Default
                    ? new CultureInfo(GetCultureNameFromLanguage(language))
                    : CultureInfo.CurrentUICulture;
            }
            catch
            {
                return CultureInfo.CurrentUICulture;
            }
        }

        /// <summary>
        /// Builds a culture name from the lower-cased enum name: en gives "en-001" and da gives
        /// "da-DK". The four English regional variants are split on '_' into language and country
        /// parts. Every other language returns its bare lower-cased name.
        /// </summary>
        private static string GetCultureNameFromLanguage(Language language)
        {
            string langName = language.ToString().ToLower();
            string countryName = null;
            switch (language)
            {
                case Language.en:
                    countryName = "001";
                    break;
                case Language.da:
                    countryName = "DK";
                    break;
                case Language.en_US:
                case Language.en_GB:
                case Language.en_AU:
                case Language.en_CA:
                    // For en_GB the name "en_gb" splits into "en" and "gb". "gb" is parsed
                    // case-insensitively into CountryISOCode, and that member's name becomes the
                    // region. If parsing fails, just "en" is returned.
                    var langSplit = new StringSplit('_');
                    var split = langSplit.Split(langName);
                    langName = split[0];
                    if (Enum.TryParse(split[1], true, out CountryISOCode res))
                    {
                        countryName = res.ToString();
                    }
                    break;
            }
            if (!string.IsNullOrEmpty(countryName))
                return langName + "-" + countryName;
            return langName;
        }

        /// <summary>
        /// Localizes text and parameter, then puts the parameter into {0}. It lower-cases the whole
        /// parameter when the placeholder sits past the start of the sentence, so "Delete {0}?"
        /// with "Account" gives "Delete account?", while "{0} deleted" keeps "Account".
        /// </summary>
        public static string ToLowerConditional(string text, string parameter)
        {
            if (text == null)
                return null;
            text = Localization.lookup(text);
            // With no parameter, the localized text is returned without String.Format, so braces
            // in it are left as they are.
            if (parameter == null)
                return text;
            parameter = Localization.lookup(parameter);
            // Single-character parameters are never lowered. The index must exceed 3, so a
            // placeholder within the first four characters counts as the start of the sentence.
            if (parameter.Length > 1 && text.IndexOf("{0}") > 3)
            {
                var ch = parameter[0];
                // Lowers only when the first character is an ASCII capital or any character above
                // 128, which lets capitalized non-ASCII words through the test.
                if ((ch >= 'A' && ch <= 'Z') || ch > 128)
                    parameter = parameter.ToLower();
            }
            return String.Format(text, parameter);
        }

        /// <summary>
        /// Find the seperator current user is using.
        /// Normally it is , or ;
        /// If fails it is , for english culture
        /// </summary>
        public static char GetDefaultDeLimiter()
        {
            var cul = System.Globalization.CultureInfo.CurrentCulture;
            var separator = cul.TextInfo.ListSeparator;
            // A list separator longer or shorter than one character cannot be returned as a char,
            // so ',' is used instead.
            return (separator.Length != 1) ? ',' : separator[0];
        }

        /// <summary>
        /// This presumes that weeks start with Monday.
        /// Week 1 is the 1st week of the year with a Thursday in it.
        /// </summary>
        public static int GetIso8601WeekOfYear(DateTime date)
        {
            var day = System.Globalization.CultureInfo.InvariantCulture.Calendar.GetDayOfWeek(date);
            // Monday to Wednesday are moved forward three days into Thursday to Saturday of the
            // same week, so the week is counted by the year its Thursday falls in. Without this,
            // GetWeekOfYear can report week 53 for late-December days that ISO 8601 places in week
            // 1.
            if (day >= DayOfWeek.Monday && day <= DayOfWeek.Wednesday)
            {
                date = date.AddDays(3);
            }

            return System.Globalization.CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        }

        /// <summary>
        /// Only prompts starting with '@' are localized, and the '@' is dropped. Text up to the
        /// first character that is not an ASCII letter or digit is the lookup key, and the rest is
        /// kept as typed.
        /// </summary>
        public static string LocalizePrompt(string userFieldPrompt)
        {
            if (userFieldPrompt == null)
                return null;
            if (!userFieldPrompt.StartsWith("@"))
                return userFieldPrompt;

            string localizePrompt = null;
            var modifiedPrompt = userFieldPrompt.Remove(0, 1);

            // For "@Due date:" the space at index 3 splits it, giving lookup("Due") + " date:".
            // For "@Amount" there is no match and the whole "Amount" is looked up.
            var rgx = new Regex("[^a-zA-Z0-9]");
            var match = rgx.Match(modifiedPrompt);

            //once a special character found other chars are omited
            if (match.Success)
            {
                var index = match.Index;
                var base_prompt = modifiedPrompt.Substring(0, index);
                var postfix_prompt = modifiedPrompt.Remove(0, index);
                localizePrompt = Localization.lookup(base_prompt.Trim()) + postfix_prompt;
            }
            else //for all the compelete alphanumeric prompts
            {
                localizePrompt = Localization.lookup(modifiedPrompt.Trim());
            }
            return localizePrompt;
        }
        /// <summary>
        /// Builds a DataTable with one column per public property of entType and one row per
        /// entity. It can drop fields with no access right or Reporting-marked reference
        /// properties, and it uses Display names as captions.
        /// </summary>
        public static DataTable BuildDataTable(IList<TorlatecBaseEntity> lst, Type entType, Company comp, bool removeRefProps = false, bool showActualProps = false, bool checkForAccessFields = false)
        {
            var dt = new DataTable(entType.Name);
            // comp must be non-null when checkForAccessFields is true. Otherwise it is used only
            // with null-propagation.
            var tableFields = checkForAccessFields ? comp.GetFieldRights(entType) : null;
            foreach (var p in entType.GetProperties())
            {
                // Fields missing from the rights list count as Mandatory in GetFieldAccess, so
                // only fields explicitly set to No are hidden.
                if ((tableFields != null) && (GetFieldAccess(tableFields, p.Name) == (int)Torlatec.DataModel.TableFieldRight.FieldRight.No))
                    continue;
                var col = new DataColumn();
                col.ColumnName = p.Name;
                if (p.GetCustomAttributes(typeof(ReportingAttribute), true).Length > 0)
                {
                    if (removeRefProps)
                        continue;
                    // DataColumn does not accept Nullable<T> types, so the underlying type is
                    // used. For Reporting properties a company-specific user type replaces it when
                    // comp supplies one.
                    var t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                    var newType = comp?.GetUserType(t);
                    col.DataType = newType ?? t;
                }
                else
                    col.DataType = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;

                // Captions come from DisplayAttribute unless showActualProps asks for raw property
                // names.
                if (!showActualProps)
                {
                    var attr = p.GetCustomAttributes(typeof(DisplayAttribute), false);
                    if (attr != null && attr.Count() > 0)
                        col.Caption = attr?.Cast<DisplayAttribute>()?.Single()?.GetName();
                }

                dt.Columns.Add(col);
            }
            // Values are read through TypeDescriptor rather than the PropertyInfos above.
            // Properties that got no column are skipped by the Contains check.
            var properties = TypeDescriptor.GetProperties(entType);
            foreach (var rec in lst)
            {
                var row = dt.NewRow();
                foreach (PropertyDescriptor prop in properties)
                {
                    try
                    {
                        if (dt.Columns.Contains(prop.Name))
                            row[prop.Name] = prop.GetValue(rec) ?? DBNull.Value;
                    }
                    catch
                    {
                        // A getter or type conversion that throws leaves that cell empty instead
                        // of stopping the whole table.
                        row[prop.Name] = DBNull.Value;
                    }
                }
                dt.Rows.Add(row);
            }
            return dt;
        }

        /// <summary>
        /// Reads rows[0].elements[0].distance.value from a JSON response, divides by 1000 and
        /// rounds, so 12345 with decimals 1 gives 12.3.
        /// </summary>
        public static double GetDistance(string content, int decimals)
        {
            // Parse runs outside the try, so malformed JSON throws to the caller. Only a missing
            // or non-numeric token is caught.
            var result = JObject.Parse(content);
            int distance = 0;
            try
            {
                distance = (int)result.SelectToken("rows[0].elements[0].distance.value");
                // A missing token makes the int cast throw, and the catch then returns the initial
                // 0.
                return Math.Round(distance / 1000d, decimals);
            }
            catch { return distance; }
        }

        public static bool HasInputFieldDataAttribute(PropertyInfo propertyInfo)
        {
            // Null property gives false. The attribute is also looked for on inherited
            // declarations.
            return propertyInfo != null && propertyInfo.GetCustomAttributes(typeof(InputFieldDataAttribute), true).Length != 0;
        }

        /// <summary>
        /// Get Display name for a property
        /// </summary>
        public static string GetDisplayNameFromPropertyInfo(PropertyInfo propertyInfo)
        {
            // Resolution order: the property name when there is no DisplayAttribute, then
            // Display.Name when it has no ResourceType or the resource has no property of that
            // name, otherwise the resource property's value.
            if (propertyInfo == null)
                return null;
            var attr = propertyInfo.GetCustomAttributes(typeof(DisplayAttribute), true);
            if (attr.Length == 0)
                return propertyInfo.Name;
            var dispAttr = (DisplayAttribute)attr[0];
            var tp = dispAttr.ResourceType;
            if (tp == null)
                return dispAttr.Name;
            var prop = tp.GetProperty(dispAttr.Name);

            if (prop == null)
                return dispAttr.Name;

            // The resource property is read as a static one, since the target argument is ignored
            // for static properties. A null value gives null.
            return prop.GetValue(0)?.ToString();
        }

        /// <summary>
        /// Returns the simple name of the foreign-key table type, the last dot-separated part of
        /// its full name, e.g. "Torlatec.DataModel.GLDimType1" gives "GLDimType1". Without the
        /// attribute or a table, the property name is returned.
        /// </summary>
        public static string GetForiegnKeyTypeFromPropertyInfo(PropertyInfo propertyInfo)
        {
            if (propertyInfo == null)
                return null;
            var attr = propertyInfo.GetCustomAttributes(typeof(ForeignKeyAttribute), true);
            if (attr.Length == 0)
                return propertyInfo.Name;
            var tp = ((ForeignKeyAttribute)attr[0]).ForeignKeyTable;
            if (tp == null)
                return propertyInfo.Name;
            return tp.ToString().Split('.')[tp.ToString().Split('.').Length - 1];
        }
        public static bool HasPriceAttribute(PropertyInfo propertyInfo)
        {
            // Null property gives false, unlike the email and URL checks below, which need a
            // non-null property.
            return propertyInfo != null && propertyInfo.GetCustomAttributes(typeof(PriceAttribute), true).Length != 0;
        }

        public static bool HasEmailAttribute(PropertyInfo propertyInfo)
        {
            // Only the first DataTypeAttribute found is checked, and it must say EmailAddress.
            Object[] attributes = propertyInfo.GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.DataTypeAttribute), true);
            if (attributes != null && attributes.Length > 0)
            {
                var match = (attributes[0] as System.ComponentModel.DataAnnotations.DataTypeAttribute).DataType == DataType.EmailAddress;
                if (match) return true;
            }
            return false;
        }

        public static bool HasURLAttribute(PropertyInfo propertyInfo)
        {
            // Same as HasEmailAttribute but tests for DataType.Url.
            Object[] attributes = propertyInfo.GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.DataTypeAttribute), true);
            if (attributes != null && attributes.Length > 0)
            {
                var match = (attributes[0] as System.ComponentModel.DataAnnotations.DataTypeAttribute).DataType == DataType.Url;
                if (match) return true;
            }
            return false;
        }


        /// <summary>
        /// Returns the PriceAttribute's Mask, or the default mask when there is no attribute or its
        /// Mask is null or empty.
        /// </summary>
        public static string GetPriceAttributeMask(PropertyInfo propertyInfo)
        {
            if (HasPriceAttribute(propertyInfo))
            {
                var attr = propertyInfo.GetCustomAttributes(typeof(PriceAttribute), true);
                if(attr.Length != 0){
                    var priceAttr = attr[0] as PriceAttribute;
                    if (!string.IsNullOrEmpty(priceAttr.Mask))
                        return priceAttr.Mask;
                }
            }
            return "##,##,##,##,##,##,##0.00###"; //Default
        }

        /// <summary>
        /// Collects the dimension properties of a type in the order reflection returns them. The
        /// counting in GetPropertyInfoForDimensionFromType and GetAllDimensionProperties depends on
        /// that order.
        /// </summary>
        public static List<PropertyInfo> GetDimensionPropertiesInfoFromType(Type type)
        {
            var lst = new List<PropertyInfo>();
            foreach (var p in type.GetProperties())
            {
                if (IsDimensionPropertyInfo(p))
                    lst.Add(p);
            }
            return lst;
        }

        /// <summary>
        /// A property counts as a dimension when it has DimensionAttribute, or a
        /// ForeignKeyAttribute whose table type derives directly from GLDimType. Only the immediate
        /// base type is checked.
        /// </summary>
        public static bool IsDimensionPropertyInfo(PropertyInfo dimPropInfo)
        {
            if (dimPropInfo.GetCustomAttributes(typeof(DimensionAttribute), true).Length != 0)
                return true;
            var attr = dimPropInfo.GetCustomAttributes(typeof(ForeignKeyAttribute), true);
            if (attr.Length != 0)
            {
                var tp = ((ForeignKeyAttribute)attr[0]).ForeignKeyTable;
                if (tp != null)
                {
                    if (tp.BaseType == typeof(Torlatec.DataModel.GLDimType))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps dimension properties that are enabled for the company and have a company name.
        /// Nothing is returned when the company has no dimensions.
        /// </summary>
        public static List<PropertyInfo> GetPropertyInfoForDimensionFromType(Type type, Company comp)
        {
            int nDimensions = comp.NumberOfDimensions;
            if (nDimensions == 0)
                return new List<PropertyInfo>();

            var lstPropInfo = GetDimensionPropertiesInfoFromType(type);
            var lstDim = new List<PropertyInfo>(lstPropInfo.Count);

            // The counter runs 1 to 5 and then starts again, so in each run of five dimension
            // properties only the first nDimensions are kept. With two dimensions and seven
            // properties, positions 1, 2, 6 and 7 pass.
            int c = 0;
            foreach (var d in lstPropInfo)
            {
                c++;
                if (c <= nDimensions)
                {
                    // A dimension the company has not named, with a null or empty _DimN, is left
                    // out even when enabled.
                    if (!string.IsNullOrEmpty(GetDimensionDisplayName(d, comp)))
                        lstDim.Add(d);
                }
                if (c >= 5)
                    c = 0;
            }
            return lstDim.Where(d => d != null).ToList();
        }

        /// <summary>
        /// Includes inherited DisplayAttribute declarations. This list is the base for the
        /// display-property name helpers below.
        /// </summary>
        public static List<PropertyInfo> GetDisplayAttributePropertiesInfoFromType(Type type)
        {
            var lstPropInfo = type.GetProperties().Where(p => p.GetCustomAttributes(typeof(DisplayAttribute), true).Length != 0);
            return lstPropInfo.ToList();
        }

        /// <summary>
        /// isReadWrite null keeps everything, true keeps only writable properties and false keeps
        /// only read-only ones.
        /// </summary>
        public static List<PropertyInfo> GetDisplayAttributeNonReadOnlyPropertiesFromType(Type type, bool? isReadWrite)
        {
            var lstPropInfo = GetDisplayAttributePropertiesInfoFromType(type);
            var lstProps = new List<PropertyInfo>(lstPropInfo.Count);
            foreach (var p in lstPropInfo)
            {
                if (isReadWrite != null)
                {
                    if (p.CanWrite != isReadWrite)
                        continue;
                }
                lstProps.Add(p);
            }
            return lstProps;
        }

        /// <summary>
        /// Same filtering as above, returning names. hideNoSQL also drops properties marked with
        /// NoSQL.
        /// </summary>
        public static List<string> GetAllNonReadOnlyDisplayPropertyNames(Type MellezaBaseEntityType, bool? isReadWrite, bool hideNoSQL = false)
        {
            var lstPropInfo = GetDisplayAttributePropertiesInfoFromType(MellezaBaseEntityType);
            var lstPropNames = new List<string>(lstPropInfo.Count);
            foreach (var p in lstPropInfo)
            {
                if (isReadWrite != null)
                {
                    if (p.CanWrite != isReadWrite)
                        continue;
                }
                if (hideNoSQL && p.GetCustomAttributes(typeof(NoSQL), true).Length > 0)
                    continue;
                lstPropNames.Add(p.Name);
            }
            return lstPropNames;
        }

        /// <summary>
        /// Maps property name to a label. Key properties with showKey read "Name (Display
        /// KeyField)", and the rest use ConcatParenthesis of the name and display name.
        /// Dictionary.Add throws if a name repeats.
        /// </summary>
        public static Dictionary<string, string> GetCustomFormattedNonReadOnlyDisplayPropertyNames(Type mellezaBaseEntityType, bool? isReadWrite, bool hideNoSQL = false, bool showKey = false)
        {
            var lstPropInfo = GetDisplayAttributePropertiesInfoFromType(mellezaBaseEntityType);
            var lstPropValuePairs = new Dictionary<string, string>(lstPropInfo.Count);
            foreach (var p in lstPropInfo)
            {
                if (isReadWrite != null)
                {
                    if (p.CanWrite != isReadWrite)
                        continue;
                }
                if (hideNoSQL && p.GetCustomAttributes(typeof(NoSQL), true).Length > 0)
                    continue;

                var displayName = GetDisplayNameFromPropertyInfo(p);
                if (showKey && ProperyHasKeyAttribute(p))
                    lstPropValuePairs.Add(p.Name, $"{p.Name} ({GetDisplayNameFromPropertyInfo(p)} {Localization.lookup("KeyField")})");
                else
                    lstPropValuePairs.Add(p.Name, Torlatec.Common.Utility.Util.ConcatParenthesis(p.Name, GetDisplayNameFromPropertyInfo(p)));
            }
            return lstPropValuePairs;
        }

        /// <summary>
        /// Like the previous method, but adds a localized foreign-key part naming the referenced
        /// table. For a key that is also a foreign key: "Name ([ForeignKeyRererence] GLDimType1)
        /// ([KeyField])", with the bracketed words localized.
        /// </summary>
        public static Dictionary<string, string> GetCustomFormattedNonReadOnlyDisplayPropertyNameAndForeignKeyType(Type mellezaBaseEntityType, bool? isReadWrite, bool hideNoSQL = false, bool showKey = false)
        {
            var lstPropInfo = GetDisplayAttributePropertiesInfoFromType(mellezaBaseEntityType);
            var lstPropValuePairs = new Dictionary<string, string>(lstPropInfo.Count);
            foreach (var p in lstPropInfo)
            {
                if (isReadWrite != null)
                {
                    if (p.CanWrite != isReadWrite)
                        continue;
                }
                if (hideNoSQL && p.GetCustomAttributes(typeof(NoSQL), true).Length > 0)
                    continue;

                var displayName = GetDisplayNameFromPropertyInfo(p);
                // showKey only changes labels of key properties. A plain foreign key gets its
                // reference note whatever showKey is.
                if (showKey && ProperyHasKeyAttribute(p))
                {
                    if (ProperyHasForeignKeyAttribute(p))
                        lstPropValuePairs.Add(p.Name, $"{p.Name} ([{Localization.lookup("ForeignKeyRererence")}] {GetForiegnKeyTypeFromPropertyInfo(p)}) ([{Localization.lookup("KeyField")}])");
                    else
                        lstPropValuePairs.Add(p.Name, $"{p.Name} ({GetDisplayNameFromPropertyInfo(p)} {Localization.lookup("KeyField")})");
                }
                else if (ProperyHasForeignKeyAttribute(p))
                    lstPropValuePairs.Add(p.Name, $"{p.Name} ({GetDisplayNameFromPropertyInfo(p)}) ([{Localization.lookup("ForeignKeyRererence")}] {GetForiegnKeyTypeFromPropertyInfo(p)})");
                else
                    lstPropValuePairs.Add(p.Name, Torlatec.Common.Utility.Util.ConcatParenthesis(p.Name, GetDisplayNameFromPropertyInfo(p)));
            }
            return lstPropValuePairs;
        }

        /// <summary>
        /// The property must be non-null. Inherited attributes count.
        /// </summary>
        public static bool ProperyHasKeyAttribute(PropertyInfo propertyInfo)
        {
            return propertyInfo.GetCustomAttributes(typeof(KeyAttribute), true).Length > 0;
        }
        public static bool ProperyHasForeignKeyAttribute(PropertyInfo propertyInfo)
        {
            return propertyInfo.GetCustomAttributes(typeof(ForeignKeyAttribute), true).Length > 0;
        }

        /// <summary>
        /// Starts the recursive walk at depth 4, so the root plus up to four levels of
        /// Reporting-marked references contribute names to one flat list.
        /// </summary>
        public static List<string> GetAllDisplayPropertyNames(Type type, Company company, bool includeNestedProperties = true, bool includeDimensions = true)
        {
            var lst = new List<string>();
            GetAllDisplayPropertyNames(type, company, 4, ref lst, includeNestedProperties, includeDimensions);
            return lst;
        }

        /// <summary>
        /// Appends display property names, dimension property names when the company has
        /// dimensions, and then the names of Reporting-marked references, recursing into each
        /// referenced type. Names are not qualified by path, so different levels can add the same
        /// name.
        /// </summary>
        public static void GetAllDisplayPropertyNames(Type type, Company company, int level, ref List<string> propertyRefList, bool includeNestedProperties = true, bool includeDimensions = true)
        {
            var lstPropInfo = GetDisplayAttributePropertiesInfoFromType(type);
            // company must be non-null, since it is read here and in every recursive call.
            if (includeDimensions && company.NumberOfDimensions > 0)
                lstPropInfo.AddRange(GetDimensionPropertiesInfoFromType(type));

            propertyRefList.AddRange(lstPropInfo.Select(p => p.Name));

            // At level 0 the reference names are not expanded, which limits recursion depth and
            // stops cycles between types that refer to each other.
            if (includeNestedProperties && level > 0)
            {
                var lstNested = GetNestedAttributePropertiesInfoFromType(type);
                foreach (var p in lstNested)
                {
                    // Resolves the company's user type for the reference. The name is added before
                    // the recursion, so it appears even when the recursion is skipped.
                    var tp = company.GetUserTypeNotNull(p.PropertyType);
                    propertyRefList.Add(p.Name);
                    // A generic base-entity reference is resolved through an instance of the outer
                    // type, which must have a parameterless constructor. Its MasterType, for
                    // TableData or TableTrans, gives the real type, and a null MasterType skips
                    // the recursion.
                    if (p.PropertyType == typeof(TorlatecBaseEntity))
                    {
                        var objBase = Activator.CreateInstance(type);
                        var tableData = (objBase as TableData);
                        if (tableData != null)
                        {
                            if (tableData.MasterType == null)
                                continue;
                            tp = Global.BaseType2ClientRefType(tableData.MasterType);
                        }
                        else
                        {
                            var tableTrans = (objBase as TableTrans);
                            if (tableTrans != null)
                            {
                                if (tableTrans.MasterType == null)
                                    continue;
                                tp = Global.BaseType2ClientRefType(tableTrans.MasterType);
                            }
                        }
                    }
                    GetAllDisplayPropertyNames(tp, company, level - 1, ref propertyRefList, includeNestedProperties, includeDimensions);
                }
            }
        }

        /// <summary>
        /// Reporting-marked properties are treated as navigable references both here and in
        /// BuildDataTable.
        /// </summary>
        public static IEnumerable<PropertyInfo> GetNestedAttributePropertiesInfoFromType(Type type)
        {
            return type.GetProperties().Where(p => p.GetCustomAttributes(typeof(ReportingAttribute), true).Length > 0);
        }

        /// <summary>
        /// Get dimension names if the type for which reporting being done has dimension field.
        /// Return an empty list if not.
        /// </summary>
        public static List<string> GetAllDimensionPropertiesFromType(Type type, Company comp)
        {
            // Returns the company's dimension names, not property names, and only when the type
            // has at least one dimension property.
            if (comp.NumberOfDimensions > 0 && GetDimensionPropertiesInfoFromType(type).Count > 0)
                return GetAllDimensionProperties(comp);
            return new List<string>();
        }

        /// <summary>
        /// Returns the company's dimension names only when the type has at least one writable
        /// dimension property.
        /// </summary>
        public static List<string> GetAllWriteOnlyDimensionPropertiesFromType(Type type, Company comp)
        {
            if (comp.NumberOfDimensions > 0)
            {
                var writableDims = GetDimensionPropertiesInfoFromType(type).Where(x => x.CanWrite).ToList();
                if (writableDims.Count > 0)
                    return GetAllDimensionProperties(comp);
            }
            return new List<string>();
        }

        public static List<string> GetAllInputPropertiesFromType(Type type, Company comp)
        {
            // Lists names of properties marked with InputFieldDataAttribute, including inherited
            // ones.
            return type.GetProperties().Where(p => p.GetCustomAttributes(typeof(InputFieldDataAttribute), true).Length != 0).Select(p => p.Name).ToList();
        }

        /// <summary>
        /// Replaces exactly "Dimension1" to "Dimension5" with the company's names for them. Other
        /// text, including other "Dim…" strings, comes back unchanged. The result is null when the
        /// matching _DimN is null.
        /// </summary>
        public static string GetActualDisplayName(string localizedStringValue, Company comp)
        {
            if ((localizedStringValue != null) && (string.Compare(localizedStringValue, 0, "Dim", 0, 3) == 0) && comp != null) // fetch the dimension names from the company object
            {
                switch (localizedStringValue)
                {
                    case "Dimension1": return comp._Dim1;
                    case "Dimension2": return comp._Dim2;
                    case "Dimension3": return comp._Dim3;
                    case "Dimension4": return comp._Dim4;
                    case "Dimension5": return comp._Dim5;
                }
            }
            return localizedStringValue;
        }

        /// <summary>
        /// Maps a property to its company dimension name. DimensionAttribute wins, otherwise the
        /// foreign-key table's simple name GLDimType1 to GLDimType5 decides. The result is null
        /// when comp or the property is null or nothing matches.
        /// </summary>
        public static string GetDimensionDisplayName(PropertyInfo fieldPropertyInfo, Company comp)
        {
            string dispName = null;
            if (comp != null && fieldPropertyInfo != null)
            {
                var lstAttr = fieldPropertyInfo.GetCustomAttributes(typeof(DimensionAttribute), true);
                if (lstAttr.Length != 0)
                {
                    var dimAttr = (DimensionAttribute)lstAttr[0];
                    switch (dimAttr.Type)
                    {
                        case DimensionType.Dimension1:
                            dispName = comp._Dim1; break;
                        case DimensionType.Dimension2:
                            dispName = comp._Dim2; break;
                        case DimensionType.Dimension3:
                            dispName = comp._Dim3; break;
                        case DimensionType.Dimension4:
                            dispName = comp._Dim4; break;
                        case DimensionType.Dimension5:
                            dispName = comp._Dim5; break;
                    }
                }
                else
                {
                    var foreignKeyAttr = fieldPropertyInfo.GetCustomAttributes(typeof(ForeignKeyAttribute), true);
                    if (foreignKeyAttr.Length != 0)
                    {
                        var dimAttr = (ForeignKeyAttribute)foreignKeyAttr[0];
                        switch (dimAttr.ForeignKeyTable?.Name)
                        {
                            case "GLDimType1":
                                dispName = comp._Dim1; break;
                            case "GLDimType2":
                                dispName = comp._Dim2; break;
                            case "GLDimType3":
                                dispName = comp._Dim3; break;
                            case "GLDimType4":
                                dispName = comp._Dim4; break;
                            case "GLDimType5":
                                dispName = comp._Dim5; break;
                        }
                    }
                }
            }
            return dispName;
        }

        /// <summary>
        /// Builds labels for the given dimension properties using the same repeating 1-to-5 counter
        /// as GetPropertyInfoForDimensionFromType, so each run of five contributes only its first
        /// NumberOfDimensions entries.
        /// </summary>
        public static List<string> GetAllDimensionProperties(Company comp, List<PropertyInfo> dimensionPropertyInfos, bool forceShowPropertyName = false)
        {
            if (comp.NumberOfDimensions == 0)
                return new List<string>();

            var lstDim = new List<string>(dimensionPropertyInfos.Count);
            int nDims = comp.NumberOfDimensions;

            int c = 0;
            foreach (var propInfo in dimensionPropertyInfos)
            {
                c++;
                if (c <= nDims)
                {
                    var dispName = GetDimensionDisplayName(propInfo, comp);
                    if (!string.IsNullOrEmpty(dispName))
                    {
                        // The property name is appended in parentheses, e.g.
                        // "Department(Dimension1)", when forced or when the foreign key asks for
                        // it. GetDimensionPropertyNameFromDisplayName reads this form back.
                        if (ShowPropertyNameInDisplayName(propInfo) || forceShowPropertyName)
                        {
                            lstDim.Add(dispName + "(" + propInfo.Name + ")");
                        }
                        else
                        {
                            lstDim.Add(dispName);
                        }
                    }
                }
                if (c >= 5)
                    c = 0;
            }

            return lstDim.Where(d => d != null).ToList();
        }

        /// <summary>
        /// Turns a label back into a property name. A label with parentheses yields the text inside
        /// them. Otherwise the label is matched against _Dim1 to _Dim5, and the first property of
        /// baseType whose foreign key points to that GLDimType is returned. The label must be
        /// non-null.
        /// </summary>
        public static string GetDimensionPropertyNameFromDisplayName(string dimensionDisplayName, Type baseType, Company comp)
        {
            if (dimensionDisplayName.Contains('(') && dimensionDisplayName.Contains(')'))
            {
                return GetSubStringBetweenParentheses('(', ')', dimensionDisplayName);
            }
            string propName = null;
            Type dimType = null;
            // Ordinal comparison, checked from 1 to 5, so when two company dimensions share a name
            // the lower-numbered one wins.
            if (string.Compare(comp._Dim1, dimensionDisplayName) == 0)
                dimType = typeof(GLDimType1);
            else if (string.Compare(comp._Dim2, dimensionDisplayName) == 0)
                dimType = typeof(GLDimType2);
            else if (string.Compare(comp._Dim3, dimensionDisplayName) == 0)
                dimType = typeof(GLDimType3);
            else if (string.Compare(comp._Dim4, dimensionDisplayName) == 0)
                dimType = typeof(GLDimType4);
            else if (string.Compare(comp._Dim5, dimensionDisplayName) == 0)
                dimType = typeof(GLDimType5);
            // Returns null when the label matches no company dimension, when baseType is null, or
            // when no property references that dimension type.
            if (dimType != null && baseType != null)
            {
                var dims = baseType.GetProperties().Where(p => p.GetCustomAttributes(typeof(ForeignKeyAttribute), true).Length != 0);
                foreach (var p in dims)
                {
                    if ((p.GetCustomAttribute(typeof(ForeignKeyAttribute)) as ForeignKeyAttribute).ForeignKeyTable == dimType)
                    {
                        propName = p.Name;
                        break;
                    }
                }
            }
            return propName;
        }

        public static bool ShowPropertyNameInDisplayName(PropertyInfo propInfo)
        {
            // Only the first ForeignKeyAttribute is looked at, and a property without one never
            // shows its name.
            var attr = propInfo.GetCustomAttributes(typeof(ForeignKeyAttribute), true).FirstOrDefault() as ForeignKeyAttribute;
            return attr != null && attr.ShowPropertyName;
        }

        /// <summary>
        /// Returns the company's dimension names 1 to NumberOfDimensions in order, stopping at the
        /// first null name. With three dimensions and _Dim2 null, only _Dim1 is returned. Empty
        /// names are kept, and at most five are returned.
        /// </summary>
        public static List<string> GetAllDimensionProperties(Company comp)
        {
            int nDims = comp.NumberOfDimensions;
            if (nDims == 0)
                return new List<string>();
            var lstDim = new List<string>(nDims);
            if (nDims >= 1)
            {
                if (comp._Dim1 != null)
                    lstDim.Add(comp._Dim1);
                else
                    return lstDim;
            }
            if (nDims >= 2)
            {
                if (comp._Dim2 != null)
                    lstDim.Add(comp._Dim2);
                else
                    return lstDim;
            }
            if (nDims >= 3)
            {
                if (comp._Dim3 != null)
                    lstDim.Add(comp._Dim3);
                else
                    return lstDim;
            }
            if (nDims >= 4)
            {
                if (comp._Dim4 != null)
                    lstDim.Add(comp._Dim4);
                else
                    return lstDim;
            }
            if (nDims >= 5)
            {
                if (comp._Dim5 != null)
                    lstDim.Add(comp._Dim5);
                else
                    return lstDim;
            }
            return lstDim;
        }

        /// <summary>
        /// A path starting with ';' gets "/ClientTools" in front of it. The path must be non-empty,
        /// since its first character is read without a length check.
        /// </summary>
        public static string GetImgToolsAssemblyPath(string path)
        {
            if (path[0] == ';')
                path = "/ClientTools" + path;
            return path;
        }

        /// <summary>
        /// Get Bytes from FileStream
        /// </summary>
        public static byte[] GetFileBytes(FileStream filestream)
        {
            if (filestream != null)
            {
                // The length is cast to int and one Read is issued for it. The caller's stream is
                // disposed afterwards, so it must not be used again.
                var length = (int)filestream.Length;
                var buffer = new byte[length];
                filestream.Read(buffer, 0, length);
                filestream.Dispose();
                return buffer;
            }
            return null;
        }

        /// <summary>
        /// Get Bytes from the file in the path specified
        /// </summary>
        /// <param name="filePath">the file path</param>
        public static byte[] GetFileBytes(string filePath)
        {
            try
            {
                var fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                // The limit is 20 × 1024 × 1000 = 20,480,000 bytes. A larger file is closed and
                // null comes back.
                if (fs.Length <= (20 * 1024 * 1000)) //20mb
                    return GetFileBytes(fs);
                else
                    fs.Close();
                return null;
            }
            catch { return null; }
        }

        /// <summary>
        /// Like the previous overload but reports why it returned null. error is null on success,
        /// the localized MaxFileSize text for a file over 20,480,000 bytes, or the exception
        /// message.
        /// </summary>
        public static byte[] GetFileBytes(string filePath, out string error)
        {
            error = null;
            try
            {
                var fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                if (fs.Length <= (20 * 1024 * 1000)) //20mb
                    return GetFileBytes(fs);
                else
                    fs.Close(); error = Localization.lookup("MaxFileSize");
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            return null;
        }

        #region Global Email Function

        /// <summary>
        /// Get substrings values by checking the keywords
        /// </summary>
        public static string CheckDebtorKeyWords(string emailBody, IList<TorlatecBaseEntity> Rows, Language lan)
        {
            if (string.IsNullOrEmpty(emailBody))
                return emailBody;
            var lstkeyWords = GetSubStrings(emailBody, "{", "}");
            foreach (var subString in lstkeyWords)
            {
                // Placeholders without a dot are not data placeholders and stay in the body
                // untouched.
                if (subString.IndexOf('.') < 0)
                    continue;
                var splitedVal = subString.Split('.');
                if (splitedVal.Length < 2)
                    continue;
                var entityname = splitedVal[0].Trim();
                string propname = null;
                object propvalue = null;
                for (int i = 0; i < Rows.Count; i++)
                {
                    var Record = Rows[i];
                    var recordtype = Record.GetType();
                    // Walks from the record's type up through its base types, stopping before
                    // Object, so a placeholder may name a base class of the stored record.
                    do
                    {
                        bool isMatch;
                        // Entity names over 12 characters only have to be a prefix of the type
                        // name. A 13-character name matches any type name that starts with it,
                        // while shorter names must match the type name exactly.
                        if (entityname.Length > 12)
                            isMatch = string.Compare(entityname, 0, recordtype.Name, 0, entityname.Length, StringComparison.OrdinalIgnoreCase) == 0; // Name greater than 12 we should check csv file are having substring as enity name like{SOTransLines.SOLineClient.Qty}
                        else // Here we are checking for debtorinfo and debtor incase of credit because debtor csv file having debtor info name field
                            isMatch = string.Compare(entityname, recordtype.Name, StringComparison.OrdinalIgnoreCase) == 0; // Debtor or DebtorInfo
                        if (isMatch)
                        {
                            propvalue = Record;
                            // Each further segment is read as a property of the previous value,
                            // except a third segment naming no property, which is the format read
                            // by GetFormat. Otherwise a missing property or a null value makes
                            // every later step null rather than throwing.
                            for (int ival = 1; ival < splitedVal.Length; ival++)
                            {
                                var pInfo = propvalue?.GetType().GetProperty(splitedVal[ival].Trim());
                                if (pInfo == null && ival == 2 && splitedVal.Length <= 4)
                                    break;
                                propname = splitedVal[ival].Trim();
                                propvalue = pInfo?.GetValue(propvalue, null);
                            }
                            // Setting i to Rows.Count together with the break ends both loops, so
                            // only the first matching row is used.
                            i = Rows.Count;
                            break;
                        }
                        else
                        {
                            recordtype = recordtype.BaseType;
                        }
                    } while (recordtype != null && recordtype != typeof(Object));
                }

                // For {Debtor.Balance.N2}, "N2" is not a property, so the walk stops at Balance
                // and GetFormat returns "N2". A third segment is always taken as the format, but
                // only dates and doubles make use of it.
                var format = GetFormat(splitedVal, propname, emailBody);
                var key = "{" + subString + "}";
                // The language enum name is used as a culture name. When CultureInfo rejects it,
                // doubles are formatted with the current culture.
                var val = FormatValueAsPerType(propvalue, format, lan.ToString());
                // Replace swaps every occurrence, which is why GetSubStrings returns each
                // placeholder only once.
                emailBody = emailBody.Replace(key, val);
            }

            return emailBody;
        }

        /// <summary>
        /// Variant for one debtor and an optional invoice. Only first segments naming an
        /// EmailBodyKeywords member are handled, with debtor and creditor names resolving to debtor
        /// and invoice names to invClient. Unknown entities are left in the body.
        /// </summary>
        public static string CheckDebtorKeyWords(string emailBody, Torlatec.DataModel.DCAccount debtor, Torlatec.ClientTools.DataModel.DCInvoiceClient invClient = null)
        {
            if (string.IsNullOrEmpty(emailBody))
                return emailBody;

            var lstkeyWords = GetSubStrings(emailBody, "{", "}");
            foreach (var subString in lstkeyWords)
            {
                if (subString.IndexOf('.') < 0)
                    continue;
                var splitedVal = subString.Split('.');
                if (splitedVal.Length < 2)
                    continue;
                var entityType = splitedVal[0].Trim();
                // Enum.TryParse is case-insensitive and also accepts numeric text, so "{0.Name}"
                // resolves as Debtor.
                if (Enum.TryParse(entityType, true, out EmailBodyKeywords emailkeyWord))
                {
                    object propvalue = null;
                    switch (emailkeyWord)
                    {
                        case EmailBodyKeywords.Debtor:
                        case EmailBodyKeywords.DebtorInfo:
                        case EmailBodyKeywords.Creditor:
                        case EmailBodyKeywords.CreditorInfo:
                            propvalue = debtor;
                            break;
                        case EmailBodyKeywords.DebtorInvoice:
                        case EmailBodyKeywords.CreditorInvoice:
                        case EmailBodyKeywords.Invoice:
                            propvalue = invClient;
                            break;
                    }

                    string propname = null;
                    for (int index = 1; index < splitedVal.Length; index++)
                    {
                        var pInfo = propvalue?.GetType().GetProperty(splitedVal[index].Trim());
                        // Same rule as the row-based overload: a third segment naming no property
                        // ends the walk and is later read as the format.
                        if (pInfo == null && index == 2 && splitedVal.Length <= 4)
                            break;
                        propname = splitedVal[index].Trim();
                        propvalue = pInfo?.GetValue(propvalue, null);
                    }
                    var format = GetFormat(splitedVal, propname, emailBody);
                    var key = "{" + subString + "}";
                    // debtor must be non-null even for invoice placeholders, because its language
                    // picks the number culture. A null invClient makes invoice placeholders empty.
                    var val = FormatValueAsPerType(propvalue, format, debtor._Language.ToString());
                    emailBody = emailBody.Replace(key, Convert.ToString(val));
                }
            }
            return emailBody;
        }

        /// <summary>
        /// Get format from csv file
        /// </summary>
        private static string GetFormat(string[] infos, string propname, string emailBody)
        {
            // Three segments use the third as the format. Four join the third and fourth with '.',
            // so {Invoice.Date.dd.MM} formats with "dd.MM". Two or five-plus segments have no
            // format except in the TotalAmount case.
            string format;
            if (infos.Length == 3) //if there is formats defined in the csv file
                format = infos[2];
            else if (infos.Length == 4)
                format = infos[2] + "." + infos[3];
            else if (propname == "TotalAmount" && emailBody.Contains("&amount=")) // TotalAmount property exist in both invoice and debtor so we need to check old email code was designed for
                format = "0.00";
            else
                format = null;
            return format;
        }

        /// <summary>
        /// Get key words from the emailbody for replacing the values by newvalue specified
        /// </summary>
        private static List<string> GetSubStrings(string input, string start, string end)
        {
            // A lazy match takes the shortest text between braces, so "{A.B} and {C.D}" yields
            // "A.B" and "C.D". The '.' in the pattern does not cross line breaks, and braces do
            // not nest.
            var reg = new Regex(Regex.Escape(start) + "(.*?)" + Regex.Escape(end));
            var matches = reg.Matches(input);
            var result = new List<string>(matches.Count);
            foreach (Match match in matches)
            {
                var keyrecord = match.Groups[1].Value;
                // Empty "{}" pairs are skipped, and repeats are dropped while keeping first-seen
                // order.
                if (!string.IsNullOrEmpty(keyrecord) && !result.Contains(keyrecord)) // If have {DBAccount.Account} and {DBAccount.Name} we should not add same keywords more than one time.
                    result.Add(keyrecord);
            }
            return result;
        }

        /// <summary>
        /// Get strings basing on the properties type
        /// Formatting value as per given type
        /// </summary>
        /// <param name="format">Format given for the formatting value</param>
        private static string FormatValueAsPerType(Object value, string format, string language)
        {
            // Null becomes an empty string, and so does DateTime.MinValue, which counts as no
            // date.
            if (value == null)
                return string.Empty;
            string returnValue = null;
            Type tp = value.GetType();
            if (tp == typeof(DateTime))
            {
                DateTime dt = (DateTime)value;
                if (dt != DateTime.MinValue)
                {
                    // Without a format, dates use the current culture's short date pattern.
                    if (format == null)
                        returnValue = dt.ToShortDateString();
                    else
                        returnValue = dt.ToString(format);
                }
            }
            else if (tp == typeof(Nullable<DateTime>))
            {
                DateTime? dt = value as DateTime?;
                if (dt.HasValue)
                {
                    if (format == null)
                        returnValue = dt.Value.ToShortDateString();
                    else
                        returnValue = dt.Value.ToString(format);
                }
            }
            else if (tp == typeof(double))
            {
                // Doubles default to "N2" in the given language, so 1234.5 with "da" gives
                // "1.234,50". An unknown culture name falls back to the current culture.
                double val = (double)value;
                if (format == null)
                    format = "N2";
                try
                {
                    var cul = new CultureInfo(language);
                    returnValue = val.ToString(format, cul.NumberFormat);
                }
                catch
                {
                    returnValue = val.ToString(format);
                }
            }
            else if (tp == typeof(Nullable<double>))
            {
                double? val = value as double?;
                if (format == null)
                    format = "N2";
                try
                {
                    var cul = new CultureInfo(language);
                    if (val.HasValue)
                        returnValue = val.Value.ToString(format, cul.NumberFormat);
                }
                catch
                {
                    if (val.HasValue)
                        returnValue = val.Value.ToString(format);
                }
            }
            else
                returnValue = Convert.ToString(value);
            return returnValue ?? string.Empty;
        }
        #endregion

        /// <summary>
        /// Returns the text between the first start bracket and the first end bracket.
        /// "Department(Dimension1)" gives "Dimension1", "()" gives the whole string, and "ab)c"
        /// with no '(' gives "ab".
        /// </summary>
        public static string GetSubStringBetweenParentheses(char startBracket, char endBracket, string stringVal)
        {
            var firstIndex = stringVal.IndexOf(startBracket) + 1;
            var lastIndex = stringVal.IndexOf(endBracket);
            if (lastIndex > firstIndex)
                return stringVal.Substring(firstIndex, lastIndex - firstIndex);
            return stringVal;
        }


        /// <summary>
        /// Serializes any value to JSON with Json.NET default settings.
        /// </summary>
        public static string SerializeValueToReportTag(Object valueToSerialize)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(valueToSerialize);
        }

        /// <summary>
        /// Reads back a JSON array of strings and returns it typed as object. Other JSON shapes
        /// make Json.NET throw.
        /// </summary>
        public static Object DeserializeValueFromReportTag(string json)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject(json, typeof(string[]));
        }

        /// <summary>
        /// Finds the AppEnums instance named by a property's AppEnumAttribute, with its minimum
        /// selected index and valid indexes. It returns null when the property is null, has no such
        /// attribute, or AppEnums has no public field of that name.
        /// </summary>
        public static Tuple<AppEnums, int, int[]> GetAppEnums(PropertyInfo propertyInfo)
        {
            int selectedIndex = 0;
            int[] validIndexes = null;
            var lstAttr = propertyInfo?.GetCustomAttributes(typeof(AppEnumAttribute), true);
            if (lstAttr != null && lstAttr.Length > 0)
            {
                var enumAttr = (AppEnumAttribute)lstAttr[0];
                var enumName = enumAttr.EnumName;
                selectedIndex = enumAttr.MinSelectedIndex;
                validIndexes = enumAttr.ValidIndexes;
                if (enumName == null)
                {
                    // Without an explicit EnumName, the enum type's full name is scanned backwards
                    // to the last '.', so "A.B.C" gives "C".
                    enumName = enumAttr.Enumtype.ToString();
                    int i = enumName.Length;
                    while (--i >= 0)
                    {
                        if (enumName[i] == '.')
                        {
                            enumName = enumName.Substring(i + 1);
                            break;
                        }
                    }
                }
                if (enumName != null)
                {
                    var enumField = typeof(AppEnums).GetField(enumName);
                    if (enumField == null)
                        return null;
                    // The field is read as static (null target) and cast to AppEnums.
                    return new Tuple<AppEnums, int, int[]>((AppEnums)enumField.GetValue(null), selectedIndex, validIndexes);
                }
            }
            return null;
        }

        /// <summary>
        /// Linear search by exact, case-sensitive field name. A field not in the list gets the
        /// Mandatory rights value, so unlisted fields are treated as fully present.
        /// </summary>
        public static int GetFieldAccess(Torlatec.DataModel.TableFieldRight[] tableFields, string propertyName)
        {
            for (int i = 0; (i < tableFields.Length); i++)
            {
                if (tableFields[i].Field == propertyName)
                    return tableFields[i].Rights;
            }
            return (int)Torlatec.DataModel.TableFieldRight.FieldRight.Mandatory;
        }
    }
}
