/*
 * Builds context-menu entries with spelling suggestions for the word at the caret of a Telerik
 * RadRichTextBox. The word is read from the caret position's string form, and an empty list comes
 * back when there is no word, the word is spelled correctly, it is the ¶ marker or no suggestions
 * exist. Otherwise the word is selected as a side effect, and each suggestion becomes a bold menu
 * item whose command later replaces the word at the caret, followed by one separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Infrastructure.Extensions;
using Telerik.Windows.Documents;
using Telerik.Windows.Documents.Layout;
using Frontend.Infrastructure.Commands;

namespace Frontend.Controls.WPF.RichTextControl
{
    public class SpellingSuggestionsProvider
    {
        private readonly Telerik.Windows.Controls.RadRichTextBox textBox;

        public SpellingSuggestionsProvider(Telerik.Windows.Controls.RadRichTextBox textBox)
        {
            this.textBox = textBox;
        }

        public IEnumerable<Control> GetSpellingSuggestionMenuItems()
        {
            var menuItems = new List<Control>();

            // The caret's string form is parsed because it contains the word between double
            // quotes.
            var currentWord = GetCurrentWord();

            if (string.IsNullOrWhiteSpace(currentWord))
            {
                return Enumerable.Empty<Control>();
            }

            // The spell checker is asked about correctness and suggestions even for the ¶ marker;
            // all three results are needed before the list is rejected.
            var isWordCorrect = textBox.SpellChecker.CheckWordIsCorrect(currentWord);
            var isLineBreak = IsCurrentWordLineBreak(currentWord);
            var suggestions = GetSuggestionsForWord(currentWord);
            if (suggestions.IsNullOrEmpty() || isWordCorrect || isLineBreak)
            {
                return Enumerable.Empty<Control>();
            }

            // The word is selected while the menu is being built, before any item is clicked.
            SelectCurrentWord(CreateDocumentPositionFromCaret());
            menuItems.AddRange(CreateSuggestions(suggestions));

            return menuItems;
        }

        private static bool IsCurrentWordLineBreak(string currentWord)
        {
            return currentWord.TechnicalEquals("¶");
        }

        private static TextBlock CreateBoldHeaderText(string suggestion)
        {
            var textBlock = new TextBlock();
            textBlock.Inlines.AddRange(new[] {new Run(suggestion ?? "") {FontWeight = FontWeights.Bold}});

            return textBlock;
        }

        private DocumentPosition CreateDocumentPositionFromCaret()
        {
            // Word-boundary moves act on a new DocumentPosition built from the caret and not on
            // the caret itself.
            return new DocumentPosition(new DocumentPosition(textBox.Document.CaretPosition));
        }

        private void SelectCurrentWord(DocumentPosition position)
        {
            // The selection starts at the word start and ends at the word end reached from that
            // same position.
            position.MoveToCurrentWordStart();
            textBox.Document.Selection.SetSelectionStart(position);
            position.MoveToCurrentWordEnd();
            textBox.Document.Selection.AddSelectionEnd(position);
        }

        private IEnumerable<Control> CreateSuggestions(IEnumerable<string> suggestions)
        {
            var menuItems = new List<Control>();

            foreach (var suggestion in suggestions)
            {
                var menuItem = new MenuItem
                {
                    Header = CreateBoldHeaderText(suggestion),
                    Command = new DelegateCommand(sender =>
                    {
                        // Each command looks up the layout box at the caret again when it runs,
                        // not when the menu is built.
                        var documentPosition =
                            textBox.Document.GetLayoutBoxByPosition(CreateDocumentPositionFromCaret().Location);
                        ReplaceCurrentWord(documentPosition as InlineLayoutBox, suggestion);
                    })
                };
                menuItems.Add(menuItem);
            }

            // Every non-empty list ends with one separator, which divides the suggestions from the
            // menu items placed after them.
            menuItems.Add(new Separator());

            return menuItems;
        }

        private void ReplaceCurrentWord(InlineLayoutBox spanBox, string newWord)
        {
            if (spanBox == null)
            {
                return;
            }

            // The replaced range runs from the start of the inline box at the caret to the end of
            // the word found from there.
            textBox.Document.CaretPosition.MoveToInline(spanBox, 0);

            var endPosition = new DocumentPosition(textBox.Document.CaretPosition);
            endPosition.MoveToCurrentWordEnd();

            textBox.Document.Selection.Clear();
            textBox.Document.Selection.AddSelectionStart(textBox.Document.CaretPosition);
            textBox.Document.Selection.AddSelectionEnd(endPosition);

            // Insert writes over the selection made just above.
            textBox.ActiveDocumentEditor.Insert(newWord);
        }

        private IList<string> GetSuggestionsForWord(string word)
        {
            var suggestionList = new List<string>();
            try
            {
                // An ArgumentNullException from the spell checker leaves the list empty, so the
                // menu shows no suggestions.
                suggestionList.AddRange(textBox.SpellChecker.GetSuggestions(word));
            }
            catch (ArgumentNullException)
            {
                //Application behaviour to strange. Wordsuggestions have not displayed.
            }
            return suggestionList.AsList();
        }

        private string GetCurrentWord()
        {
            // Only the text between the first and second double quote is used; without any quote
            // the word is empty and no menu entries are built.
            var wordDescription = textBox.Document.CaretPosition.ToString().Split('"');
            if (wordDescription.Length < 2)
            {
                return string.Empty;
            }

            return wordDescription[1];
        }
    }
}
