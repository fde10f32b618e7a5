using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Infrastructure.Exceptions;

namespace Integration.Bimplus
{
    /// <summary>
    /// Exception representing an error reported through the BimPlus API
    /// </summary>
    [Serializable]
    public class BimplusException : GaltenixBaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BimplusException"/> class.
        /// </summary>
        public BimplusException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="BimplusException"/> class.
        /// </summary>
        public BimplusException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="BimplusException"/> class.
        /// </summary>
        public BimplusException()
            : base("Unspecified Bimplus exception")
        { }

        /// <summary>
        /// Gets or sets the error text.
        /// </summary>
        /// <value>
        /// The error text.
        /// </value>
        public string ErrorText
        {
            get => GetData<string>(nameof(ErrorText));
            set => this.SetData(value, nameof(ErrorText));
        }

        /// <summary>
        /// Gets or sets the status code.
        /// </summary>
        /// <value>
        /// The status code.
        /// </value>
        public HttpStatusCode StatusCode
        {
            // With no status code stored, this reports OK rather than null.
            get => GetData<HttpStatusCode?>(nameof(StatusCode)) ?? HttpStatusCode.OK;
            set => SetData(value, nameof(StatusCode));
        }

        /// <summary>
        /// Converts a failed HttpResponseMessage into a BimplusException
        /// </summary>
        public static async Task<BimplusException> FromHttpResponseAsync(HttpResponseMessage response)
        {
            var reason = response.ReasonPhrase;
            // If the error body cannot be read, the read failure's message becomes the error text
            // and the failure is kept as the inner exception.
            var (errorText, innerException) = await GetErrorTextAsync(response.Content);
            // 401 maps to the unauthorized subtype so callers can catch it and sign in again.
            var result = response.StatusCode == HttpStatusCode.Unauthorized
                ? new BimplusUnauthorizedException(reason, innerException)
                : new BimplusException(reason, innerException);

            result.StatusCode = response.StatusCode;
            result.ErrorText = errorText;
            return result;
        }

        private static async Task<(string errorText, Exception exception)> GetErrorTextAsync(HttpContent content)
        {
            try
            {
                var errorText = await content.ReadAsStringAsync();
                return (errorText, null);
            }
            catch (Exception err)
            {
                // Catching everything here means building the exception never throws while reading
                // the body.
                return (err.Message, err);
            }
        }
    }
}
