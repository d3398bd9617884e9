/*
 * Holds one card acceptor string, one serialized string per provider-named property and an untyped
 * DataObject, with no logic, so callers decide which are filled.
 */
namespace PrinterApiLibary
{
    public class CardData
    {
        public string CardAcceptor { get; set; }
        public string SaltPaySerialized { get; set; }
        public string ValitorSerialized { get; set; }
        public string VerifoneSerialized { get; set; }
        public string PlanetPaySerialized { get; set; }
        public string TeyaSerialized { get; set; }
        public string ExternalSerialized { get; set; }
        public string VerifoneAndroidSerialized { get; set; }
        public string AdyenSerialized { get; set; }
        public object DataObject { get; set; }
    }
}
