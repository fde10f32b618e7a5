using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace Desktop.Common.Login
{
	/// <summary>
	/// Receives the sign-in server's redirect to the loopback address: the authorization code comes
	/// as a posted form (response mode form_post) or in the query string.
	/// </summary>
	internal static class HttpListenerUtil
	{
		/// <summary>
		/// Waits for one request on <paramref name="redirectUri"/>, answers it with
		/// <paramref name="responseBuffer"/> (an HTML page) and returns its "code" value, or null when
		/// the request carries none.
		/// </summary>
		public static async Task<string?> ListenForCodeInRedirectAsync(string redirectUri, byte[] responseBuffer, CancellationToken cancellationToken)
		{
			using var listener = new HttpListener();
			listener.Prefixes.Add(redirectUri);
			listener.Start();
			using (cancellationToken.Register(listener.Stop))
			{
				HttpListenerContext context;
				try
				{
					context = await listener.GetContextAsync();
				}
				catch (Exception) when (cancellationToken.IsCancellationRequested)
				{
					throw new OperationCanceledException(cancellationToken);
				}

				var code = await ReadCodeAsync(context.Request);

				context.Response.ContentType = "text/html; charset=utf-8";
				context.Response.ContentLength64 = responseBuffer.Length;
				await context.Response.OutputStream.WriteAsync(responseBuffer, 0, responseBuffer.Length, cancellationToken);
				context.Response.OutputStream.Close();
				return code;
			}
		}

		private static async Task<string?> ReadCodeAsync(HttpListenerRequest request)
		{
			if (request.HasEntityBody)
			{
				using var reader = new StreamReader(request.InputStream, request.ContentEncoding);
				var form = HttpUtility.ParseQueryString(await reader.ReadToEndAsync());
				if (form["code"] is { } postedCode)
				{
					return postedCode;
				}
			}

			return request.QueryString["code"];
		}
	}
}
