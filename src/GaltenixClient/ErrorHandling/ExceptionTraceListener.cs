/*
 * Collects trace text from Write calls until a WriteLine or Flush ends the message, then raises
 * TraceCaught with the collected text only if it contains "Exception" in any letter case.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace Galtenix.Client.ErrorHandling
{
    internal sealed class ExceptionTraceListener : TraceListener
    {
        private readonly StringBuilder buffer = new StringBuilder();

        public event Action<string> TraceCaught;

        public override void Write(string message)
        {
            buffer.Append(message);
        }

        public override void WriteLine(string message)
        {
            buffer.Append(message);
            CommitTrace();
        }

        public override void Flush()
        {
            CommitTrace();
        }

        private void CommitTrace()
        {
            // A message without that word is dropped; the buffer is cleared in both cases, so the
            // next message starts empty.
            if (buffer.ToString().Contains("Exception", StringComparison.InvariantCultureIgnoreCase))
            {
                TraceCaught?.Invoke(buffer.ToString());
            }
            buffer.Clear();
        }
    }
}
