namespace Integration.Concepts.Import.Classifications
{
    /// <summary>
    /// Splits a classification number into its location, system and component parts.
    /// </summary>
    public interface IClassificationNumberParser
    {
        ClassificationNumberParserResult Parse(string classificationNumber);
    }
}
