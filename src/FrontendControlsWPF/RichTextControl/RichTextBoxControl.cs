/*
 * Turns a WPF RichTextBox into a plain-text editor bound through the Text dependency property,
 * showing absolute URIs as clickable hyperlinks while the box is not focused. Text flows in two
 * directions: setting Text rebuilds the document as one plain paragraph and then links it, and
 * edits flow back to Text through a 300 ms throttled TextChanged subscription that lives from
 * Loaded to Unloaded. The isInternalChange flag keeps these two paths from feeding each other.
 * Focus puts the raw text back for editing with spell checking, and losing focus rebuilds the
 * links and restores the caret by matching the text before it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Documents.Serialization;
using System.Windows.Input;
using Telerik.Windows.Documents;
using Frontend.WPF.Utils;
using Infrastructure.Tasks;
using Infrastructure.Extensions;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Threading;

namespace Frontend.Controls.WPF.RichTextControl
{
    public class RichTextBoxControl : RichTextBox
    {
        /// <summary>
        /// Created anew on every Loaded and disposed on Unloaded, so a control that is reloaded
        /// gets a fresh subscription.
        /// </summary>
        private IDisposable textChangedObserver;
        /// <summary>
        /// True only while the throttled subscription copies document text into Text, so
        /// OnTextChanged does not rebuild the document it has just read.
        /// </summary>
        private bool isInternalChange;

        /// <summary>
        /// Editing commands that would add character or paragraph formatting; each one is bound to
        /// a handler that changes nothing.
        /// </summary>
        private static readonly RoutedUICommand[] FormattingCommands = new RoutedUICommand[]
        {
            EditingCommands.ToggleBold, EditingCommands.ToggleItalic, EditingCommands.ToggleUnderline,
            EditingCommands.ToggleSubscript, EditingCommands.ToggleSuperscript, EditingCommands.IncreaseFontSize,
            EditingCommands.DecreaseFontSize, EditingCommands.ToggleBullets, EditingCommands.ToggleNumbering
        };

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(RichTextBoxControl),
                new PropertyMetadata(OnTextChanged));

        public RichTextBoxControl()
        {
            RegisterCommandHandlers();

            this.Padding = new Thickness(-3, 0, -3, 0);
            SetValue(Block.LineHeightProperty, 1D);

            // Lets the hyperlinks built by LookForLinks react to the mouse even though the box
            // stays editable.
            IsDocumentEnabled = true;

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
            GotFocus += OnFocused;
            LostFocus += OnUnfocused;
            SizeChanged += OnSizeChanged;
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// GetDocumentText and OnSizeChanged read this: MultiLine keeps inner line breaks and a
        /// page width that follows the control, while any other value flattens the text to one line
        /// on a fixed wide page.
        /// </summary>
        public RichTextBoxMode Mode { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // If the template has no element named "border", the template is used unchanged.
            var border = GetTemplateChild("border") as Border;
            if (border != null)
            {
                border.ClipToBounds = true;
            }
        }

        private static void RegisterCommandHandlers()
        {
            foreach (var command in FormattingCommands)
            {
                CommandManager.RegisterClassCommandBinding(typeof(RichTextBoxControl),
                    new CommandBinding(command, OnFormattingCommand, OnCanExecuteFormattingCommand));
            }

            CommandManager.RegisterClassCommandBinding(typeof(RichTextBoxControl),
                new CommandBinding(ApplicationCommands.Paste, OnPaste, OnCanExecutePaste));
        }

        private static void OnCanExecutePaste(object target, CanExecuteRoutedEventArgs args)
        {
            var clipboard = new ClipboardProxy();
            var richTextBox = (RichTextBoxControl)target;
            // Paste is offered only for an enabled, writable box and only when the clipboard holds
            // text.
            args.CanExecute = richTextBox.IsEnabled && !richTextBox.IsReadOnly && clipboard.ContainsText();
        }

        private static void OnPaste(object sender, ExecutedRoutedEventArgs e)
        {
            var richTextBox = (RichTextBoxControl)sender;
            var clipboard = new ClipboardProxy();

            if (clipboard.ContainsText())
            {
                // Pasted content becomes plain text that replaces the selection, so formatting
                // from the clipboard never reaches the document.
                richTextBox.Selection.Text = clipboard.GetText();
            }

            // Marked handled even when nothing was pasted, so the base RichTextBox paste never
            // runs.
            e.Handled = true;
        }

        private static void OnFormattingCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Marking the command handled without touching the document stops it there, so
            // shortcuts such as bold or bullets leave the content plain.
            e.Handled = true;
        }

        private static void OnCanExecuteFormattingCommand(object target, CanExecuteRoutedEventArgs args)
        {
            args.CanExecute = true;
        }

        private static void OnTextChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var richTextBox = (RichTextBoxControl)dependencyObject;

            // The subscription in OnLoaded wrote this value from the document, so rebuilding the
            // document would only disturb the caret.
            if (richTextBox.isInternalChange)
                return;

            // A null value is treated as an empty string, so the document is cleared instead of
            // failing.
            var newTextValue = e.NewValue == null ? string.Empty : e.NewValue.ToString();

            richTextBox.Text = newTextValue;
            // When the document already shows this text, neither a rebuild nor a new link pass is
            // needed.
            if (newTextValue == richTextBox.GetDocumentText())
                return;

            richTextBox.SetDocumentText(newTextValue);
            richTextBox.LookForLinks(newTextValue);
        }

        private static Task OpenLinkAsync(object sender, CancellationToken cancellationToken)
        {
            return UriHandler.LaunchUriAsync(((Hyperlink)sender).NavigateUri, cancellationToken);
        }

        private static Hyperlink CreateLink(string word, Uri uri)
        {
            var link = new Hyperlink {NavigateUri = uri};

            link.Inlines.Add(word);

            // A navigation request and a left click both launch the URI; the returned task is not
            // awaited and cannot be cancelled.
            link.RequestNavigate += (sender, args) => OpenLinkAsync(sender, CancellationToken.None).Ignore();

            link.MouseLeftButtonDown += (sender, args) => OpenLinkAsync(sender, CancellationToken.None).Ignore();

            // The override is global to the application, which is why MouseLeave must reset it to
            // null.
            link.MouseEnter += (sender, args) => { Mouse.OverrideCursor = Cursors.Hand; };

            link.MouseLeave += (sender, args) => { Mouse.OverrideCursor = null; };


            return link;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var observeTime = TimeSpan.FromMilliseconds(300);

            // Throttle emits only after 300 ms without a new TextChanged, so a burst of keystrokes
            // updates Text once; ObserveOn routes that update to the context captured at Loaded,
            // normally the UI thread.
            textChangedObserver =
                Observable.FromEventPattern(this, nameof(TextChanged))
                          .Throttle(observeTime)
                          .ObserveOn(SynchronizationContext.Current)
                          .Subscribe(text =>
                          {
                              isInternalChange = true;
                              try
                              {
                                  var newValue = GetDocumentText();
                                  // The early return still runs the finally block, so the flag is
                                  // always reset.
                                  if (Text == newValue)
                                      return;

                                  Text = newValue;
                              }
                              finally
                              {
                                  isInternalChange = false;
                              }
                          });
            
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            textChangedObserver?.Dispose();
        }
        
        private void OnFocused(object sender, RoutedEventArgs e)
        {
            // A read-only or disabled box keeps its links, and spell checking stays off.
            if (IsReadOnly || !IsEnabled) return;

            SpellCheck.IsEnabled = true;
            // Replacing the linked document with one plain Run removes the hyperlinks while the
            // user edits.
            SetDocumentText(Text);
        }
        
        private void OnUnfocused(object sender, RoutedEventArgs e)
        {
            SpellCheck.IsEnabled = false;
            // The text read here is the edited document and not Text, which may still be waiting
            // for the throttle.
            LookForLinks(GetDocumentText());
        }

        private string GetDocumentText()
        {
            // A TextRange over the whole document also returns the break after the final
            // paragraph, so the helpers below trim newlines before the text is compared with Text.
            string documentText = new TextRange(Document.ContentStart, Document.ContentEnd).Text;
            return Mode == RichTextBoxMode.MultiLine ? documentText.RemoveLastNewline() : documentText.RemoveNewlines();
        }
        
        private void SetDocumentText(string newTextValue)
        {
            try
            {
                // BeginChange and EndChange group the clear and the add into one change, and the
                // finally block closes the group even if adding fails.
                BeginChange();
                Document.Blocks.Clear();
                Document.Blocks.Add(new Paragraph(new Run(newTextValue)));
            }
            finally
            {
                EndChange();
            }
        }

        private Inline LinkOrText(string word)
        {
            // Only an absolute URI whose scheme the framework knows becomes a link; a word without
            // a scheme, or with an unregistered scheme, stays a Run.
            return !Uri.TryCreate(word, UriKind.Absolute, out var uri) || !UriParser.IsKnownScheme(uri.Scheme)
                ? new Run(word)
                : CreateLink(word, uri);
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            if (Mode == RichTextBoxMode.MultiLine)
            {
                // The page width follows the control so lines wrap at its edge; the cap keeps an
                // oversized ActualWidth from reaching the document.
                var pageWidth = Math.Min(1000000, ActualWidth);
                Document.PageWidth = pageWidth;
            }
            else
            {
                // A fixed wide page keeps single-line text from wrapping, and AcceptsReturn =
                // false stops Enter from adding line breaks.
                Document.PageWidth = 2000;
                AcceptsReturn = false;
            }
        }

        private void LookForLinks(string documentText)
        {
            bool wasSpellCheckerEnabled = SpellCheck.IsEnabled;
            // Spell checking is switched off during the rebuild; if that throws, the method
            // returns before BeginChange, so there is no EndChange to pair.
            if (!TryEnableSpellChecker(false))
                return; //This is a fix for a weird behaviour on RichTextBox, where SpellChecker gets nulled from the outside
            try
            {
                BeginChange();
                // Text before the caret is captured before the document is replaced so
                // DetermineNewCaretPosition can find the same spot again.
                var textFromStartToCaret = new TextRange(Document.ContentStart, CaretPosition).Text;
                var paragraph = new Paragraph {Margin = new Thickness(0)};
                var documentParagraph = documentText.Split(Environment.NewLine);
                for (var i = 0; i < documentParagraph.Length; i++)
                {
                    // Splitting on single spaces keeps empty words from repeated spaces as empty
                    // Runs, so re-adding one space between every pair rebuilds the spacing
                    // exactly: "a  b" gives [a][ ][][ ][b].
                    var words = documentParagraph[i].Split(' ');
                    for (var j = 0; j < words.Length; j++)
                    {
                        Inline inline = LinkOrText(words[j]);
                        paragraph.Inlines.Add(inline);
                        if (words.Length > j + 1)
                        {
                            paragraph.Inlines.Add(new Run(" "));
                        }
                    }

                    // Line breaks are put back only between lines, so "x\r\ny" becomes
                    // [x][\r\n][y] with no trailing break.
                    if (documentParagraph.Length > i + 1)
                    {
                        paragraph.Inlines.Add(new Run(Environment.NewLine));
                    }
                }

                Document.Blocks.Clear();
                Document.Blocks.Add(paragraph);

                CaretPosition = DetermineNewCaretPosition(textFromStartToCaret);

                // Linking can change the trimmed text, so Text is written again only when it
                // differs, which avoids a needless property change.
                var linkedText = GetDocumentText();
                if (Text != linkedText)
                {
                    Text = linkedText;
                }
            }
            finally
            {                
                EndChange();
                // The spell-check state saved on entry is restored, so a focused box keeps
                // checking after links are rebuilt.
                TryEnableSpellChecker(wasSpellCheckerEnabled);
            }
        }

        /// <summary>
        /// Sometimes the SpellChecker is null from the outside.
        /// This method detects this, so the exception does not escalate.
        /// It returns a bool, to see,  if it is possible to operate the control.
        /// </summary>
        private bool TryEnableSpellChecker(bool enabled)
        {
            try
            {
                this.SpellCheck.IsEnabled = enabled;
                return true;
            }
            catch (NullReferenceException)
            {
                return false;
            }
        }
        
        private TextPointer DetermineNewCaretPosition(string textFromStartToCaret)
        {
            string textString = string.Empty;

            // Each forward context position adds the text of its run to textString; positions that
            // are not text add nothing.
            for (var position = Document.ContentStart; position != null; position = position.GetNextContextPosition(LogicalDirection.Forward))
            {
                var runLength = position.GetTextRunLength(LogicalDirection.Forward);

                // A run that would overshoot the saved prefix is cut short: for the prefix "ab c"
                // and runs "ab", " ", "cd", the last run is cut to "c" and the caret lands one
                // character into "cd".
                if (textFromStartToCaret.Length < textString.Length + runLength)
                {
                    runLength = textFromStartToCaret.Length - textString.Length;
                }

                var textInRun = position.GetTextInRun(LogicalDirection.Forward).Substring(0, runLength);

                textString = textString + textInRun;

                // An empty prefix matches at ContentStart, which puts the caret at the start of
                // the document.
                if (textFromStartToCaret == textString)
                {
                    return position.GetPositionAtOffset(runLength, LogicalDirection.Forward);
                }
            }

            // When the rebuilt text never matches the saved prefix, the caret goes to the end of
            // the document.
            return Document.ContentEnd;
        }
    }
}
