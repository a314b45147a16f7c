using System.ServiceModel;
using System.Runtime.Serialization;

namespace VideoOS.Transact
{
    [DataContract(Name = "CommTypes", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Transact")]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    public enum CommTypes : int
    {
        [EnumMember]
        UDP = 0,
        [EnumMember]
        TCP = 1
    }

}


namespace VideoOS.Transact.Webservice
{
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    [DataContract(Name = "WSTransactFaultState", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Transact.Webservice")]
    public enum WSTransactFaultState : int
    {
        [EnumMember]
        Undefined = 0,
        [EnumMember]
        Token = 1,
        [EnumMember]
        CLC = 2,
        [EnumMember]
        BadParameter = 3
    }

    [DataContract(Name = "WSTransactSourceState", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Transact.Webservice")]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    public enum WSTransactSourceState : int
    {
        [EnumMember]
        Undefined = 0,
        [EnumMember]
        Disabled = 1,
        [EnumMember]
        Suspended = 2,
        [EnumMember]
        Running = 3
    }

}
