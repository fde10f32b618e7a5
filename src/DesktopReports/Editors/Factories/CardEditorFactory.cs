/*
 * Builds the editor for a card section of a report. The constructor stores the section, the entity
 * type and the attribute services, then derives a display label and an editable flag from the
 * section's title and properties. CreateContentEditorView and ShowContentEditor each build a new
 * CardSectionEditorView and a new CardSectionEditorViewModel over the same CardSection.
 * ShowContentEditor opens that view through the base class as a modal dialog of 1200 by 600.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using Domain;
using Frontend.Controls.WPF.AttributePicker;
using Frontend.WPF.Dialogs;
using Infrastructure.Extensions;
using Languages;
using Reports.Contracts;

namespace Desktop.Reports.Editors.Factories;

public class CardEditorFactory : EditorFactoryBase
{
    public CardEditorFactory(CardSectionDto cardSection, Type entityType,
        IContentSectionAttributeService attributeService, IViewFirstAttributeTreeWidgetFactory treeWidgetFactory)
    {
        CardSection = cardSection;
        EntityType = entityType;
        AttributeService = attributeService;
        TreeWidgetFactory = treeWidgetFactory;
        // GenerateLabel and DetermineEditable both read CardSection, so it must be assigned before
        // these two calls; a null cardSection throws here.
        Label = GenerateLabel();
        IsEditable = DetermineEditable();
    }

    public CardSectionDto CardSection { get; }
    public Type EntityType { get; }
    public IContentSectionAttributeService AttributeService { get; }
    public IViewFirstAttributeTreeWidgetFactory TreeWidgetFactory { get; }
    public int DefaultHeight => 600;
    public int DefaultWidth => 1200;

    public sealed override UserControl CreateContentEditorView()
    {
        var view = new CardSectionEditorView();
        var vm = new CardSectionEditorViewModel(AttributeService, TreeWidgetFactory, CardSection, EntityType);
        view.DataContext = vm;
        return view;
    }

    public sealed override void ShowContentEditor(ContentSectionDto contentSection)
    {
        var view = new CardSectionEditorView();
        var viewModel = new CardSectionEditorViewModel(AttributeService, TreeWidgetFactory, CardSection, EntityType);
        ShowContentEditor(contentSection, view, viewModel, DefaultWidth, DefaultHeight);
    }

    /// <summary>
    /// Only a card whose single property is a QR code or the note property is not editable. Every
    /// other shape is editable, including null, an empty array or several properties. Because of
    /// the ?. on Value, a single property without a value also falls through to true.
    /// </summary>
    private bool DetermineEditable()
    {
        if (CardSection.Properties != null && CardSection.Properties.Length == 1)
        {
            var cardPropertyInfoDto = CardSection.Properties[0];
            if (cardPropertyInfoDto.Value?.DataType == "qr"
                || cardPropertyInfoDto.Value?.PropertyId == "note")
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Picks the label in priority order: the section title; for a single property, its label or
    /// else a fixed note or QR text; for several properties, their joined labels. Example:
    /// properties labelled "Name", none and "Price" are joined as "Name, Price" and then passed
    /// through Truncate(35, "..."). The result is an empty string when nothing matches, including
    /// for an empty properties array.
    /// </summary>
    private string GenerateLabel()
    {
        if (CardSection.Title != null)
        {
            return ReportUtils.TranslateOrGetValue(CardSection.Title.Value);
        }

        if (CardSection.Properties != null && CardSection.Properties.Length == 1)
        {
            if (CardSection.Properties.First().Label != null)
            {
                return ReportUtils.TranslateOrGetValue(((LabelDto)CardSection.Properties.First().Label).Value);
            }

            // As in DetermineEditable, a single property with neither label nor value gets no
            // fixed label here.
            if (CardSection.Properties.First().Value?.PropertyId == "note")
            {
                return Language.GetLang("LANG_NOTE");
            }

            if (CardSection.Properties.First().Value?.DataType == "qr")
            {
                return Language.GetLang("LANG_QR_CODE");
            }
        }

        if (CardSection.Properties != null && CardSection.Properties.Length > 1)
        {
            // Only properties with a non-null Label contribute; a label whose inner value is null
            // reaches TranslateOrGetValue as null.
            return CardSection.Properties.Where(x => x.Label != null).Select(x =>
                    ReportUtils.TranslateOrGetValue((LanguageStringDto)((LabelDto)x.Label).Value?.Value)).JoinNoEmpty(", ")
                .Truncate(35, "...");
        }

        return string.Empty;
    }
}
