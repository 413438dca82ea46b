namespace eFactura_App.WebServiceProduccion {
    
    
    /// <summary>
    /// The production service has the same contract as the test service: this proxy is the test
    /// proxy with the production URL.
    /// </summary>
    public class FactWSFront : global::eFactura_App.WebServicePruebas.FactWSFront {
        
        /// <remarks/>
        public FactWSFront() {
            this.Url = global::eFactura_App.Properties.Settings.Default.eFactura_App_WebServiceProduccion_FactWSFront;
        }
    }
}
