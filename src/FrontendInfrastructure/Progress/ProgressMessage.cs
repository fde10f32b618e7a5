using System;

namespace Frontend.Infrastructure.Progress
{
    /// <summary>
    /// A message reported by a running operation, with the time it was made.
    /// </summary>
    public readonly struct ProgressMessage
    {
        public ProgressMessage(string text, ProgressMessageType type, string details = null)
        {
            Text = text;
            Type = type;
            Details = details;
            DateTime = DateTime.Now;
        }

        public string Text { get; }

        public string Details { get; }

        public ProgressMessageType Type { get; }

        public DateTime DateTime { get; }

        public bool IsEmpty => string.IsNullOrEmpty(Text) && string.IsNullOrEmpty(Details);

        public static ProgressMessage Normal(string text) => new ProgressMessage(text, ProgressMessageType.Information);

        public static ProgressMessage Error(string text) => new ProgressMessage(text, ProgressMessageType.Error);

        /// <summary>The message's text (what a progress dialog shows of it).</summary>
        public static explicit operator string(ProgressMessage message) => message.Text;
    }
}
