/*
 * RestSharp serializer that only reads responses: it decodes the raw bytes of a response as
 * protobuf into the requested type. Serializing requests is not supported and throws
 * NotSupportedException.
 */
using System;
using System.IO;

using RestSharp;
using RestSharp.Serialization;

namespace Frontend.Infrastructure.Data.SqlProxy.Dtos
{
    internal class ProtobufDeserializer : IRestSerializer
    {
        #region ContentType

        public string[] SupportedContentTypes => new[] { ContentTypeString };
        public string ContentType { get; set; }

        #endregion

        #region Serializer

        public DataFormat DataFormat => DataFormat.None;
        public string Serialize(Parameter parameter) => throw new NotSupportedException();
        public string Serialize(object obj) => throw new NotSupportedException();

        public const string ContentTypeString = "application/x-protobuf";

        #endregion

        #region Deserializer

        public T Deserialize<T>(IRestResponse response)
        {
            // The whole body is read from RawBytes; if RawBytes is null, the MemoryStream
            // constructor throws ArgumentNullException.
            using var stream = new MemoryStream(response.RawBytes);
            return ProtoBuf.Serializer.Deserialize<T>(stream);
        }

        #endregion
    }
}
