using System;

namespace Frontend.Infrastructure.Progress
{
    /// <summary>
    /// IProgressNotifier over one receiver of values and one of messages. Empty drops every report.
    /// </summary>
    public sealed class ProgressNotifier : IProgressNotifier
    {
        private readonly IProgress<ProgressValue> values;
        private readonly IProgress<ProgressMessage> messages;

        public ProgressNotifier(IProgress<ProgressValue> values, IProgress<ProgressMessage> messages)
        {
            this.values = values;
            this.messages = messages;
        }

        public static IProgressNotifier Empty { get; } = new ProgressNotifier(null, null);

        public void Report(ProgressValue value) => values?.Report(value);

        public void Report(ProgressMessage value) => messages?.Report(value);

        public void ReportProgressRange(double minimum, double maximum) => Report(new ProgressValue(minimum, minimum, maximum));
    }
}
