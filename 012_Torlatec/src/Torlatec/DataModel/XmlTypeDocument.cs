/*
 * Enumerates the XML document kinds; Invoice is its one member.
 */
namespace Torlatec.DataModel {
    public enum XmlTypeDocument
    {
        Invoice
    }
}
