/*
 * Wraps a RadRichTextBox and a formatting toolbar in a WPF user control. It keeps the bold,
 * italic, underline, bullet and numbering buttons and the two color pickers in step with the
 * formatting at the caret. It tracks whether the content was edited since the document was last
 * replaced, enables spell checking, and supplies its own context menu. The constructor attaches
 * eight editor handlers and Teardown detaches the same eight. The nested menu is rebuilt on every
 * Show: spelling suggestions first, then cut, copy and paste, then table commands when the caret
 * is inside a table.
 */
using Frontend.Controls.WPF.RichTextControl;
using Infrastructure.Extensions;
using Frontend.WPF.Xml;
using Languages;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using TaskModel = System.Threading.Tasks.Task;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents;
using Telerik.Windows.Documents.FormatProviders;
using Telerik.Windows.Documents.FormatProviders.Html;
using RtbHtmlFormatProvider = Telerik.Windows.Documents.FormatProviders.Html.HtmlFormatProvider;
using Telerik.Windows.Documents.Layout;
using Telerik.Windows.Documents.Lists;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.RichTextBoxCommands;
using Telerik.Windows.Documents.UI.Extensibility;
using Frontend.Controls.WPF.ColorPicker;
using Microsoft.Win32;

namespace Desktop.DynGui.GuiElements
{
	/// <summary>
	/// Interaction logic for TelerikRadRichTextBox.xaml
	/// </summary>
	public partial class TelerikRadRichTextBox : UserControl
	{
		/// <summary>
		/// Gives each level of the default bulleted and numbered list styles a 12-point font, the
		/// same as the rich-text field element's static constructor does.
		/// </summary>
		static TelerikRadRichTextBox()
		{
			foreach (var levelStyle in DefaultListStyles.Bulleted.Levels)
			{
				levelStyle.SpanProperties.FontSize = 12;
			}

			foreach (var levelStyle in DefaultListStyles.Numbered.Levels)
			{
				levelStyle.SpanProperties.FontSize = 12;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TelerikRadRichTextBox"/> class.
		/// </summary>
		public TelerikRadRichTextBox()
		{
			// The named parts used below (RichTextBox, MainToolbar and the buttons) come from the
			// XAML and exist only after this call.
			this.InitializeComponent();

			// Each toggle command reports its state whenever the formatting at the caret changes,
			// and the matching handler copies that state into its toolbar button.
			this.RichTextBox.Commands.ToggleBoldCommand.ToggleStateChanged += ToggleBoldChanged;
			this.RichTextBox.Commands.ToggleItalicCommand.ToggleStateChanged += ToggleItalicChanged;
			this.RichTextBox.Commands.ToggleUnderlineCommand.ToggleStateChanged += ToggleUnderlineChanged;
			this.RichTextBox.Commands.ToggleBulletsCommand.ToggleStateChanged += this.ToggleBulletsStateChanged;
			this.RichTextBox.Commands.ToggleNumberedCommand.ToggleStateChanged += this.ToggleNumberedStateChanged;
			this.RichTextBox.CurrentEditingStyleChanged += this.RichTextBoxCurrentEditingStyleChanged;

			// Spell checking uses NativeSpellChecker, and its suggestions show up in the custom
			// context menu assigned next.
			this.RichTextBox.IsSpellCheckingEnabled = true;
			this.RichTextBox.SpellChecker = new NativeSpellChecker();
			this.RichTextBox.ContextMenu = new RichTextBoxContextMenu();

			// DocumentChanged clears ContentHasChanged and DocumentContentChanged sets it, so the
			// flag means "edited since the current document was set".
			this.RichTextBox.DocumentChanged += this.DocumentChanged;
			this.RichTextBox.DocumentContentChanged += this.DocumentContentChanged;
		}

		public bool ContentHasChanged { get; private set; }

		/// <summary>
		/// Gets or sets a value that indicates whether the user can edit the document.
		/// </summary>
		public bool IsReadOnly
		{
			get => this.RichTextBox.IsReadOnly;
			// The toolbar is disabled together with the editor, so its formatting buttons cannot
			// act on a read-only document.
			set
			{
				this.RichTextBox.IsReadOnly = value;
				this.MainToolbar.IsEnabled = !value;
			}
		}

		/// <summary>
		/// Detaches exactly the handlers the constructor attached, in the same order.
		/// </summary>
		public void Teardown()
		{
			this.RichTextBox.Commands.ToggleBoldCommand.ToggleStateChanged -= ToggleBoldChanged;
			this.RichTextBox.Commands.ToggleItalicCommand.ToggleStateChanged -= ToggleItalicChanged;
			this.RichTextBox.Commands.ToggleUnderlineCommand.ToggleStateChanged -= ToggleUnderlineChanged;
			this.RichTextBox.Commands.ToggleBulletsCommand.ToggleStateChanged -= this.ToggleBulletsStateChanged;
			this.RichTextBox.Commands.ToggleNumberedCommand.ToggleStateChanged -= this.ToggleNumberedStateChanged;
			this.RichTextBox.CurrentEditingStyleChanged -= this.RichTextBoxCurrentEditingStyleChanged;

			this.RichTextBox.DocumentChanged -= this.DocumentChanged;
			this.RichTextBox.DocumentContentChanged -= this.DocumentContentChanged;
		}

		/// <summary>
		/// Reports no desired size and never measures its content, so the document's length does
		/// not grow the control; its size comes from the space its container assigns.
		/// </summary>
		protected override Size MeasureOverride(Size constraint)
		{
			return Size.Empty;
		}

		/// <summary>
		/// The toggle handlers only mirror e.NewValue into their buttons and never change the
		/// document.
		/// </summary>
		private void ToggleBoldChanged(object sender, StylePropertyChangedEventArgs<bool> e)
		{
			this.BoldButton.IsChecked = e.NewValue;
		}

		private void ToggleItalicChanged(object sender, StylePropertyChangedEventArgs<bool> e)
		{
			this.ItalicButton.IsChecked = e.NewValue;
		}

		private void ToggleUnderlineChanged(object sender, StylePropertyChangedEventArgs<bool> e)
		{
			this.UnderlineButton.IsChecked = e.NewValue;
		}

		private void ToggleBulletsStateChanged(object sender, StylePropertyChangedEventArgs<bool> e)
		{
			this.BulletsButton.IsChecked = e.NewValue;
		}

		private void ToggleNumberedStateChanged(object sender, StylePropertyChangedEventArgs<bool> e)
		{
			this.NumbersButton.IsChecked = e.NewValue;
		}

		private void DocumentContentChanged(object sender, EventArgs e)
		{
			ContentHasChanged = true;
		}

		private void DocumentChanged(object sender, EventArgs e)
		{
			ContentHasChanged = false;
		}
		/// <summary>
		/// Set while the pickers are updated from the caret's style, so the color handlers leave
		/// the document alone during that update.
		/// </summary>
		private bool suspendColorUpdate = false;

		/// <summary>
		/// Applies the picked color to the text and returns focus to the editor so typing can
		/// continue.
		/// </summary>
		private void FgColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
		{
			if(suspendColorUpdate) return;
			this.RichTextBox.ChangeTextForeColor(e.NewValue);
			this.RichTextBox.Focus();
		}

		private void BgColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
		{
			if(suspendColorUpdate) return;
			this.RichTextBox.ChangeTextHighlightColor(e.NewValue);
			this.RichTextBox.Focus();
		}

		/// <summary>
		/// A null SpanStyle means there is nothing to copy into the pickers. If setting
		/// CurrentColor raises the picker change handlers, the suspend flag makes them return
		/// without recoloring the selection.
		/// </summary>
		private void RichTextBoxCurrentEditingStyleChanged(object sender, EventArgs e)
		{
			if (RichTextBox.CurrentEditingStyle.SpanStyle == null) return;

			suspendColorUpdate = true;
			this.FgColorButton.CurrentColor = RichTextBox.CurrentEditingStyle.SpanStyle.ForeColor;
			this.BgColorButton.CurrentColor = RichTextBox.CurrentEditingStyle.SpanStyle.HighlightColor;
			suspendColorUpdate = false;
		}

		/// <summary>
		/// Implements Telerik's IContextMenu on a plain WPF ContextMenu; the editor calls Show and
		/// Hide.
		/// </summary>
		private sealed class RichTextBoxContextMenu : System.Windows.Controls.ContextMenu, IContextMenu
		{
			#region IContextMenu implementation

			/// <summary>
			/// Declared with "new" to hide ContextMenu's routed Opened/Closed events; these are
			/// raised only by Show and Hide below.
			/// </summary>
			public new event EventHandler<ContextMenuPlacementEventArgs> Opened;

			public new event EventHandler Closed;

			private SpellingSuggestionsProvider SpellingSuggestionProvider { get; set; }
			private RadRichTextBox RadRichTextBox { get; set; }

			/// <summary>
			/// Each call rebuilds the items for the given editor. If there are no items, the menu
			/// stays closed and Opened is not raised.
			/// </summary>
			public void Show(Point location, RadRichTextBox radRichTextBox)
			{					
				//display main menu options
				this.RadRichTextBox = radRichTextBox;
				// A new suggestions provider is created for every Show, bound to the editor passed
				// in.
				this.SpellingSuggestionProvider = new SpellingSuggestionsProvider(this.RadRichTextBox);

				this.BuildMenuItems();

				if (this.Items.IsEmpty)
					return;

				// RelativePoint placement with these offsets puts the menu's corner at location,
				// measured from the editor's top-left.
				this.Placement = System.Windows.Controls.Primitives.PlacementMode.RelativePoint;
				this.PlacementTarget = radRichTextBox;
				this.HorizontalOffset = location.X;
				this.VerticalOffset = location.Y;
				this.IsOpen = true;

				this.Opened?.Invoke(this, new ContextMenuPlacementEventArgs(location));
			}

			/// <summary>
			/// The word info is not used; suggestions come only from the provider built on the
			/// editor.
			/// </summary>
			public void Show(Point location, RadRichTextBox radRichTextBox, Telerik.Windows.Documents.TextSearch.WordInfo incorrectWordInfo)
			{
				this.Show(location, radRichTextBox);
			}

			public void Hide()
			{
				// Raises Closed only after the menu has been closed.
				this.IsOpen = false;
				this.Closed?.Invoke(this, EventArgs.Empty);
			}
			#endregion

			/// <summary>
			/// Clearing first keeps items from a previous Show out of the menu.
			/// </summary>
			private void BuildMenuItems()
			{
				this.Items.Clear();

				var items = this.SpellingSuggestionProvider.GetSpellingSuggestionMenuItems();
				// Each suggestion item is added as a Control.
				foreach (Control item in items)
					this.Items.Add(item);

				this.CreateClipboardCommands();

				// The separator and table commands are added only while the caret is in a table
				// cell.
				if (this.RadRichTextBox.Document.CaretPosition.IsPositionInsideTable)
				{
					this.Items.Add(new Separator());
					this.CreateTableCommands();
				}
			}

			private void CreateClipboardCommands()
			{
				this.Items.Add(new MenuItem()
				{
					Header = Languages.Language.GetLang("LANG_CUT"),
					Command = this.RadRichTextBox.Commands.CutCommand
				});
				this.Items.Add(new MenuItem()
				{
					Header = Languages.Language.GetLang("LANG_COPY"),
					Command = this.RadRichTextBox.Commands.CopyCommand
				});
				this.Items.Add(new MenuItem()
				{
					Header = Languages.Language.GetLang("LANG_PASTE"),
					Command = this.RadRichTextBox.Commands.PasteCommand
				});
			}

			/// <summary>
			/// Each entry is bound to one of the editor's built-in table commands, so the editor
			/// decides when an entry is enabled.
			/// </summary>
			private void CreateTableCommands()
			{
				this.Items.Add(this.CreateInsertMenu());
				this.Items.Add(this.CreateDeleteMenu());
				this.Items.Add(new MenuItem()
				{
					Header = Languages.Language.GetLang("LANG_MERGE_CELLS"),
					Command = this.RadRichTextBox.Commands.MergeTableCellsCommand
				});
				this.Items.Add(this.CreateWidthMenu());
				this.Items.Add(this.CreateSelectMenu());
				this.Items.Add(this.CreateAlignmentMenu());
			}

			/// <summary>
			/// Only the insert entries carry icons, loaded from relative image paths.
			/// </summary>
			private MenuItem CreateInsertMenu()
			{
				return new MenuItem()
				{
					Header = Languages.Language.GetLang("LANG_INSERT"),
					Items =
					{
						new MenuItem()
						{
							Header = Languages.Language.GetLang("LANG_INSERT_TABLE_COLUMN_LEFT"),
							Icon = new Image()
							{
								Source = new BitmapImage(new Uri(@"Images\InsertTableColumnToTheLeft.png", UriKind.Relative))
							},
							Command = this.RadRichTextBox.Commands.InsertTableColumnToTheLeftCommand
						},
						new MenuItem()
						{
							Header = Languages.Language.GetLang("LANG_INSERT_TABLE_ROW_ABOVE"),
							Icon = new Image()
							{
								Source = new BitmapImage(new Uri(@"Images\InsertTableRowAbove.png", UriKind.Relative))
							},
							Command = this.RadRichTextBox.Commands.InsertTableRowAboveCommand
						},
						new MenuItem()
						{
							Header = Languages.Language.GetLang("LANG_INSERT_TABLE_ROW_BELOW"),
							Icon = new Image()
							{
								Source = new BitmapImage(new Uri(@"Images\InsertTableRowBelow.png", UriKind.Relative))
							},
							Command = this.RadRichTextBox.Commands.InsertTableRowBelowCommand
						}
					}
				};
			}

			private MenuItem CreateDeleteMenu()
			{
				return new MenuItem()
				{
					Header = Languages.Language.GetLang("LANG_DELETE"),
					Items =
					{
						new MenuItem()
						{
							Header = Languages.Language.GetLang("LANG_DELETE_ROW"),
							Command = this.RadRichTextBox.Commands.DeleteTableRowCommand
						},
						new MenuItem()
						{
							Header = Languages.Language.GetLang("LANG_DELETE_COLUMN"),
							Command = this.RadRichTextBox.Commands.DeleteTableColumnCommand
						},
						new MenuItem()
						{
							Header = Languages.Language.GetLang("LANG_DELETE_TABLE"),
							Command = this.RadRichTextBox.Commands.DeleteTableCommand
						}
					}
				};
			}

			private MenuItem CreateWidthMenu()
			{
				return new MenuItem()
				{
					Header = Languages.Language.GetLang("LANG_TABLE_WIDTH"),
					Items =
					{
						new MenuItem()
						{
							// The layout mode command receives the strings "AutoFit" or "Fixed" as
							// its parameter.
							Header = Languages.Language.GetLang("LANG_AUTOFIT"),
							Command = this.RadRichTextBox.Commands.ChangeTableColumnsLayoutModeCommand,
							CommandParameter = "AutoFit"
						},
						new MenuItem()
						{
							Header = Languages.Language.GetLang("LANG_FIXED_WIDTH"),
							Command = this.RadRichTextBox.Commands.ChangeTableColumnsLayoutModeCommand,
							CommandParameter = "Fixed",
						}
					}
				};
			}

			private MenuItem CreateSelectMenu()
			{
				return new MenuItem()
				{
					Header = Languages.Language.GetLang("LANG_SELECT"),
					Items =
					{
						new MenuItem()
						{
							Header = Languages.Language.GetLang("LANG_SELECT_CELL"),
							Command = this.RadRichTextBox.Commands.SelectTableCellCommand
						},
						new MenuItem()
						{
							Header = Languages.Language.GetLang("LANG_SELECT_COLUMN"),
							Command = this.RadRichTextBox.Commands.SelectTableColumnCommand
						},
						new MenuItem()
						{
							Header = Languages.Language.GetLang("LANG_SELECT_ROW"),
							Command = this.RadRichTextBox.Commands.SelectTableRowCommand
						},
						new MenuItem()
						{
							Header = Languages.Language.GetLang("LANG_SELECT_TABLE"),
							Command = this.RadRichTextBox.Commands.SelectTableCommand
						}
					}
				};
			}

			/// <summary>
			/// Nine entries pair three horizontal alignments (left, right, center) with top, center
			/// and bottom, each passed as one TableCellContentAlignmentCommandParameter.
			/// </summary>
			private MenuItem CreateAlignmentMenu()
			{
				return new MenuItem()
				{
					Header = Languages.Language.GetLang("LANG_ALIGNMENT"),
					Items =
					{
						new MenuItem()
						{
							Header = Languages.Language.GetLang("LANG_TOP_LEFT"),
							Command = this.RadRichTextBox.Commands.TableCellContentAlignmentCommand,
							CommandParameter = new TableCellContentAlignmentCommandParameter(RadTextAlignment.Left, RadVerticalAlignment.Top)
						},
						new MenuItem()
						{
							Header = Languages.Language.GetLang("LANG_TOP_RIGHT"),
							Command = this.RadRichTextBox.Commands.TableCellContentAlignmentCommand,
							CommandParameter = new TableCellContentAlignmentCommandParameter(RadTextAlignment.Right, RadVerticalAlignment.Top)
						},
						new MenuItem()
						{
							Header = Languages.Language.GetLang("LANG_TOP_CENTER"),
							Command = this.RadRichTextBox.Commands.TableCellContentAlignmentCommand,
							CommandParameter = new TableCellContentAlignmentCommandParameter(RadTextAlignment.Center, RadVerticalAlignment.Top)
						},
						new MenuItem()
						{
							Header = Languages.Language.GetLang("LANG_CENTER_LEFT"),
							Command = this.RadRichTextBox.Commands.TableCellContentAlignmentCommand,
							CommandParameter = new TableCellContentAlignmentCommandParameter(RadTextAlignment.Left, RadVerticalAlignment.Center)
						},
						new MenuItem()
						{
							Header = Languages.Language.GetLang("LANG_CENTER_RIGHT"),
							Command = this.RadRichTextBox.Commands.TableCellContentAlignmentCommand,
							CommandParameter = new TableCellContentAlignmentCommandParameter(RadTextAlignment.Right, RadVerticalAlignment.Center)
						},
						new MenuItem()
						{
							Header = Languages.Language.GetLang("LANG_CENTER_CENTER"),
							Command = this.RadRichTextBox.Commands.TableCellContentAlignmentCommand,
							CommandParameter = new TableCellContentAlignmentCommandParameter(RadTextAlignment.Center, RadVerticalAlignment.Center)
						},
						new MenuItem()
						{
							Header = Languages.Language.GetLang("LANG_BOTTOM_LEFT"),
							Command = this.RadRichTextBox.Commands.TableCellContentAlignmentCommand,
							CommandParameter = new TableCellContentAlignmentCommandParameter(RadTextAlignment.Left, RadVerticalAlignment.Bottom)
						},
						new MenuItem()
						{
							Header = Languages.Language.GetLang("LANG_BOTTOM_RIGHT"),
							Command = this.RadRichTextBox.Commands.TableCellContentAlignmentCommand,
							CommandParameter = new TableCellContentAlignmentCommandParameter(RadTextAlignment.Right, RadVerticalAlignment.Bottom)
						},
						new MenuItem()
						{
							Header = Languages.Language.GetLang("LANG_BOTTOM_CENTER"),
							Command = this.RadRichTextBox.Commands.TableCellContentAlignmentCommand,
							CommandParameter = new TableCellContentAlignmentCommandParameter(RadTextAlignment.Center, RadVerticalAlignment.Bottom)
						}
					}
				};
			}
		}
	}
}
