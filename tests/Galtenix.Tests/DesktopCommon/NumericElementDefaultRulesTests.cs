using Desktop.Common.DynGui;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

/// <summary>The numeric picture of a DynGui number field ("{digits,decimals}") that the numeric field and the form editor read.</summary>
public class NumericElementDefaultRulesTests
{
    [Theory]
    [InlineData("{10,3}", 10, 3)]
    [InlineData("8", 8, 2)]
    [InlineData("", 7, 2)]
    [InlineData("ten", 7, 2)]
    public void Picture_gives_digits_and_decimals(string picture, int digits, int decimals)
    {
        var defaults = NumericElementDefaultRules.GetDefaults(new Field(picture));

        Assert.Equal(digits, defaults.NumberOfDigits);
        Assert.Equal(decimals, defaults.Decimals);
    }

    [Fact]
    public void A_picture_that_does_not_parse_is_invalid_but_none_is_valid()
    {
        Assert.False(NumericElementDefaultRules.IsNumericPictureValid("{9;2}"));
        Assert.True(NumericElementDefaultRules.IsNumericPictureValid(" "));
    }

    private sealed class Field : Infrastructure.DynGUI.IFieldDefinition
    {
        public Field(string guiText) => GuiText = guiText;
        public string Id => "1";
        public string Label => null;
        public int LabelShow => 0;
        public Infrastructure.FieldDataType Type => Infrastructure.FieldDataType.Numeric;
        public int GuiNumber => 0;
        public bool GuiLogic => false;
        public string GuiText { get; }
        public object[] DataEnum => null;
        public bool ReadOnly => false;
        public int Width => 0;
        public int Height => 0;
        public int OwnerAlignment => 0;
        public string StringFormat => null;
        public bool ValueIsLazyBound => false;
        public bool HeightIsPercentage => false;
        public string EnabledDisabledById => null;
    }
}
