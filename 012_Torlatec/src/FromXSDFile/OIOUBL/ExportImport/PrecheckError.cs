/*
 * Holds one immutable error description; ToString and Description both return that same text, with
 * ToString going through an invariant-culture format.
 */
namespace FromXSDFile.OIOUBL.ExportImport
{
    using System.Globalization;

    public class PrecheckError
    {
        private readonly string description;

        public PrecheckError(string description)
        {
            this.description = description;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}", this.description);
        }

        public string Description
        {
            get { return this.description; }
        }
    }
}
