namespace Torvoza.Galtenix.Fileservice.Delete
{
    // The messages of FileDeletePortType: a document, by id, in the database it is kept in.

    [System.ServiceModel.MessageContractAttribute(WrapperName="delete", WrapperNamespace="http://wsFile.wsServer.galtenix.torvoza.no", IsWrapped=true)]
    public partial class deleteRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=0)]
        public string server;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=1)]
        public string database;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=2)]
        public string user;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=3)]
        public string password;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=4)]
        public int fileId;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="deleteResponse", WrapperNamespace="http://wsFile.wsServer.galtenix.torvoza.no", IsWrapped=true)]
    public partial class deleteResponse
    {
        /// <summary>True when the document was deleted.</summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=0)]
        public bool @return;
    }

    /// <summary>The fault the service answers with ("Exception").</summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no")]
    public partial class Exception1
    {
        public string message;
    }
}
