namespace Torvoza.Galtenix.Fileservice.Upload
{
    // The messages of FileUploadPortType. A document is sent as create (or replace) with the
    // database it belongs to and its metadata, then its content as append/appendBase64 chunks in
    // order, then appendFinished, which stores it; create and replace answer the document's id.

    [System.ServiceModel.MessageContractAttribute(WrapperName="create", WrapperNamespace="http://wsFile.wsServer.galtenix.torvoza.no", IsWrapped=true)]
    public partial class createRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=0)]
        public string server;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=1)]
        public string database;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=2)]
        public string user;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=3)]
        public string password;
        /// <summary>The kind of file table, a FileSource name such as "TDB_FILE".</summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=4)]
        public string source;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=5)]
        public string name;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=6)]
        public string type;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=7)]
        public int size;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=8)]
        public int revision;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="createResponse", WrapperNamespace="http://wsFile.wsServer.galtenix.torvoza.no", IsWrapped=true)]
    public partial class createResponse
    {
        /// <summary>The new document's id.</summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=0)]
        public int @return;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="append", WrapperNamespace="http://wsFile.wsServer.galtenix.torvoza.no", IsWrapped=true)]
    public partial class appendRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=0)]
        public int fileId;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=1)]
        public byte[] data;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="appendResponse", WrapperNamespace="http://wsFile.wsServer.galtenix.torvoza.no", IsWrapped=true)]
    public partial class appendResponse
    {
        /// <summary>The bytes received so far.</summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=0)]
        public int @return;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="appendBase64", WrapperNamespace="http://wsFile.wsServer.galtenix.torvoza.no", IsWrapped=true)]
    public partial class appendBase64Request
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=0)]
        public int fileId;
        /// <summary>The chunk as base64 text.</summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=1)]
        public string data;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="appendBase64Response", WrapperNamespace="http://wsFile.wsServer.galtenix.torvoza.no", IsWrapped=true)]
    public partial class appendBase64Response
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=0)]
        public int @return;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="appendFinished", WrapperNamespace="http://wsFile.wsServer.galtenix.torvoza.no", IsWrapped=true)]
    public partial class appendFinishedRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=0)]
        public int fileId;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="appendFinishedResponse", WrapperNamespace="http://wsFile.wsServer.galtenix.torvoza.no", IsWrapped=true)]
    public partial class appendFinishedResponse
    {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="replace", WrapperNamespace="http://wsFile.wsServer.galtenix.torvoza.no", IsWrapped=true)]
    public partial class replaceRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=0)]
        public string server;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=1)]
        public string database;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=2)]
        public string user;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=3)]
        public string password;
        /// <summary>The document whose content the chunks that follow replace.</summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=4)]
        public int fileId;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=5)]
        public string name;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=6)]
        public string type;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=7)]
        public int size;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=8)]
        public int revision;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="replaceResponse", WrapperNamespace="http://wsFile.wsServer.galtenix.torvoza.no", IsWrapped=true)]
    public partial class replaceResponse
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no", Order=0)]
        public int @return;
    }

    /// <summary>The fault the service answers with ("Exception").</summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://wsFile.wsServer.galtenix.torvoza.no")]
    public partial class Exception1
    {
        public string message;
    }
}
