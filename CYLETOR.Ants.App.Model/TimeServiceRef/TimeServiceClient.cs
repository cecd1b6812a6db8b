namespace CYLETOR.Ants.App.Model.TimeServiceRef {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class TimeServiceClient : System.ServiceModel.ClientBase<CYLETOR.Ants.App.Model.TimeServiceRef.ITimeService>, CYLETOR.Ants.App.Model.TimeServiceRef.ITimeService {
        
        public TimeServiceClient() {
        }
        
        public TimeServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public TimeServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TimeServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TimeServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

		/// <summary>
		/// 接口定义.
		/// </summary>
		public System.DateTime GetServerTime() {
			return base.Channel.GetServerTime();
		}
		
		/// <summary>
		/// 接口定义.
		/// </summary>
		public bool SetServerTime(System.DateTime dateTime) {
			return base.Channel.SetServerTime(dateTime);
		}
    }
}
