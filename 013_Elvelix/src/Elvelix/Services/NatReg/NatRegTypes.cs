/*
 * XmlSerializer types for the registry's replies. Every class is bound to the same XML namespace
 * so that the serializer matches the reply's elements to them.
 */
namespace Elvelix.Services.NatReg {
    using System.Xml.Serialization;

    // The registry's reply records named by TjodarsynXMLSoap, with the fields the till reads.
    [XmlType(Namespace="http://xml.ferli.is")]
    public class XML_Nafn_Grunn {
        /// <summary>
        /// No attribute renames these properties, so each one maps to an element of the same name.
        /// A missing element leaves its property null.
        /// </summary>
        public string Kennitala { get; set; }
        public string Nafn { get; set; }
        public string Heimili { get; set; }
        public string Postnr { get; set; }
        public string Postfang { get; set; }
        public string Retkod { get; set; }
    }

    [XmlType(Namespace="http://xml.ferli.is")]
    public class XML_Nafn_GrunnC { }

    [XmlType(Namespace="http://xml.ferli.is")]
    public class XML_Nafn_Nanar { }

    [XmlType(Namespace="http://xml.ferli.is")]
    public class XML_Nafn_Listi { }

    [XmlType(Namespace="http://xml.ferli.is")]
    public class XML_Utangards_Grunn { }

    [XmlType(Namespace="http://xml.ferli.is")]
    public class XML_Horfinna_Grunn { }

    [XmlType(Namespace="http://xml.ferli.is")]
    public class XML_FJOLSK { }

    [XmlType(Namespace="http://xml.ferli.is")]
    public class XML_FYRIRT_Grunn { }
}
