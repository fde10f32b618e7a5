/*
 * Reads a report server's response line by line and sorts each line into one of three single-key
 * JSON-like objects. Error lines set the error flag and message on the result and are also
 * reported as progress errors. Progress lines are reported as normal progress. The first redirect
 * line ends reading and is returned. Reading also ends at end of stream or on a WebException. An
 * error does not stop reading, so a later error line replaces the earlier message.
 */
using Frontend.Controls.WPF.Progress;
using Frontend.Infrastructure.Progress;
using Languages;
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Desktop.Common.Reports
{
    public class ReportResultParser
    {
        public async Task<string> ParseAsync(Stream stream, ReportResult result, IProgress<ProgressMessage> messageProgress)
        {
            var redirect = string.Empty;

            using (var sr = new StreamReader(stream))
            {
                // The loop exits on end of stream, on a WebException, or on the first redirect. An
                // empty string is returned when no redirect was found.
                while (true)
                {
                    string response;
                    try
                    {
                        response = await sr.ReadLineAsync();
                        if (response == null)
                        {
                            break;
                        }
                    }
                    catch (WebException)
                    {
                        result.Error = true;
                        result.ErrorMessage = Language.GetLang("LANG_NETWORK_ERROR");
                        break;
                    }

                    // Lines are tested for an error first, then for progress, then for a redirect.
                    // A line matching none of the three is ignored.
                    var errorString = ParseStringForError(response, messageProgress);
                    if (!string.IsNullOrEmpty(errorString))
                    {
                        result.Error = true;
                        result.ErrorMessage = errorString;
                    }
                    else if (!ParseStringForProgress(response, messageProgress))
                    {
                        redirect = ParseStringForRedirect(response);
                        if (!string.IsNullOrEmpty(redirect))
                        {
                            break;
                        }
                    }
                }
            }

            return redirect;
        }

        private bool ParseStringForProgress(string s, IProgress<ProgressMessage> messageProgress)
        {
            // The pattern is not anchored. For example, {"progress":"50%"} reports "50%". Unlike
            // error and redirect content, progress content is reported without unescaping.
            var match = Regex.Match(s, "{(\"progress\"|\"finalize_info\"):\"(?<content>.+)\"}");
            if (match.Success)
            {
                var progress = match.Groups["content"].Value;
                messageProgress.Report(ProgressMessage.Normal(progress));
                return true;
            }

            return false;
        }

        private string ParseStringForError(string s, IProgress<ProgressMessage> messageProgress)
        {
            var match = Regex.Match(s, "{(\"stacktrace\"|\"error\"|\"error_messages\"):\"(?<content>.+)\"}");
            if (match.Success)
            {
                // Regex.Unescape turns backslash escapes such as \" in the content into plain
                // characters before the message is stored and reported.
                var errorMessages = Regex.Unescape(match.Groups["content"].Value);
                messageProgress.Report(ProgressMessage.Error(errorMessages));
                return errorMessages;
            }

            return string.Empty;
        }

        private string ParseStringForRedirect(string s)
        {
            // Only a {"redirect":"..."} object matches. Its unescaped content becomes the URL that
            // GenerateAsync opens.
            var match = Regex.Match(s, "{\"redirect\":\"(?<content>.+)\"}");
            if (match.Success)
            {
                return Regex.Unescape(match.Groups["content"].Value);
            }

            return string.Empty;
        }
    }
}
