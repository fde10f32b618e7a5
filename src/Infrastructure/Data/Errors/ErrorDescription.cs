namespace Infrastructure.Data.Errors
{
    public class ErrorDescription : IErrorDescription
    {
        public string BaseMessage { get; set; }

        public string Message { get; set; }

        public string Detail { get; set; }
    }
}
