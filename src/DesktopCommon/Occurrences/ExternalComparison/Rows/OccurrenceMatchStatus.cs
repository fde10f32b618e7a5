using System.Windows.Media;

namespace Desktop.Common.Occurrences.ExternalComparison.Rows
{
    /// <summary>A status of the comparison list's rows: its code (the sort order), message and icon.</summary>
    public class OccurrenceMatchStatus
    {
        public OccurrenceMatchStatus(int code, string message, ImageSource icon)
        {
            Code = code;
            Message = message;
            Icon = icon;
        }

        public int Code { get; }

        public string Message { get; }

        public ImageSource Icon { get; }
    }
}
