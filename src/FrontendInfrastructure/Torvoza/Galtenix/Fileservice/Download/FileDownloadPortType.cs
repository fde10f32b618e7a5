namespace Torvoza.Galtenix.Fileservice.Download
{
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", ConfigurationName="Fileservice.Download.FileDownloadPortType")]
    public interface FileDownloadPortType
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:start", ReplyAction="urn:startResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Exception1), Action="urn:startException", Name="Exception")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        startResponse start(startRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:read", ReplyAction="urn:readResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Exception1), Action="urn:readException", Name="Exception")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        readResponse read(readRequest request);
    }
}
