using System.Runtime.Serialization;

namespace VideoOS.Transact.Webservice
{
    [DataContract(Name = "WSTransactProvider", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Transact.Webservice")]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    public partial class WSTransactProvider
    {
        [DataMember]
        public System.Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    [DataContract(Name = "WSTransactSource", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Transact.Webservice")]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    public partial class WSTransactSource
    {
        [DataMember]
        public System.Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    [DataContract(Name = "WSTransactConfiguration", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Transact.Webservice")]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    public partial class WSTransactConfiguration
    {
        [DataMember]
        public System.Guid Id { get; set; }
    }

    [DataContract(Name = "WSTransactProperty", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Transact.Webservice")]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    public partial class WSTransactProperty
    {
        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    [DataContract(Name = "WSTransactFault", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Transact.Webservice")]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    public partial class WSTransactFault
    {
    }

    [DataContract(Name = "WSTransactConnectionData", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Transact.Webservice")]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    public partial class WSTransactConnectionData
    {
    }

    [DataContract(Name = "WSTransactEvent", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Transact.Webservice")]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    public partial class WSTransactEvent
    {
    }

    [DataContract(Name = "WSTransactEventGroup", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Transact.Webservice")]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    public partial class WSTransactEventGroup
    {
    }
}
