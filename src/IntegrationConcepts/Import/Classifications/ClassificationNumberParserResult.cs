namespace Integration.Concepts.Import.Classifications
{
    /// <summary>
    /// The parts of a parsed classification number; parts the number does not hold stay null.
    /// </summary>
    public class ClassificationNumberParserResult
    {
        public ObjectType Type { get; set; }

        public string Location { get; set; }

        /// <summary>
        /// True when the location is the "no location" value.
        /// </summary>
        public bool NoLocation { get; set; }

        public string SystemClassificationCode { get; set; }

        public string SystemRunNumber { get; set; }

        /// <summary>
        /// The system part of the number, e.g. "+AB=432.001".
        /// </summary>
        public string SystemPart { get; set; }

        public bool HasComponent { get; set; }

        public string ComponentClassificationCode { get; set; }

        public string ComponentRunNumber { get; set; }
    }
}
