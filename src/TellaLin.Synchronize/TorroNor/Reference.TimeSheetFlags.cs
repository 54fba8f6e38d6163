namespace TellaLin.Synchronize.TorroNor {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ColumnFlags", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Interfaces.T" +
        "imeSheets")]
    [System.FlagsAttribute()]
    public enum ColumnFlags : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Date = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Weekday = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Description = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Project = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Task = 16,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        StartTime = 32,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EndTime = 64,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        WorkingTime = 128,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BreakTime = 256,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Leave = 512,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Flexitime = 1024,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Sick = 2048,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Journey = 4096,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        HourlyRate = 8192,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SyncSheetFlags", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Interfaces.T" +
        "imeSheets")]
    [System.FlagsAttribute()]
    public enum SyncSheetFlags : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SyncToSender = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SyncToReceiver = 2,
    }
}
