using System;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.Wcf;
using Desktop.Ipc;
using H.Formatters;
using H.Pipes;

namespace Desktop.Common.Uri
{
    /// <summary>
    /// Hands an activation URI to the client already running on its project: it sends the URI's
    /// action over that client's named pipe (015 GaltenixService) and returns the client's answer.
    /// No client listening on the pipe gives ApplicationNotRunning.
    /// </summary>
    public static class UriApplicationLauncher
    {
        private static readonly TimeSpan ConnectTimeout = TimeSpan.FromSeconds(2);

        private static readonly TimeSpan ReplyTimeout = TimeSpan.FromSeconds(30);

        public static async Task<ModelToDbCallResult> TryActivateRunningApplicationAsync(ActivationUri activationUri, CancellationToken cancellationToken)
        {
            if (!activationUri.IsValid || string.IsNullOrEmpty(activationUri.ProjectId))
            {
                return new ModelToDbCallResult { ApplicationNotRunning = true };
            }

            var pipeName = IpcBaseUri.CreateDesktopEndpointName(activationUri.Host, activationUri.Db, activationUri.ProjectId);
            await using var client = new PipeClient<string>(pipeName, formatter: new MessagePackFormatter());
            var reply = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            client.MessageReceived += (sender, args) => reply.TrySetResult(args.Message);
            client.Disconnected += (sender, args) => reply.TrySetCanceled();

            using (var connectTimeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                connectTimeout.CancelAfter(ConnectTimeout);
                try
                {
                    await client.ConnectAsync(connectTimeout.Token);
                }
                catch (Exception e) when (e is OperationCanceledException or TimeoutException or System.IO.IOException && !cancellationToken.IsCancellationRequested)
                {
                    return new ModelToDbCallResult { ApplicationNotRunning = true };
                }
            }

            await client.WriteAsync(activationUri.Path, cancellationToken);
            using var replyTimeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            replyTimeout.CancelAfter(ReplyTimeout);
            using (replyTimeout.Token.Register(() => reply.TrySetCanceled()))
            {
                try
                {
                    return JsonSerializer.Deserialize<ModelToDbCallResult>(await reply.Task);
                }
                catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
                {
                    // The client went away or did not answer: this process takes the URI.
                    return new ModelToDbCallResult { ApplicationNotRunning = true };
                }
            }
        }
    }
}
