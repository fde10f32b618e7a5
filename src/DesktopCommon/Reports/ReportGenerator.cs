/*
 * Sends report requests to a report server and opens the result. GenerateAsync picks a servlet
 * from the options with GetServlet, puts the culture, version and report-id parameters from
 * GetBasicParameters in front of the options, and then branches. The direct path covers doGet or
 * any servlet other than jrxml: it adds the access token to the query and lets the shell open the
 * URL. The jrxml path posts the data through CallWebAsync inside a progress dialog. There
 * ReportResultParser turns the streamed server lines into progress messages and a redirect URL,
 * which is then opened. Failures are shown through the error presenter rather than thrown, except
 * cancellation, which propagates.
 */
using Frontend.Controls.WPF;
using Frontend.Controls.WPF.Progress;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Extensions;
using Frontend.Infrastructure.Identity;
using Frontend.Infrastructure.Progress;
using Frontend.WPF.Services;
using Infrastructure.Extensions;
using Languages;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Domain;

namespace Desktop.Common.Reports
{
    public class ReportGenerator : IReportGenerator
    {
        /// <summary>
        /// The three servlet names become the last path segment of the base URL. The remaining
        /// constants are the parameter names and values that GetServlet looks for or appends to the
        /// options.
        /// </summary>
        private const string BatchServlet = "batch";
        private const string ReportServlet = "jrxml";
        private const string XmlServlet = "xml";
        private const string ApplicationPdf = "application/pdf";
        private const string DownloadAsFile = "download-as-file";
        private const string GaltenixXml = "galtenix.xml";
        private const string OutputFormat = "output-format";
        private const string PdfBatch = "PDF-batch";
        private const string FlatXml = "Flat-XML";
        private const string FlatXmlLower = "flat-xml";
        private const string TextXml = "text/xml";
        private const string GaltenixVersion = "galtenix-version";
        private readonly IReportSettings reportSettings;
        private readonly IRunningReportsManager runningReportsManager;
        private readonly ITokenHandler tokenHandler;
        private readonly IBackgroundProgressDialogService backgroundProgressDialogService;
        private readonly IErrorPresenter messageBoxService;

        public ReportGenerator(IReportSettings reportSettings, IRunningReportsManager runningReportsManager, 
            ITokenHandler tokenHandler, IBackgroundProgressDialogService backgroundProgressDialogService, IErrorPresenter messageBoxService)
        {
            this.reportSettings = reportSettings;
            this.runningReportsManager = runningReportsManager;
            this.tokenHandler = tokenHandler;
            this.backgroundProgressDialogService = backgroundProgressDialogService;
            this.messageBoxService = messageBoxService;
        }
        
        public async Task GenerateAsync(int reportId, Dictionary<string, string> optionList, bool doGet = false, CancellationToken cancellationToken = default)
        {
            // The dictionary becomes an "&key=value" string, and then follows the same path as a
            // caller-built option string.
            await GenerateAsync(reportId, GenerateFixedOptions(optionList), doGet, cancellationToken);
        }

        public async Task GenerateAsync(int reportId, string options, bool doGet = false, CancellationToken cancellationToken = default)
        {
            // The thread's culture supplies the language and country parameters.
            var currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            // The options are passed by ref because GetServlet can append parameters to them or
            // rewrite the output format.
            var servlet = GetServlet(ref options);
            var url = GetBaseUrl(servlet);
            var data = GetBasicParameters(reportId, currentCulture);
            data += options;
            // Direct launch: the full query is opened in the shell, with no progress dialog and no
            // response parsing.
            if (doGet || servlet != ReportServlet)
            {
                string accessToken;
                try
                {
                    accessToken = await tokenHandler.GetAsync();
                    // The shell only receives a URL, so the token travels in the query string
                    // rather than in the Authorization header that CallWebAsync uses.
                    data += "&access_token=" + accessToken;
                }
                catch (Exception ex)
                {
                    messageBoxService.PresentError(ex.Message);
                    return;
                }
                try
                {
                    Process.Start(new ProcessStartInfo($"{url}?{data}") { UseShellExecute = true });
                }
                catch (Win32Exception ex)
                {
                    // A Win32Exception here means the shell had nothing to open the URL with. It
                    // is reported as a missing PDF viewer.
                    messageBoxService.PresentError(Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_NO_PDF_VIEWER_FOUND"), ex.Message);
                }

                return;
            }

            // A report already flagged as running makes this call return without any message.
            if (runningReportsManager.IsRunning)
            {
                return;
            }

            ReportResult result;
            try
            {
                // When the service supports the builder, it is configured with a building-report
                // message, a progress bar and no cancel button. Otherwise the service is used as
                // it is.
                var progressDialogService = backgroundProgressDialogService is IProgressDialogBuilder<IBackgroundProgressDialogService> builder
                    ? builder.WithOptions(o =>
                    {
                        o.MainMessage = _ => Language.GetLang("LANG_BUILDING_REPORT");
                        o.ShowProgressBar = true;
                        o.ShowCancelButton = false;
                    })
                    : backgroundProgressDialogService;

                // The null is cast so that the call's result type resolves to ReportResult.
                // Exceptions from CallWebAsync, including token failures, land in the catch below.
                result = await progressDialogService.ShowDialogAsync((progress, _) => CallWebAsync(url, data, progress), (ReportResult)null, cancellationToken);
            }
            catch (Exception e) when (!(e is OperationCanceledException))
            {
                messageBoxService.PresentError(Language.GetLang("LANG_REPORT_SERVER_ERROR"), e.Message);
                return;
            }

            // A missing result, an end-of-stream or error flag, or an empty URL all count as a
            // server error. The parser's message, which may be null, is shown.
            if (result == null || result.EndOfStream || result.Error || string.IsNullOrEmpty(result.Url))
            {
                messageBoxService.PresentError(Language.GetLang("LANG_REPORT_SERVER_ERROR"), result?.ErrorMessage);
                return;
            }

            try
            {
                Process.Start(new ProcessStartInfo(result.Url)
                {
                    UseShellExecute = true,
                    ErrorDialog = true
                });
            }
            catch (Win32Exception e)
            {
                messageBoxService.PresentError(Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_NO_PDF_VIEWER_FOUND"), e.Message);
            }
            catch (Exception e)
            {
                messageBoxService.PresentError(Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_REPORT_SERVER_ERROR"), e.Message);
            }
        }

        /// <summary>
        /// Example: {"a":"x y","b":"1&amp;2"} encodes to "&amp;a=x+y&amp;b=1%262", and the Replace
        /// calls turn it back into "&amp;a=x+y&amp;b=1&amp;2". A pre-encoded value therefore keeps
        /// its own &amp; and = separators. Aggregate has no seed, so an empty dictionary throws.
        /// </summary>
        public string GenerateFixedOptions(Dictionary<string, string> options)
        {
            //turns the options into a string that can be used as a query string
            //replaces encoded & and = so no double encoding will occur
            return options.Select(pair => "&" + WebUtility.UrlEncode(pair.Key) + "=" + WebUtility.UrlEncode(pair.Value)).Aggregate((a, b) => a + b).
                Replace("%26", "&").Replace("%3D", "=");
        }

        /// <summary>
        /// The checks are case-insensitive and the first match wins. "output-format=text%2Fxml"
        /// selects xml with a galtenix.xml download. PDF-batch selects batch and becomes
        /// application/pdf. Flat-XML selects xml, becomes application/pdf and adds the download and
        /// flat-xml=true flags. Anything else selects jrxml.
        /// </summary>
        private static string GetServlet(ref string options)
        {
            string servlet;
            // not using where as we dont know how the properties are sorted, but xml should always be together with output format
            if (options.Contains($"{OutputFormat}={WebUtility.UrlEncode(TextXml)}", StringComparison.OrdinalIgnoreCase))
            {
                servlet = XmlServlet;
                options += $"&{DownloadAsFile}={GaltenixXml}";
            }
            else if (options.Contains($"{OutputFormat}={PdfBatch}", StringComparison.OrdinalIgnoreCase))
            {
                servlet = BatchServlet;
                options = options.Replace(PdfBatch, ApplicationPdf, StringComparison.OrdinalIgnoreCase);
            }
            else if (options.Contains($"{OutputFormat}={FlatXml}", StringComparison.OrdinalIgnoreCase))
            {
                servlet = XmlServlet;
                options = options.Replace(FlatXml, ApplicationPdf, StringComparison.OrdinalIgnoreCase);
                options += $"&{DownloadAsFile}={GaltenixXml}&{FlatXmlLower}=true";
            }
            else
            {
                servlet = ReportServlet;
            }

            return servlet;
        }

        /// <summary>
        /// For culture en-US and report 42 this yields
        /// "&amp;language=en&amp;country=US&amp;galtenix-version=&lt;version&gt;&amp;report-id=42".
        /// When SendReportByEmail has a value, "&amp;mail-report=True" or "&amp;mail-report=False"
        /// is added. RegionInfo needs a specific culture name and throws ArgumentException for a
        /// neutral or invariant culture.
        /// </summary>
        private string GetBasicParameters(int reportId, System.Globalization.CultureInfo cultureInfo)
        {
            return "&language=" + cultureInfo.TwoLetterISOLanguageName +
                   "&country=" + new System.Globalization.RegionInfo(cultureInfo.Name).TwoLetterISORegionName +
                   $"&{GaltenixVersion}=" + Infrastructure.GaltenixInfo.GetVersion() +
                   string.Format("&report-id={0}", reportId) +
                   (!reportSettings.SendReportByEmail.HasValue
                       ? string.Empty
                       : string.Format("&mail-report={0}", reportSettings.SendReportByEmail));
        }

        private string GetBaseUrl(string servlet)
        {
            // The result is ReportServerName, a slash and the servlet, with no check for a
            // trailing slash.
            return $"{reportSettings.ReportServerName}/{servlet}";
        }

        /// <summary>
        /// Posts the query string, leading "&amp;" included, as a UTF-8 form body with a bearer
        /// token. It then hands the response stream to ReportResultParser. The returned result
        /// carries either a URL or an error.
        /// </summary>
        private async Task<ReportResult> CallWebAsync(string url, string data, IProgress<ProgressMessage> messageProgress)
        {
            var buff = System.Text.Encoding.UTF8.GetBytes(data);
            var result = new ReportResult();

            var request = (HttpWebRequest)WebRequest.Create(new System.Uri(url));

            // A fresh token is fetched for each call. A failure here propagates to the catch in
            // GenerateAsync.
            var accessToken = await tokenHandler.GetAsync();
            request.PreAuthenticate = true;
            request.Headers.Add("Authorization", $"Bearer {accessToken}");
            request.ContentType = "application/x-www-form-urlencoded; charset=utf-8";
            request.Method = "POST";
            request.Accept = "application/json";
            request.ContentLength = buff.Length;
            request.Timeout = 300000;
                
            // The body is fully written and its stream closed before the response is requested, so
            // ContentLength matches what was sent.
            using (var reqStream = await request.GetRequestStreamAsync())
            {
                await reqStream.WriteAsync(buff, 0, buff.Length);
            }

            var parser = new ReportResultParser();

            var redirectUrl = string.Empty;
            using (var response = await request.GetResponseAsync())
            {
                using (var stream = response.GetResponseStream())
                {
                    redirectUrl = await parser.ParseAsync(stream, result, messageProgress);
                }
            }

            // A redirect URL means success. Without one, an error is forced so the caller shows a
            // reason, but an error message the parser already set is kept.
            if (!string.IsNullOrEmpty(redirectUrl))
            {
                result.Url = redirectUrl;
            }
            else if (!result.Error)
            {
                result.Error = true;
                result.ErrorMessage = Language.GetLang("LANG_NO_RESULT_URL_PRODUCED");
            }

            return result;
        }
    }
}
