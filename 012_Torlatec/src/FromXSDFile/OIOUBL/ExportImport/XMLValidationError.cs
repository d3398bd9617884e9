/*
 * Holds one validation finding as four immutable strings: context, pattern, description and an
 * XPath. ToString puts the description first, then context, pattern and XPath, each followed by a
 * newline, so the text always ends in a line break. If all four are null it yields four newlines.
 */
namespace FromXSDFile.OIOUBL.ExportImport
{
    using System.Globalization;

    public class XMLValidationError
    {
        private readonly string context;
        private readonly string pattern;
        private readonly string description;
        private readonly string xpath;

        public XMLValidationError(string context, string pattern, string description, string xpath)
        {
            this.context = context;
            this.pattern = pattern;
            this.description = description;
            this.xpath = xpath;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}\n{1}\n{2}\n{3}\n", this.description, this.context, this.pattern, this.xpath);
        }

        public string Context
        {
            get { return this.context; }
        }

        public string Pattern
        {
            get { return this.pattern; }
        }

        public string Description
        {
            get { return this.description; }
        }

        public string Xpath
        {
            get { return this.xpath; }
        }
    }
}
