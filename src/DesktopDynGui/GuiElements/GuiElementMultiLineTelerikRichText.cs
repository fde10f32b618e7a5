/*
 * Connects a rich-text editor to a multi-line GUI field so that its content flows to and from the
 * element's Value as HTML through a two-way binding. The static constructor configures one HTML
 * provider that all instances share. That provider exports inline styles as a fragment and leaves
 * out font family, font size and list-style-type. The instance constructor builds the editor and
 * an HtmlDataProvider around it, then stores bind and unbind actions. A nested converter remembers
 * the last value pushed into the editor, so that an emptied editor can write back either null or
 * an empty string. In pop-out mode, F2 opens a popup editor whose result feeds HasChanged.
 */
using Desktop.Common.DynGui.GuiElements;
using Desktop.DynGui.GuiElements.Popups;
using Frontend.Controls.WPF.RichTextControl;
using Infrastructure.DynGUI;
using Infrastructure.Extensions;
using Languages;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Telerik.Windows.Documents.FormatProviders;
using Telerik.Windows.Documents.FormatProviders.Html;
using Telerik.Windows.Documents.Lists;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents;

namespace Desktop.DynGui.GuiElements
{
	public class GuiElementMultiLineTelerikRichText : GuiElementMultiLine
	{
		/// <summary>
		/// Shared by every instance of this element and configured once in the static constructor
		/// below.
		/// </summary>
		private static readonly HtmlFormatProvider FormatProvider;

		static GuiElementMultiLineTelerikRichText()
		{
			// Sets a 12-point font on each level of the default bulleted and numbered list styles;
			// the editor control's static constructor runs the same loops.
			foreach (var levelStyle in DefaultListStyles.Bulleted.Levels)
			{
				levelStyle.SpanProperties.FontSize = 12;
			}

			foreach (var levelStyle in DefaultListStyles.Numbered.Levels)
			{
				levelStyle.SpanProperties.FontSize = 12;
			}

			// With fragment export the provider emits body content without its own html/body
			// envelope. An empty document exports as an empty string, which is the input
			// ConvertBack turns into null or "".
			FormatProvider = new HtmlFormatProvider()
			{
				ExportSettings =
					new HtmlExportSettings()
					{
						ExportEmptyDocumentAsEmptyString = true,
						StylesExportMode = StylesExportMode.Inline,
						StyleRepositoryExportMode = StyleRepositoryExportMode.DontExportStyles,
						DocumentExportLevel = DocumentExportLevel.Fragment,
					},
				ImportSettings =
					new HtmlImportSettings()
					{
						UseDefaultStylesheetForFontProperties = true
					}
			};

			// Without these entries, font family and size from body, p and span styles, and the
			// list-style-type of ul and ol, would be written into the stored HTML.
			FormatProvider.ExportSettings.PropertiesToIgnore["body"].Add("font-family");
			FormatProvider.ExportSettings.PropertiesToIgnore["body"].Add("font-size");

			FormatProvider.ExportSettings.PropertiesToIgnore["p"].Add("font-family");
			FormatProvider.ExportSettings.PropertiesToIgnore["p"].Add("font-size");

			FormatProvider.ExportSettings.PropertiesToIgnore["span"].Add("font-family");
			FormatProvider.ExportSettings.PropertiesToIgnore["span"].Add("font-size");

			FormatProvider.ExportSettings.PropertiesToIgnore["ul"].Add("list-style-type");
			FormatProvider.ExportSettings.PropertiesToIgnore["ol"].Add("list-style-type");
		}

		private readonly TelerikRadRichTextBox control;
		private object originalValue;

		/// <summary>
		/// True if the last popup session reported a change or the inline editor's content was
		/// edited since its document was last replaced.
		/// </summary>
		public override bool HasChanged => contentChangedInPopup || control.ContentHasChanged;
		private bool contentChangedInPopup;

		public GuiElementMultiLineTelerikRichText(IFieldDefinition fieldDefinition, bool setPopoutMode = false)
			: base(fieldDefinition)
		{
			control = new TelerikRadRichTextBox();
			this.Control = control;

			this.SetCommonProperties(fieldDefinition);
			// Registers a plain HtmlFormatProvider for the "html" extension only when none is
			// registered yet; it is separate from the configured static FormatProvider used for
			// this element's binding.
			if (DocumentFormatProvidersManager.GetProviderByExtension("html") == null)
				DocumentFormatProvidersManager.RegisterFormatProvider(new HtmlFormatProvider());
			var dataProvider = new HtmlDataProvider
			{
				FormatProvider = FormatProvider,
				RichTextBox = control.RichTextBox
			};
			// Binds the element's own Value to the provider's Html property, two-way, pushing
			// every edit back to Value at once.
			BindAction = () => dataProvider.SetBinding(HtmlDataProvider.HtmlProperty, new Binding("Value")
			{
				Source = this,
				Converter = new ValueConverter(this),
				Mode = BindingMode.TwoWay,
				UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
			});
			UnbindAction = dataContext => BindingOperations.ClearBinding(dataProvider, HtmlDataProvider.HtmlProperty);
			// A lazily bound field is not bound here.
			if (!fieldDefinition.ValueIsLazyBound)
				Bind();

			if (setPopoutMode)
				SetupPopOutMode();
		}

		internal void SetupPopOutMode()
		{
			this.control.KeyUp += this.ControlOnKeyUp;
			this.control.ToolTip = Languages.Language.GetLang("LANG_PRESS_F2_FOR_EXPAND_EDITING");
		}

		protected override void SetReadOnly(bool value)
		{
			control.IsReadOnly = value;
			// A read-only editor is also removed from the tab order.
			control.SetValue(IsTabStopProperty, !value);
		}

		private void ControlOnKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.F2)
			{
				// The popup receives the current HasChanged, and its return value replaces the
				// flag, so a session that returns false clears a change an earlier session
				// reported.
				contentChangedInPopup = new TelerikRichTextPopupController().ShowPopup(FieldDefinition, this, HasChanged);
			}
		}

		private sealed class ValueConverter : IValueConverter
		{
			private readonly GuiElementMultiLineTelerikRichText element;

			public ValueConverter(GuiElementMultiLineTelerikRichText element) => this.element = element;

			public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
			{
				// Runs when Value flows into the editor; the value is kept so ConvertBack can tell
				// whether the field started out null.
				element.originalValue = value;
				return value;
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
			{
				var str = value as string;
				// Example: Value was null and the user leaves the editor empty, so null is written
				// back and the field stays null; if Value was "<p>a</p>" and the user clears it,
				// "" is returned instead.
				if (element.originalValue == null && string.IsNullOrEmpty(str))
				{
					return null;
				}
				
				if(string.IsNullOrEmpty(str))
					return str;

				// Non-empty HTML is wrapped in an html/body envelope, so the stored value is a
				// complete HTML document that the editor can load again.
				return "<html><body>{0}</body></html>".FormatWith(str);
			}
		}
	}
}
