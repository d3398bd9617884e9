namespace CyriLor {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "0.4.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="https://www.torlatec.example/MellezaWCFService", ConfigurationName="MellezaWCFService.IMellezaWCFService")]
    internal interface IMellezaWCFService {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.torlatec.example/MellezaWCFService/P1", ReplyAction="https://www.torlatec.example/MellezaWCFService/P1Response")]
        System.Threading.Tasks.Task<byte[]> P1Async(byte[] Y);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.torlatec.example/MellezaWCFService/P2", ReplyAction="https://www.torlatec.example/MellezaWCFService/P2Response")]
        System.Threading.Tasks.Task<long> P2Async(byte[] Y);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.torlatec.example/MellezaWCFService/P3", ReplyAction="https://www.torlatec.example/MellezaWCFService/P3Response")]
        System.Threading.Tasks.Task<Torlatec.Common.ErrorCodes> P3Async(byte[] Y);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.torlatec.example/MellezaWCFService/P4", ReplyAction="https://www.torlatec.example/MellezaWCFService/P4Response")]
        System.Threading.Tasks.Task P4Async(byte[] Y);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.torlatec.example/MellezaWCFService/P5", ReplyAction="https://www.torlatec.example/MellezaWCFService/P5Response")]
        System.Threading.Tasks.Task<Torlatec.Common.ErrorCodes> P5Async(byte[] Y);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.torlatec.example/MellezaWCFService/X1", ReplyAction="https://www.torlatec.example/MellezaWCFService/X1Response")]
        System.Threading.Tasks.Task<byte[]> X1Async(byte[] Y);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.torlatec.example/MellezaWCFService/X2", ReplyAction="https://www.torlatec.example/MellezaWCFService/X2Response")]
        System.Threading.Tasks.Task<long> X2Async(byte[] Y);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.torlatec.example/MellezaWCFService/X3", ReplyAction="https://www.torlatec.example/MellezaWCFService/X3Response")]
        System.Threading.Tasks.Task<Torlatec.Common.ErrorCodes> X3Async(byte[] Y);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.torlatec.example/MellezaWCFService/X4", ReplyAction="https://www.torlatec.example/MellezaWCFService/X4Response")]
        System.Threading.Tasks.Task X4Async(byte[] Y);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.torlatec.example/MellezaWCFService/X5", ReplyAction="https://www.torlatec.example/MellezaWCFService/X5Response")]
        System.Threading.Tasks.Task<Torlatec.Common.ErrorCodes> X5Async(byte[] Y);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.torlatec.example/MellezaWCFService/W1", ReplyAction="https://www.torlatec.example/MellezaWCFService/W1Response")]
        System.Threading.Tasks.Task<byte[]> W1Async(byte[] Y, byte[] X);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.torlatec.example/MellezaWCFService/W2", ReplyAction="https://www.torlatec.example/MellezaWCFService/W2Response")]
        System.Threading.Tasks.Task<long> W2Async(byte[] Y, byte[] X);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.torlatec.example/MellezaWCFService/W3", ReplyAction="https://www.torlatec.example/MellezaWCFService/W3Response")]
        System.Threading.Tasks.Task<Torlatec.Common.ErrorCodes> W3Async(byte[] Y, byte[] X);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.torlatec.example/MellezaWCFService/W4", ReplyAction="https://www.torlatec.example/MellezaWCFService/W4Response")]
        System.Threading.Tasks.Task W4Async(byte[] Y, byte[] X);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.torlatec.example/MellezaWCFService/W5", ReplyAction="https://www.torlatec.example/MellezaWCFService/W5Response")]
        System.Threading.Tasks.Task<Torlatec.Common.ErrorCodes> W5Async(byte[] Y, byte[] X);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.torlatec.example/MellezaWCFService/Q1", ReplyAction="https://www.torlatec.example/MellezaWCFService/Q1Response")]
        System.Threading.Tasks.Task<byte[]> Q1Async(byte[] Y, byte[] X);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.torlatec.example/MellezaWCFService/Q2", ReplyAction="https://www.torlatec.example/MellezaWCFService/Q2Response")]
        System.Threading.Tasks.Task<long> Q2Async(byte[] Y, byte[] X);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.torlatec.example/MellezaWCFService/Q3", ReplyAction="https://www.torlatec.example/MellezaWCFService/Q3Response")]
        System.Threading.Tasks.Task<Torlatec.Common.ErrorCodes> Q3Async(byte[] Y, byte[] X);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.torlatec.example/MellezaWCFService/Q4", ReplyAction="https://www.torlatec.example/MellezaWCFService/Q4Response")]
        System.Threading.Tasks.Task Q4Async(byte[] Y, byte[] X);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "0.4.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    internal partial class MellezaWCFServiceClient : System.ServiceModel.ClientBase<IMellezaWCFService>, IMellezaWCFService {
        
        /// <summary>
        /// Implement this partial method to configure the service endpoint.
        /// </summary>
        /// <param name="serviceEndpoint">The endpoint to configure</param>
        /// <param name="clientCredentials">The client credentials</param>
        static partial void ConfigureEndpoint(System.ServiceModel.Description.ServiceEndpoint serviceEndpoint, System.ServiceModel.Description.ClientCredentials clientCredentials);
        
        public enum EndpointConfiguration
        {
            
            CustomBinding_IMellezaWCFService = 0,
            
            BasicHttpBinding_IMellezaWCFService = 1,
        }
        
        public MellezaWCFServiceClient(EndpointConfiguration endpointConfiguration) : 
                base(MellezaWCFServiceClient.GetBindingForEndpoint(endpointConfiguration), MellezaWCFServiceClient.GetEndpointAddress(endpointConfiguration)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
            ConfigureEndpoint(this.Endpoint, this.ClientCredentials);
        }
        
        public MellezaWCFServiceClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(MellezaWCFServiceClient.GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
            ConfigureEndpoint(this.Endpoint, this.ClientCredentials);
        }
        
        public MellezaWCFServiceClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(MellezaWCFServiceClient.GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
            this.Endpoint.Name = endpointConfiguration.ToString();
            ConfigureEndpoint(this.Endpoint, this.ClientCredentials);
        }
        
        public MellezaWCFServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Threading.Tasks.Task<byte[]> P1Async(byte[] Y) {
            return base.Channel.P1Async(Y);
        }
        
        public System.Threading.Tasks.Task<long> P2Async(byte[] Y) {
            return base.Channel.P2Async(Y);
        }
        
        public System.Threading.Tasks.Task<Torlatec.Common.ErrorCodes> P3Async(byte[] Y) {
            return base.Channel.P3Async(Y);
        }
        
        public System.Threading.Tasks.Task P4Async(byte[] Y) {
            return base.Channel.P4Async(Y);
        }
        
        public System.Threading.Tasks.Task<Torlatec.Common.ErrorCodes> P5Async(byte[] Y) {
            return base.Channel.P5Async(Y);
        }
        
        public System.Threading.Tasks.Task<byte[]> X1Async(byte[] Y) {
            return base.Channel.X1Async(Y);
        }
        
        public System.Threading.Tasks.Task<long> X2Async(byte[] Y) {
            return base.Channel.X2Async(Y);
        }
        
        public System.Threading.Tasks.Task<Torlatec.Common.ErrorCodes> X3Async(byte[] Y) {
            return base.Channel.X3Async(Y);
        }
        
        public System.Threading.Tasks.Task X4Async(byte[] Y) {
            return base.Channel.X4Async(Y);
        }
        
        public System.Threading.Tasks.Task<Torlatec.Common.ErrorCodes> X5Async(byte[] Y) {
            return base.Channel.X5Async(Y);
        }
        
        public System.Threading.Tasks.Task<byte[]> W1Async(byte[] Y, byte[] X) {
            return base.Channel.W1Async(Y, X);
        }
        
        public System.Threading.Tasks.Task<long> W2Async(byte[] Y, byte[] X) {
            return base.Channel.W2Async(Y, X);
        }
        
        public System.Threading.Tasks.Task<Torlatec.Common.ErrorCodes> W3Async(byte[] Y, byte[] X) {
            return base.Channel.W3Async(Y, X);
        }
        
        public System.Threading.Tasks.Task W4Async(byte[] Y, byte[] X) {
            return base.Channel.W4Async(Y, X);
        }
        
        public System.Threading.Tasks.Task<Torlatec.Common.ErrorCodes> W5Async(byte[] Y, byte[] X) {
            return base.Channel.W5Async(Y, X);
        }
        
        public System.Threading.Tasks.Task<byte[]> Q1Async(byte[] Y, byte[] X) {
            return base.Channel.Q1Async(Y, X);
        }
        
        public System.Threading.Tasks.Task<long> Q2Async(byte[] Y, byte[] X) {
            return base.Channel.Q2Async(Y, X);
        }
        
        public System.Threading.Tasks.Task<Torlatec.Common.ErrorCodes> Q3Async(byte[] Y, byte[] X) {
            return base.Channel.Q3Async(Y, X);
        }
        
        public System.Threading.Tasks.Task Q4Async(byte[] Y, byte[] X) {
            return base.Channel.Q4Async(Y, X);
        }
        
        public virtual System.Threading.Tasks.Task OpenAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndOpen));
        }
        
        public virtual System.Threading.Tasks.Task CloseAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginClose(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndClose));
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.CustomBinding_IMellezaWCFService)) {
                System.ServiceModel.Channels.CustomBinding result = new System.ServiceModel.Channels.CustomBinding();
                result.Elements.Add(new System.ServiceModel.Channels.BinaryMessageEncodingBindingElement());
                System.ServiceModel.Channels.HttpTransportBindingElement httpBinding = new System.ServiceModel.Channels.HttpTransportBindingElement();
                httpBinding.AllowCookies = true;
                httpBinding.MaxBufferSize = int.MaxValue;
                httpBinding.MaxReceivedMessageSize = 2147483647;
                result.Elements.Add(httpBinding);
                return result;
            }
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IMellezaWCFService)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                result.MaxReceivedMessageSize = 2147483647;
                result.AllowCookies = true;
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.CustomBinding_IMellezaWCFService)) {
                return new System.ServiceModel.EndpointAddress("http://localhost:53413/Services/MellezaWCFService.svc");
            }
            if ((endpointConfiguration == EndpointConfiguration.BasicHttpBinding_IMellezaWCFService)) {
                return new System.ServiceModel.EndpointAddress("http://localhost:53413/Services/MellezaWCFService.svc/mobile");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
    }
}
