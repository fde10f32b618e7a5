namespace Integration.Concepts.Infrastructure.Commands
{
    /// <summary>
    /// The kind of change a request asks for and the kind of item it changes ("Occurrence").
    /// </summary>
    public class RequestTypeAndOperand
    {
        public RequestTypeAndOperand(CommandRequestType type, string operand)
        {
            Type = type;
            Operand = operand;
        }

        public CommandRequestType Type { get; }

        public string Operand { get; }
    }
}
