namespace Torvoza.Galtenix.Fileservice.Delete
{
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", ConfigurationName="Fileservice.Delete.FileDeletePortType")]
    public interface FileDeletePortType
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:delete", ReplyAction="urn:deleteResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Exception1), Action="urn:deleteException", Name="Exception")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="return")]
        deleteResponse delete(deleteRequest request);
    }
}
