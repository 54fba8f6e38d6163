namespace TellaLin.Synchronize.TorroNor {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BookingType", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Interfaces.Projects" +
        "")]
    public enum BookingType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Timed = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Duration = 2,
    }
}
