using System;
using System.ServiceModel;
using Frontend.Infrastructure.FileServices;

namespace Frontend.Infrastructure.Documents
{
    /// <summary>
    /// A channel of one of the document service's port types (Torvoza.Galtenix.Fileservice) over
    /// SOAP (BasicHttpBinding) to the address the preferences give; documents go in chunks of
    /// ChunkSize bytes.
    /// </summary>
    internal sealed class FileServiceClient<TPortType> : IDisposable
    {
        public const int ChunkSize = 256 * 1024;

        private readonly ChannelFactory<TPortType> factory;

        public FileServiceClient(IFileServicePreferences preferences)
        {
            var binding = new BasicHttpBinding
            {
                MaxReceivedMessageSize = 4 * ChunkSize,
                MaxBufferSize = 4 * ChunkSize,
                SendTimeout = TimeSpan.FromMinutes(5),
                ReceiveTimeout = TimeSpan.FromMinutes(5)
            };
            binding.ReaderQuotas.MaxArrayLength = 4 * ChunkSize;
            factory = new ChannelFactory<TPortType>(binding, new EndpointAddress(preferences.FileServiceUrl));
            Port = factory.CreateChannel();
        }

        public TPortType Port { get; }

        public void Dispose()
        {
            if (factory.State == CommunicationState.Faulted)
                factory.Abort();
            else
                factory.Close();
        }
    }
}
