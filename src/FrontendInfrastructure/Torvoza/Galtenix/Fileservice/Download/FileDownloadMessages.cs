namespace Torvoza.Galtenix.Fileservice.Download
{
    // The messages of FileDownloadPortType: start names the document (and the database it is
    // kept in) and answers its size in bytes; read then fetches it in chunks by offset, an empty
    // chunk marking the end.

    [System.ServiceModel.MessageContractAttribute(WrapperName="start", WrapperNamespace="http://wsFile.wsServer.galtenix.torvoza.no", IsWrapped=true)]
    public partial class startRequest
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

    [System.ServiceModel.MessageContractAttribute(WrapperName="startResponse", WrapperNamespace="http://wsFile.wsServer.galtenix.torvoza.no", IsWrapped=true)]
    public partial class startResponse
    {
        /// <summary>The document's size in bytes.</summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=0)]
        public int @return;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="read", WrapperNamespace="http://wsFile.wsServer.galtenix.torvoza.no", IsWrapped=true)]
    public partial class readRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=0)]
        public int fileId;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=1)]
        public int offset;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=2)]
        public int length;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="readResponse", WrapperNamespace="http://wsFile.wsServer.galtenix.torvoza.no", IsWrapped=true)]
    public partial class readResponse
    {
        /// <summary>Up to length bytes from offset.</summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=0)]
        public byte[] @return;
    }

    /// <summary>The fault the service answers with ("Exception").</summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no")]
    public partial class Exception1
    {
        public string message;
    }
}
