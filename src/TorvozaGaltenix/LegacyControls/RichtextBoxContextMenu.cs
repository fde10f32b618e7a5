/*
 * Builds and shows a WPF context menu for a Telerik RadRichTextBox, and rebuilds its items on
 * every Show call. Show stores the target box and creates a spelling-suggestion provider for it.
 * BuildMenuItems then fills the menu with spelling suggestions, then cut/copy/paste, and finally,
 * only when the caret is inside a table, a separator and the table submenus. Every item is bound
 * to a command from the box's own command set, so the stored box and provider must be set before
 * BuildMenuItems runs. Opened and Closed are raised after the open state changes.
 */
using Frontend.Controls.WPF.RichTextControl;
using Languages;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.TextSearch;
using Telerik.Windows.Documents.UI.Extensibility;

namespace Torvoza.Galtenix.LegacyControls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media.Imaging;
    using Telerik.Windows.Documents.RichTextBoxCommands;

    internal class RichTextBoxContextMenu : ContextMenu, IContextMenu
    {
        /// <summary>
        /// Raised by Show only after the menu is opened, carrying the location passed to Show. It
        /// shares its name with the base ContextMenu event and hides it, so handlers attached
        /// through a RichTextBoxContextMenu reference get this event, not the routed one.
        /// </summary>
        public event EventHandler<ContextMenuPlacementEventArgs> Opened;

        /// <summary>
        /// Raised by Hide after IsOpen is set to false. Like Opened, it hides the base ContextMenu
        /// event of the same name for callers using this type.
        /// </summary>
        public event EventHandler Closed;

        #region Commands

        /// <summary>
        /// Shared commands that apply table borders of style None or Single through
        /// ChangeTableBorders. They take the target box as their command parameter instead of
        /// capturing one, so a single static instance can serve any box.
        /// </summary>
        private static readonly DelegateCommand SetTableBorderNoBorderCommand;
        private static readonly DelegateCommand SetTableBorderSolidBorderCommand;

        #endregion Commands

        #region Fields

        #endregion Fields

        #region Properties

        /// <summary>
        /// The box the menu was last shown for. Show sets it, and every item builder reads it to
        /// take its commands from the box's Commands set.
        /// </summary>
        private RadRichTextBox RadRichTextBox { get; set; }

        /// <summary>
        /// Recreated on every Show so the suggestions belong to the box passed in that call.
        /// </summary>
        private SpellingSuggestionsProvider SpellingSuggestionProvider { get; set; }

        #endregion Properties

        static RichTextBoxContextMenu()
        {
            SetTableBorderNoBorderCommand = new DelegateCommand(b =>
            {
                // A parameter that is not a RadRichTextBox, including null, makes the command
                // return without doing anything.
                var radRichTextBox = b as RadRichTextBox;

                if (radRichTextBox == null)
                {
                    return;
                }

                radRichTextBox.ChangeTableBorders(new TableBorders(new Telerik.Windows.Documents.Model.Border(BorderStyle.None)));
            });

            SetTableBorderSolidBorderCommand = new DelegateCommand(b =>
            {
                var radRichTextBox = b as RadRichTextBox;

                if (radRichTextBox == null)
                {
                    return;
                }

                radRichTextBox.ChangeTableBorders(new TableBorders(new Telerik.Windows.Documents.Model.Border(BorderStyle.Single)));
            });
        }

        /// <summary>
        /// location is relative to radRichTextBox: with RelativePoint placement the offsets are
        /// measured from the target's top-left corner. A point of (40, 12) opens the menu 40 units
        /// right of and 12 units below the box's corner.
        /// </summary>
        public void Show(Point location, RadRichTextBox radRichTextBox)
        {
            RadRichTextBox = radRichTextBox;
            SpellingSuggestionProvider = new SpellingSuggestionsProvider(RadRichTextBox);

            BuildMenuItems();

            // When there are no items, the menu is not opened and Opened is not raised.
            if (Items.IsEmpty)
            {
                return;
            }

            this.Placement = PlacementMode.RelativePoint;
            this.PlacementTarget = radRichTextBox;
            this.HorizontalOffset = location.X;
            this.VerticalOffset = location.Y;
            this.IsOpen = true;

            this.Opened?.Invoke(this, new ContextMenuPlacementEventArgs(location));
        }

        /// <summary>
        /// Delegates to the two-argument overload without passing incorrectWordInfo on; the
        /// suggestions come from the provider that overload creates.
        /// </summary>
        public void Show(Point location, RadRichTextBox radRichTextBox, WordInfo incorrectWordInfo)
        {
            Show(location, radRichTextBox);
        }

        public void Hide()
        {
            this.IsOpen = false;
            this.Closed?.Invoke(this, EventArgs.Empty);
        }

        private void BuildMenuItems()
        {
            // Clearing first keeps items from piling up when the same instance is shown again.
            this.Items.Clear();

            // Suggestions come first and are followed directly by the clipboard items, with no
            // separator between them.
            foreach (Control suggestionMenuItem in SpellingSuggestionProvider.GetSpellingSuggestionMenuItems())
            {
                this.Items.Add(suggestionMenuItem);
            }

            CreateClipboardCommands();

            // Whether the caret is inside a table is checked only at build time, so moving the
            // caret while the menu is open does not change the items.
            if (RadRichTextBox.Document.CaretPosition.IsPositionInsideTable)
            {
                this.Items.Add(new Separator());

                this.CreateTableCommands();
            }
        }

        /// <summary>
        /// Headers are looked up by key through Language.GetLang. Each item binds to the box's own
        /// command, so enabling and running an item follow that command's CanExecute and Execute.
        /// </summary>
        private void CreateClipboardCommands()
        {
            this.Items.Add(new MenuItem
            {
                Header = Languages.Language.GetLang("LANG_CUT"),
                Command = RadRichTextBox.Commands.CutCommand
            });

            this.Items.Add(new MenuItem
            {
                Header = Languages.Language.GetLang("LANG_COPY"),
                Command = RadRichTextBox.Commands.CopyCommand
            });

            this.Items.Add(new MenuItem
            {
                Header = Languages.Language.GetLang("LANG_PASTE"),
                Command = RadRichTextBox.Commands.PasteCommand
            });
        }

        /// <summary>
        /// Adds, in this order, the Insert and Delete submenus, a direct Merge Cells item, then the
        /// Table Width, Select and Alignment submenus. Each call creates fresh MenuItem and
        /// BitmapImage objects, because Show rebuilds the menu every time.
        /// </summary>
        private void CreateTableCommands()
        {
            var insertItem = new MenuItem
            {
                Header = Languages.Language.GetLang("LANG_INSERT")
            };

            // Only the Insert entries carry icons, loaded from relative URIs under Images. This
            // submenu offers column-left, row-above and row-below.
            insertItem.Items.Add(new MenuItem
            {
                Header = Languages.Language.GetLang("LANG_INSERT_TABLE_COLUMN_LEFT"),
                Icon = new Image()
                {
                    Source = new BitmapImage(new Uri("Images\\InsertTableColumnToTheLeft.png", UriKind.Relative))
                },
                Command = RadRichTextBox.Commands.InsertTableColumnToTheLeftCommand
            });

            insertItem.Items.Add(new MenuItem
            {
                Header = Languages.Language.GetLang("LANG_INSERT_TABLE_ROW_ABOVE"),
                Icon = new Image()
                {
                    Source = new BitmapImage(new Uri("Images\\InsertTableRowAbove.png", UriKind.Relative))
                },
                Command = RadRichTextBox.Commands.InsertTableRowAboveCommand
            });

            insertItem.Items.Add(new MenuItem
            {
                Header = Languages.Language.GetLang("LANG_INSERT_TABLE_ROW_BELOW"),
                Icon = new Image()
                {
                    Source = new BitmapImage(new Uri("Images\\InsertTableRowBelow.png", UriKind.Relative))
                },
                Command = RadRichTextBox.Commands.InsertTableRowBelowCommand
            });

            this.Items.Add(insertItem);


            var deleteItem = new MenuItem
            {
                Header = Languages.Language.GetLang("LANG_DELETE")
            };

            deleteItem.Items.Add(new MenuItem
            {
                Header = Languages.Language.GetLang("LANG_DELETE_ROW"),
                Command = RadRichTextBox.Commands.DeleteTableRowCommand
            });

            deleteItem.Items.Add(new MenuItem
            {
                Header = Languages.Language.GetLang("LANG_DELETE_COLUMN"),
                Command = RadRichTextBox.Commands.DeleteTableColumnCommand
            });

            deleteItem.Items.Add(new MenuItem
            {
                Header = Languages.Language.GetLang("LANG_DELETE_TABLE"),
                Command = RadRichTextBox.Commands.DeleteTableCommand
            });

            this.Items.Add(deleteItem);

            this.Items.Add(new MenuItem
            {
                Header = Languages.Language.GetLang("LANG_MERGE_CELLS"),
                Command = RadRichTextBox.Commands.MergeTableCellsCommand
            });


            var widthItem = new MenuItem
            {
                Header = Languages.Language.GetLang("LANG_TABLE_WIDTH")
            };

            // Both width entries share one command and differ only by their string
            // CommandParameter, AutoFit or Fixed, which the command receives when it runs.
            widthItem.Items.Add(new MenuItem
            {
                Header = Languages.Language.GetLang("LANG_AUTOFIT"),
                Command = RadRichTextBox.Commands.ChangeTableColumnsLayoutModeCommand,
                CommandParameter = "AutoFit"
            });

            widthItem.Items.Add(new MenuItem
            {
                Header = Languages.Language.GetLang("LANG_FIXED_WIDTH"),
                Command = RadRichTextBox.Commands.ChangeTableColumnsLayoutModeCommand,
                CommandParameter = "Fixed"
            });

            this.Items.Add(widthItem);


            var selectItem = new MenuItem
            {
                Header = Languages.Language.GetLang("LANG_SELECT")
            };

            selectItem.Items.Add(new MenuItem()
            {
                Header = Languages.Language.GetLang("LANG_SELECT_CELL"),
                Command = RadRichTextBox.Commands.SelectTableCellCommand
            });

            selectItem.Items.Add(new MenuItem()
            {
                Header = Languages.Language.GetLang("LANG_SELECT_COLUMN"),
                Command = RadRichTextBox.Commands.SelectTableColumnCommand
            });

            selectItem.Items.Add(new MenuItem()
            {
                Header = Languages.Language.GetLang("LANG_SELECT_ROW"),
                Command = RadRichTextBox.Commands.SelectTableRowCommand
            });

            selectItem.Items.Add(new MenuItem()
            {
                Header = Languages.Language.GetLang("LANG_SELECT_TABLE"),
                Command = RadRichTextBox.Commands.SelectTableCommand
            });

            this.Items.Add(selectItem);


            var alignmentItem = new MenuItem
            {
                Header = Languages.Language.GetLang("LANG_ALIGNMENT")
            };

            // The nine alignment entries share one command. Each parameter pairs a horizontal
            // alignment with a vertical one, so Top Left is (Left, Top) and Bottom Center is
            // (Center, Bottom).
            alignmentItem.Items.Add(new MenuItem()
            {
                Header = Languages.Language.GetLang("LANG_TOP_LEFT"),
                Command = RadRichTextBox.Commands.TableCellContentAlignmentCommand,
                CommandParameter = new TableCellContentAlignmentCommandParameter(Telerik.Windows.Documents.Layout.RadTextAlignment.Left, Telerik.Windows.Documents.Layout.RadVerticalAlignment.Top)
            });

            alignmentItem.Items.Add(new MenuItem()
            {
                Header = Languages.Language.GetLang("LANG_TOP_RIGHT"),
                Command = RadRichTextBox.Commands.TableCellContentAlignmentCommand,
                CommandParameter = new TableCellContentAlignmentCommandParameter(Telerik.Windows.Documents.Layout.RadTextAlignment.Right, Telerik.Windows.Documents.Layout.RadVerticalAlignment.Top)
            });

            alignmentItem.Items.Add(new MenuItem()
            {
                Header = Languages.Language.GetLang("LANG_TOP_CENTER"),
                Command = RadRichTextBox.Commands.TableCellContentAlignmentCommand,
                CommandParameter = new TableCellContentAlignmentCommandParameter(Telerik.Windows.Documents.Layout.RadTextAlignment.Center, Telerik.Windows.Documents.Layout.RadVerticalAlignment.Top)
            });

            alignmentItem.Items.Add(new MenuItem()
            {
                Header = Languages.Language.GetLang("LANG_CENTER_LEFT"),
                Command = RadRichTextBox.Commands.TableCellContentAlignmentCommand,
                CommandParameter = new TableCellContentAlignmentCommandParameter(Telerik.Windows.Documents.Layout.RadTextAlignment.Left, Telerik.Windows.Documents.Layout.RadVerticalAlignment.Center)
            });

            alignmentItem.Items.Add(new MenuItem()
            {
                Header = Languages.Language.GetLang("LANG_CENTER_RIGHT"),
                Command = RadRichTextBox.Commands.TableCellContentAlignmentCommand,
                CommandParameter = new TableCellContentAlignmentCommandParameter(Telerik.Windows.Documents.Layout.RadTextAlignment.Right, Telerik.Windows.Documents.Layout.RadVerticalAlignment.Center)
            });

            alignmentItem.Items.Add(new MenuItem()
            {
                Header = Languages.Language.GetLang("LANG_CENTER_CENTER"),
                Command = RadRichTextBox.Commands.TableCellContentAlignmentCommand,
                CommandParameter = new TableCellContentAlignmentCommandParameter(Telerik.Windows.Documents.Layout.RadTextAlignment.Center, Telerik.Windows.Documents.Layout.RadVerticalAlignment.Center)
            });

            alignmentItem.Items.Add(new MenuItem()
            {
                Header = Languages.Language.GetLang("LANG_BOTTOM_LEFT"),
                Command = RadRichTextBox.Commands.TableCellContentAlignmentCommand,
                CommandParameter = new TableCellContentAlignmentCommandParameter(Telerik.Windows.Documents.Layout.RadTextAlignment.Left, Telerik.Windows.Documents.Layout.RadVerticalAlignment.Bottom)
            });

            alignmentItem.Items.Add(new MenuItem()
            {
                Header = Languages.Language.GetLang("LANG_BOTTOM_RIGHT"),
                Command = RadRichTextBox.Commands.TableCellContentAlignmentCommand,
                CommandParameter = new TableCellContentAlignmentCommandParameter(Telerik.Windows.Documents.Layout.RadTextAlignment.Right, Telerik.Windows.Documents.Layout.RadVerticalAlignment.Bottom)
            });

            alignmentItem.Items.Add(new MenuItem()
            {
                Header = Languages.Language.GetLang("LANG_BOTTOM_CENTER"),
                Command = RadRichTextBox.Commands.TableCellContentAlignmentCommand,
                CommandParameter = new TableCellContentAlignmentCommandParameter(Telerik.Windows.Documents.Layout.RadTextAlignment.Center, Telerik.Windows.Documents.Layout.RadVerticalAlignment.Bottom)
            });

            this.Items.Add(alignmentItem);
        }
    }
}
