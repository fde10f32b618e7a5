using System;
using System.Text.Json;
using Desktop.Common.Wcf;
using Frontend.Infrastructure.BugReporting;
using H.Pipes;

namespace Galtenix.Client.Ipc
{
    /// <summary>
    /// Serves the client's named pipe: each message is an action URI (sent by
    /// Desktop.Common.Uri.UriApplicationLauncher); the answer is the call result as JSON.
    /// </summary>
    public sealed class GaltenixService
    {
        private readonly IpcServiceProvider serviceProvider;
        private readonly IErrorHandler errorHandler;

        public GaltenixService(IpcServiceProvider serviceProvider, IErrorHandler errorHandler)
        {
            this.serviceProvider = serviceProvider;
            this.errorHandler = errorHandler;
        }

        public void Initialize(PipeServer<string> server)
        {
            server.MessageReceived += async (sender, args) =>
            {
                ModelToDbCallResult result;
                try
                {
                    result = serviceProvider.LaunchUri(args.Message);
                }
                catch (Exception e)
                {
                    errorHandler.HandleException(e);
                    result = new ModelToDbCallResult { ErrMsg = e.Message, IsSuccessful = false };
                }

                try
                {
                    await args.Connection.WriteAsync(JsonSerializer.Serialize(result));
                }
                catch (Exception e)
                {
                    // The caller went away before the answer: nothing waits for it.
                    errorHandler.HandleException(e);
                }
            };
            server.ExceptionOccurred += (sender, args) => errorHandler.HandleException(args.Exception);
        }
    }
}
