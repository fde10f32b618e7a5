using Desktop.Common.OverwrittenData.ViewModels;
using Domain.DynGui;
using Domain.Services.DynGUI;
using Infrastructure.DynGUI;
using Languages;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

public class OverwrittenDataGroupTests
{
    private sealed class DerivedData : IDerivedFieldData
    {
        public string FlagNo => "30";
        public string GroupNo => "10";
        public string GroupElementNo => "20";
        public string FieldNo => "5";
        public bool ReadOnly => false;
        public string Label => "Floor";
        public MarkType MarkType => default;
        public string ToolTipText => null!;
        public string FieldType { get; init; } = "char_data";
        public object ValueAsObject { get; set; } = null!;
        public object OverwrittenValueAsObject { get; init; } = null!;
        public object StdValueAsObject { get; init; } = null!;
        public bool IsDerived => true;
        public bool Overwritten => true;
        public void Revert() { }
    }

    // Review overwritten values against the inherited ones, grouped under the flag's name.
    [Fact]
    public void A_group_of_overwritten_fields_names_its_flag_and_shows_parent_and_own_value_as_display_text()
    {
        var window = new WindowCache("FP", true);
        var flag = window.CreateFlag();
        flag.FlagNo = "30";
        flag.Name = "Finishes";
        var group = flag.CreateGroup();
        group.GroupNo = "10";
        group.Label = "Surfaces";
        var element = group.CreateGroupElement();
        element.GroupElementNo = "20";
        element.Label = "Floor";
        var field = element.CreateField();
        field.FieldNo = "5";
        field.Label = "Covered";
        var model = new DynGuiModel(window);

        var dataGroup = new OverwrittenDataGroup(model, new IDerivedFieldData[]
        {
            new DerivedData { StdValueAsObject = " .T. ", OverwrittenValueAsObject = ".F." },
            new DerivedData { FieldType = "numeric_data", StdValueAsObject = "NIL", OverwrittenValueAsObject = " 12.5 " },
        });

        Assert.Equal("Finishes", dataGroup.GroupName);
        var elements = dataGroup.Elements.ToList();
        Assert.Equal(Language.GetLang("LANG_YES"), elements[0].ParentValue);
        Assert.Equal(Language.GetLang("LANG_ANSWER_NO"), elements[0].Value);
        Assert.Equal("Surfaces - Floor - Covered", elements[0].FieldName);
        Assert.Equal("Left", elements[0].Alignment);
        Assert.Equal(string.Empty, elements[1].ParentValue);
        Assert.Equal("12.5", elements[1].Value);
        Assert.Equal("Right", elements[1].Alignment);
    }
}
