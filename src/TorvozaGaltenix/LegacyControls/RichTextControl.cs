/*
 * Wraps a Telerik rich text box with a formatting toolbar and moves its content in and out as HTML
 * fragments or plain text. The static constructor configures one shared HTML provider for all
 * instances. It sets list text to size 12, exports styles inline as a fragment, and strips font
 * family, font size and list style type, so the surrounding stylesheet governs them. Each instance
 * keeps its toggle buttons in step with command states and raises TextValueChanged on every
 * content change. It also mirrors the caret's colors into the color pickers under a guard flag,
 * and keeps keyboard focus in the editor unless focus moves to one of a few element types.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Frontend.Controls.WPF.RichTextControl;
using Telerik.Windows.Documents.FormatProviders.Html;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.RichTextBoxCommands;
using Telerik.Windows.Documents.UI;
using Telerik.Windows.Documents.UI.Extensibility;

namespace Torvoza.Galtenix.LegacyControls
{
	public partial class RichTextControl
	{
		/// <summary>
		/// Shared by every instance and configured only in the static constructor.
		/// </summary>
		private static readonly HtmlFormatProvider Provider;
		/// <summary>
		/// True while caret colors are copied into the pickers; any color-changed handler that
		/// fires then returns early instead of recoloring the text.
		/// </summary>
		private bool suspendColorUpdate;

		static RichTextControl()
		{
			// Changes the library's shared default bulleted and numbered list styles, so lists
			// built from them get size 12 text.
			foreach (var style in Telerik.Windows.Documents.Lists.DefaultListStyles.Bulleted.Levels)
			{
				style.SpanProperties.FontSize = 12;
			}

			foreach (var style in Telerik.Windows.Documents.Lists.DefaultListStyles.Numbered.Levels)
			{
				style.SpanProperties.FontSize = 12;
			}

			// With ExportEmptyDocumentAsEmptyString, an empty document exports as "", which the
			// Html getter still wraps as "<html><body></body></html>".
			Provider = new HtmlFormatProvider
			{
				ExportSettings = new HtmlExportSettings
				{
					ExportEmptyDocumentAsEmptyString = true,
					StylesExportMode = StylesExportMode.Inline,
					StyleRepositoryExportMode = StyleRepositoryExportMode.DontExportStyles,
					DocumentExportLevel = DocumentExportLevel.Fragment,
				},
				ImportSettings = new HtmlImportSettings
				{
					UseDefaultStylesheetForFontProperties = true
				}
			};

			// Do not export font properties with html. Only from style sheets
			Provider.ExportSettings.PropertiesToIgnore["body"].Add("font-family");
			Provider.ExportSettings.PropertiesToIgnore["body"].Add("font-size");
			Provider.ExportSettings.PropertiesToIgnore["p"].Add("font-family");
			Provider.ExportSettings.PropertiesToIgnore["p"].Add("font-size");
			Provider.ExportSettings.PropertiesToIgnore["span"].Add("font-family");
			Provider.ExportSettings.PropertiesToIgnore["span"].Add("font-size");

			// Do not export list style
			Provider.ExportSettings.PropertiesToIgnore["ul"].Add("list-style-type");
			Provider.ExportSettings.PropertiesToIgnore["ol"].Add("list-style-type");
		}

		public RichTextControl()
		{
			InitializeComponent();

			// Each toggle reports its new state, so the button reflects formatting at the caret,
			// not just the user's own clicks.
			RichTextBox.Commands.ToggleBoldCommand.ToggleStateChanged += (_, e) => BoldButton.IsChecked = e.NewValue;
			RichTextBox.Commands.ToggleItalicCommand.ToggleStateChanged += (_, e) => ItalicButton.IsChecked = e.NewValue;
			RichTextBox.Commands.ToggleUnderlineCommand.ToggleStateChanged += (_, e) => UnderlineButton.IsChecked = e.NewValue;
			RichTextBox.Commands.ToggleBulletsCommand.ToggleStateChanged += (_, e) => BulletsButton.IsChecked = e.NewValue;
			RichTextBox.Commands.ToggleNumberedCommand.ToggleStateChanged += (_, e) => NumbersButton.IsChecked = e.NewValue;
			RichTextBox.PreviewLostKeyboardFocus += OnPreviewLostKeyboardFocus;

			RichTextBox.CurrentEditingStyleChanged += RichTextBoxCurrentEditingStyleChanged;
			// Handlers always receive the same fixed message, not the new content; they read Html
			// or Text themselves.
			RichTextBox.DocumentContentChanged += (_, __) => TextValueChanged?.Invoke("Got new value");
			RichTextBox.SpellChecker = new NativeSpellChecker();
			RichTextBox.ContextMenu = new RichTextBoxContextMenu();
		}

		public delegate void RichTextEditorEventHandler(string msg);

		public event RichTextEditorEventHandler TextValueChanged;

		public bool ReadOnly
		{
			get { return RichTextBox.IsReadOnly; }
			set
			{
				RichTextBox.IsReadOnly = value;
				// Read-only disables only the insert and color buttons; the other toolbar buttons
				// stay enabled.
				InsertTableButton.IsEnabled = !value;
				InsertImageButton.IsEnabled = !value;
				BgColorButton.IsEnabled = !value;
				FgColorButton.IsEnabled = !value;
			}
		}

		public Brush MarkBrush
		{
			set { RichTextBox.Background = value; }
		}

		public int TotalScrollableHeight
		{
			get
			{
				// Height is NaN when not set explicitly, and NaN counts as 0. Example:
				// ActualHeight 100.6 and a pending 20 give (int)120.6 + 2 = 122.
				var pendingScroll = RichTextBox.Height - RichTextBox.ViewportHeight;
				return (int) (ActualHeight + (double.IsNaN(pendingScroll) ? 0 : pendingScroll)) + 2;
			}
		}

		public object Html
		{
			get
			{
				var text = Provider.Export(RichTextBox.Document);

				return $"<html><body>{text}</body></html>";
			}
			set
			{
				// A null value imports an empty string, which clears the document.
				var text = value == null ? string.Empty : value.ToString();
				RichTextBox.Document = Provider.Import(text);
			}
		}

		/// <summary>
		/// Uses a fresh plain-text provider on each read, without the HTML settings above.
		/// </summary>
		public string Text => new Telerik.Windows.Documents.FormatProviders.Txt.TxtFormatProvider().Export(RichTextBox.Document);

		private void FgColorChanged(object sender, RoutedPropertyChangedEventArgs<Color> e)
		{
			if (suspendColorUpdate)
			{ // To prevent update of the color buttons when the chosen text changes.
				return;
			}
			RichTextBox.ChangeTextForeColor(e.NewValue);
			// Returns focus to the editor after a picker click, so typing continues in the text.
			RichTextBox.Focus();
		}

		private void BgColorChanged(object sender, RoutedPropertyChangedEventArgs<Color> e)
		{
			if (suspendColorUpdate)
			{
				return;
			}
			RichTextBox.ChangeTextHighlightColor(e.NewValue);
			RichTextBox.Focus();
		}

		private void RichTextBoxCurrentEditingStyleChanged(object sender, EventArgs e)
		{
			if (RichTextBox.CurrentEditingStyle.SpanStyle == null)
			{ // Fix when the Read only is string the empty document does not have a span style.
				return;
			}
			// The flag must be reset after both assignments, or later picker changes would stop
			// recoloring text.
			suspendColorUpdate = true;
			FgColorButton.CurrentColor = RichTextBox.CurrentEditingStyle.SpanStyle.ForeColor;
			BgColorButton.CurrentColor = RichTextBox.CurrentEditingStyle.SpanStyle.HighlightColor;
			suspendColorUpdate = false;
		}

		private void OnPreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// Only focus leaving the caret is checked; marking the preview event handled keeps
			// focus in the editor.
			if (e.OldFocus is Caret && !ShouldLetFocusLeave(e))
			{
				e.Handled = true;
			}
		}

		private bool ShouldLetFocusLeave(KeyboardFocusChangedEventArgs e)
		{
			if (e.NewFocus == null)
				return true;
			// The match is on the exact runtime type, so a subclass of Button or any other
			// control, such as a TextBox, does not take focus away from the caret.
			return new List<Type>
			{
				typeof(TreeViewItem),
				typeof(RichTextBoxContextMenu),
				typeof(Caret),
				typeof(System.Windows.Documents.AdornerDecorator),
				typeof(DocumentWebLayoutPresenter),
				typeof(Button)
			}.Contains(e.NewFocus.GetType());
		}
	}
}
