namespace CYLETOR.Ants.App.Model.TimeServiceRef {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="TimeServiceRef.ITimeService", SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface ITimeService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeService/GetServerTime", ReplyAction="http://tempuri.org/ITimeService/GetServerTimeResponse")]
        System.DateTime GetServerTime();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeService/SetServerTime", ReplyAction="http://tempuri.org/ITimeService/SetServerTimeResponse")]
        bool SetServerTime(System.DateTime dateTime);
    }
}
