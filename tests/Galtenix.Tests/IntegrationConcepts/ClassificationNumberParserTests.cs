using Integration.Concepts.Import.Classifications;
using Xunit;

namespace Galtenix.Tests.IntegrationConcepts;

public class ClassificationNumberParserTests
{
    private readonly ClassificationNumberParser parser = new();

    [Fact]
    public void Component_number_is_split_into_location_system_and_component_parts()
    {
        var result = parser.Parse("+AB=432.001-KA01");

        Assert.Equal(ObjectType.Component, result.Type);
        Assert.Equal("AB", result.Location);
        Assert.False(result.NoLocation);
        Assert.Equal("432", result.SystemClassificationCode);
        Assert.Equal("001", result.SystemRunNumber);
        Assert.Equal("+AB=432.001", result.SystemPart);
        Assert.True(result.HasComponent);
        Assert.Equal("KA", result.ComponentClassificationCode);
        Assert.Equal("01", result.ComponentRunNumber);
    }

    [Fact]
    public void System_number_has_no_component_and_XX_means_no_location()
    {
        var result = parser.Parse("-XX=432.001");

        Assert.Equal(ObjectType.System, result.Type);
        Assert.True(result.NoLocation);
        Assert.False(result.HasComponent);
        Assert.Null(result.ComponentClassificationCode);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("")]
    [InlineData("AB=432.001")]
    [InlineData("+AB=432.001-ka01")]
    public void Empty_or_unmatched_numbers_are_unknown(string number)
    {
        var result = parser.Parse(number);

        Assert.Equal(ObjectType.Unknown, result.Type);
        Assert.Null(result.Location);
    }
}
