/*
 * Enumerates three XML type versions: OIOUBL_20, OIOUBL_21 and PEPPOL.
 */
namespace Torlatec.DataModel {
    public enum XmlTypeVersion
    {
        OIOUBL_20,
        OIOUBL_21,
        PEPPOL
    }
}
