namespace Elvelix.Services.NatReg {
    using System.ServiceModel;
    using System.Threading.Tasks;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.7.3081.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://xml.ferli.is")]
    public class XML_Nafn_GrunnB {
        
        private string tegRecField;
        
        private string kennitalaField;
        
        private string nafnField;
        
        private string heimiliField;
        
        private string heimiliThgField;
        
        private string postnrField;
        
        private string postfangField;
        
        private string sveitarfNumField;
        
        private string sveitarfelagField;
        
        private string kynKodiField;
        
        private string kynLysingField;
        
        private string faedDagurField;
        
        private string bannkodiField;
        
        private string kennitalaUmbField;
        
        private string aldurField;
        
        private string afdrifField;
        
        private string dagsAfdrifaField;
        
        private string retkodField;
        
        private string retLysField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string TegRec {
            get {
                return this.tegRecField;
            }
            set {
                this.tegRecField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Kennitala {
            get {
                return this.kennitalaField;
            }
            set {
                this.kennitalaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string Nafn {
            get {
                return this.nafnField;
            }
            set {
                this.nafnField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string Heimili {
            get {
                return this.heimiliField;
            }
            set {
                this.heimiliField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string HeimiliThg {
            get {
                return this.heimiliThgField;
            }
            set {
                this.heimiliThgField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string Postnr {
            get {
                return this.postnrField;
            }
            set {
                this.postnrField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string Postfang {
            get {
                return this.postfangField;
            }
            set {
                this.postfangField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string SveitarfNum {
            get {
                return this.sveitarfNumField;
            }
            set {
                this.sveitarfNumField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string Sveitarfelag {
            get {
                return this.sveitarfelagField;
            }
            set {
                this.sveitarfelagField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string KynKodi {
            get {
                return this.kynKodiField;
            }
            set {
                this.kynKodiField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string KynLysing {
            get {
                return this.kynLysingField;
            }
            set {
                this.kynLysingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string FaedDagur {
            get {
                return this.faedDagurField;
            }
            set {
                this.faedDagurField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public string Bannkodi {
            get {
                return this.bannkodiField;
            }
            set {
                this.bannkodiField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public string KennitalaUmb {
            get {
                return this.kennitalaUmbField;
            }
            set {
                this.kennitalaUmbField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public string Aldur {
            get {
                return this.aldurField;
            }
            set {
                this.aldurField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public string Afdrif {
            get {
                return this.afdrifField;
            }
            set {
                this.afdrifField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public string DagsAfdrifa {
            get {
                return this.dagsAfdrifaField;
            }
            set {
                this.dagsAfdrifaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public string Retkod {
            get {
                return this.retkodField;
            }
            set {
                this.retkodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public string RetLys {
            get {
                return this.retLysField;
            }
            set {
                this.retLysField = value;
            }
        }
        
        public XML_Nafn_GrunnB() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetNafnaListiNew", WrapperNamespace="http://xml.ferli.is", IsWrapped=true)]
    public class GetNafnaListiNew {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xml.ferli.is", Order=0)]
        public string str_Nafn;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xml.ferli.is", Order=1)]
        public string str_KTala;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xml.ferli.is", Order=2)]
        public string str_Lesa;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xml.ferli.is", Order=3)]
        public string str_PassWord;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xml.ferli.is", Order=4)]
        public string str_Eink;
        
        public GetNafnaListiNew() {
        }
        
        public GetNafnaListiNew(string str_Nafn, string str_KTala, string str_Lesa, string str_PassWord, string str_Eink) {
            this.str_Nafn = str_Nafn;
            this.str_KTala = str_KTala;
            this.str_Lesa = str_Lesa;
            this.str_PassWord = str_PassWord;
            this.str_Eink = str_Eink;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetNafnaListiNewResponse", WrapperNamespace="http://xml.ferli.is", IsWrapped=true)]
    public class GetNafnaListiNew1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://xml.ferli.is", Order=0)]
        public XML_Nafn_Listi GetNafnaListiNewResult;
        
        public GetNafnaListiNew1() {
        }
        
        public GetNafnaListiNew1(XML_Nafn_Listi GetNafnaListiNewResult) {
            this.GetNafnaListiNewResult = GetNafnaListiNewResult;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://xml.ferli.is")]
    public interface TjodarsynXMLSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://xml.ferli.is/HelloWorld", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        string HelloWorld();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://xml.ferli.is/HelloWorld", ReplyAction="*")]
        System.Threading.Tasks.Task<string> HelloWorldAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://xml.ferli.is/GetNafn_Grunn", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        XML_Nafn_Grunn GetNafn_Grunn(string str_Ktala, string str_PassWord);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://xml.ferli.is/GetNafn_Grunn", ReplyAction="*")]
        System.Threading.Tasks.Task<XML_Nafn_Grunn> GetNafn_GrunnAsync(string str_Ktala, string str_PassWord);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://xml.ferli.is/GetNafn_GrunnB", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        XML_Nafn_GrunnB GetNafn_GrunnB(string str_Ktala, string str_PassWord);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://xml.ferli.is/GetNafn_GrunnB", ReplyAction="*")]
        System.Threading.Tasks.Task<XML_Nafn_GrunnB> GetNafn_GrunnBAsync(string str_Ktala, string str_PassWord);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://xml.ferli.is/GetNafn_GrunnC", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        XML_Nafn_GrunnC GetNafn_GrunnC(string str_Ktala, string str_PassWord);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://xml.ferli.is/GetNafn_GrunnC", ReplyAction="*")]
        System.Threading.Tasks.Task<XML_Nafn_GrunnC> GetNafn_GrunnCAsync(string str_Ktala, string str_PassWord);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://xml.ferli.is/GetNafn_Nanar", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        XML_Nafn_Nanar GetNafn_Nanar(string str_Ktala, string str_PassWord);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://xml.ferli.is/GetNafn_Nanar", ReplyAction="*")]
        System.Threading.Tasks.Task<XML_Nafn_Nanar> GetNafn_NanarAsync(string str_Ktala, string str_PassWord);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://xml.ferli.is/GetNafnaListi", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        XML_Nafn_Listi GetNafnaListi(string str_Nafn, string str_KTala, string str_Lesa, string str_PassWord);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://xml.ferli.is/GetNafnaListi", ReplyAction="*")]
        System.Threading.Tasks.Task<XML_Nafn_Listi> GetNafnaListiAsync(string str_Nafn, string str_KTala, string str_Lesa, string str_PassWord);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://xml.ferli.is/GetNafnaListiNew", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        GetNafnaListiNew1 GetNafnaListi1(GetNafnaListiNew request);

        [System.ServiceModel.OperationContractAttribute(Action="http://xml.ferli.is/GetNafnaListiNew", ReplyAction="*")]
        System.Threading.Tasks.Task<GetNafnaListiNew1> GetNafnaListi1Async(GetNafnaListiNew request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://xml.ferli.is/GetUtangards_Grunn", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        XML_Utangards_Grunn GetUtangards_Grunn(string str_Ktala, string str_PassWord);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://xml.ferli.is/GetUtangards_Grunn", ReplyAction="*")]
        System.Threading.Tasks.Task<XML_Utangards_Grunn> GetUtangards_GrunnAsync(string str_Ktala, string str_PassWord);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://xml.ferli.is/GetHorfinna_Grunn", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        XML_Horfinna_Grunn GetHorfinna_Grunn(string str_Ktala, string str_PassWord);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://xml.ferli.is/GetHorfinna_Grunn", ReplyAction="*")]
        System.Threading.Tasks.Task<XML_Horfinna_Grunn> GetHorfinna_GrunnAsync(string str_Ktala, string str_PassWord);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://xml.ferli.is/GetFjolskyldu", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        XML_FJOLSK GetFjolskyldu(string str_Ktala, string str_PassWord);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://xml.ferli.is/GetFjolskyldu", ReplyAction="*")]
        System.Threading.Tasks.Task<XML_FJOLSK> GetFjolskylduAsync(string str_Ktala, string str_PassWord);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://xml.ferli.is/GetFyrirtaeki_Grunn", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        XML_FYRIRT_Grunn GetFyrirtaeki_Grunn(string str_Ktala, string str_PassWord);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://xml.ferli.is/GetFyrirtaeki_Grunn", ReplyAction="*")]
        System.Threading.Tasks.Task<XML_FYRIRT_Grunn> GetFyrirtaeki_GrunnAsync(string str_Ktala, string str_PassWord);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class TjodarsynXMLSoapClient : System.ServiceModel.ClientBase<TjodarsynXMLSoap>, TjodarsynXMLSoap {
        
        public TjodarsynXMLSoapClient() {
        }
        
#if NETFRAMEWORK // endpoint configuration by name needs app.config, which .NET's WCF client lacks
        public TjodarsynXMLSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public TjodarsynXMLSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TjodarsynXMLSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
#endif
        public TjodarsynXMLSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string HelloWorld() {
            return base.Channel.HelloWorld();
        }
        
        public System.Threading.Tasks.Task<string> HelloWorldAsync() {
            return base.Channel.HelloWorldAsync();
        }
        
        public XML_Nafn_Grunn GetNafn_Grunn(string str_Ktala, string str_PassWord) {
            return base.Channel.GetNafn_Grunn(str_Ktala, str_PassWord);
        }
        
        public System.Threading.Tasks.Task<XML_Nafn_Grunn> GetNafn_GrunnAsync(string str_Ktala, string str_PassWord) {
            return base.Channel.GetNafn_GrunnAsync(str_Ktala, str_PassWord);
        }
        
        public XML_Nafn_GrunnB GetNafn_GrunnB(string str_Ktala, string str_PassWord) {
            return base.Channel.GetNafn_GrunnB(str_Ktala, str_PassWord);
        }
        
        public System.Threading.Tasks.Task<XML_Nafn_GrunnB> GetNafn_GrunnBAsync(string str_Ktala, string str_PassWord) {
            return base.Channel.GetNafn_GrunnBAsync(str_Ktala, str_PassWord);
        }
        
        public XML_Nafn_GrunnC GetNafn_GrunnC(string str_Ktala, string str_PassWord) {
            return base.Channel.GetNafn_GrunnC(str_Ktala, str_PassWord);
        }
        
        public System.Threading.Tasks.Task<XML_Nafn_GrunnC> GetNafn_GrunnCAsync(string str_Ktala, string str_PassWord) {
            return base.Channel.GetNafn_GrunnCAsync(str_Ktala, str_PassWord);
        }
        
        public XML_Nafn_Nanar GetNafn_Nanar(string str_Ktala, string str_PassWord) {
            return base.Channel.GetNafn_Nanar(str_Ktala, str_PassWord);
        }
        
        public System.Threading.Tasks.Task<XML_Nafn_Nanar> GetNafn_NanarAsync(string str_Ktala, string str_PassWord) {
            return base.Channel.GetNafn_NanarAsync(str_Ktala, str_PassWord);
        }
        
        public XML_Nafn_Listi GetNafnaListi(string str_Nafn, string str_KTala, string str_Lesa, string str_PassWord) {
            return base.Channel.GetNafnaListi(str_Nafn, str_KTala, str_Lesa, str_PassWord);
        }
        
        public System.Threading.Tasks.Task<XML_Nafn_Listi> GetNafnaListiAsync(string str_Nafn, string str_KTala, string str_Lesa, string str_PassWord) {
            return base.Channel.GetNafnaListiAsync(str_Nafn, str_KTala, str_Lesa, str_PassWord);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetNafnaListiNew1 TjodarsynXMLSoap.GetNafnaListi1(GetNafnaListiNew request) {
            return base.Channel.GetNafnaListi1(request);
        }
        
        public XML_Nafn_Listi GetNafnaListi1(string str_Nafn, string str_KTala, string str_Lesa, string str_PassWord, string str_Eink) {
            GetNafnaListiNew inValue = new GetNafnaListiNew();
            inValue.str_Nafn = str_Nafn;
            inValue.str_KTala = str_KTala;
            inValue.str_Lesa = str_Lesa;
            inValue.str_PassWord = str_PassWord;
            inValue.str_Eink = str_Eink;
            GetNafnaListiNew1 retVal = ((TjodarsynXMLSoap)(this)).GetNafnaListi1(inValue);
            return retVal.GetNafnaListiNewResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetNafnaListiNew1> TjodarsynXMLSoap.GetNafnaListi1Async(GetNafnaListiNew request) {
            return base.Channel.GetNafnaListi1Async(request);
        }
        
        public System.Threading.Tasks.Task<GetNafnaListiNew1> GetNafnaListi1Async(string str_Nafn, string str_KTala, string str_Lesa, string str_PassWord, string str_Eink) {
            GetNafnaListiNew inValue = new GetNafnaListiNew();
            inValue.str_Nafn = str_Nafn;
            inValue.str_KTala = str_KTala;
            inValue.str_Lesa = str_Lesa;
            inValue.str_PassWord = str_PassWord;
            inValue.str_Eink = str_Eink;
            return ((TjodarsynXMLSoap)(this)).GetNafnaListi1Async(inValue);
        }
        
        public XML_Utangards_Grunn GetUtangards_Grunn(string str_Ktala, string str_PassWord) {
            return base.Channel.GetUtangards_Grunn(str_Ktala, str_PassWord);
        }
        
        public System.Threading.Tasks.Task<XML_Utangards_Grunn> GetUtangards_GrunnAsync(string str_Ktala, string str_PassWord) {
            return base.Channel.GetUtangards_GrunnAsync(str_Ktala, str_PassWord);
        }
        
        public XML_Horfinna_Grunn GetHorfinna_Grunn(string str_Ktala, string str_PassWord) {
            return base.Channel.GetHorfinna_Grunn(str_Ktala, str_PassWord);
        }
        
        public System.Threading.Tasks.Task<XML_Horfinna_Grunn> GetHorfinna_GrunnAsync(string str_Ktala, string str_PassWord) {
            return base.Channel.GetHorfinna_GrunnAsync(str_Ktala, str_PassWord);
        }
        
        public XML_FJOLSK GetFjolskyldu(string str_Ktala, string str_PassWord) {
            return base.Channel.GetFjolskyldu(str_Ktala, str_PassWord);
        }
        
        public System.Threading.Tasks.Task<XML_FJOLSK> GetFjolskylduAsync(string str_Ktala, string str_PassWord) {
            return base.Channel.GetFjolskylduAsync(str_Ktala, str_PassWord);
        }
        
        public XML_FYRIRT_Grunn GetFyrirtaeki_Grunn(string str_Ktala, string str_PassWord) {
            return base.Channel.GetFyrirtaeki_Grunn(str_Ktala, str_PassWord);
        }
        
        public System.Threading.Tasks.Task<XML_FYRIRT_Grunn> GetFyrirtaeki_GrunnAsync(string str_Ktala, string str_PassWord) {
            return base.Channel.GetFyrirtaeki_GrunnAsync(str_Ktala, str_PassWord);
        }
    }
}
