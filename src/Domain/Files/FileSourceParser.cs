/*
 * Turns a stored file table name into a FileSource value, falling back to Unknown for any other
 * text.
 */
namespace Domain.Files
{
    internal static class FileSourceParser
    {
        /// <summary>
        /// Parses a string to a file source.
        /// </summary>
        /// <param name="sourceText">The source text.</param>
        /// <returns>The parsed file source or unknown.</returns>
        internal static FileSource Parse(string sourceText)
        {
            // Matching is exact and case-sensitive. A null string matches no case and so returns
            // Unknown. Each non-Unknown FileSource member has exactly one text here.
            switch (sourceText)
            {
                case "article_file":
                    return FileSource.ArticleFile;
                case "occurrence_file":
                    return FileSource.OccurrenceFile;
                case "product_file":
                    return FileSource.ProductFile;
                case "room_file":
                    return FileSource.RoomFile;
                // The text for room templates is "standard_room_file", which differs from the enum
                // name.
                case "standard_room_file":
                    return FileSource.RoomTemplateFile;
                case "system_file":
                    return FileSource.SystemFile;
                case "project_file":
                    return FileSource.ProjectFile;
                case "room_level_file":
                    return FileSource.RoomLevelFile;
                case "responsibility_file":
                    return FileSource.ResponsibilityFile;
                default:
                    return FileSource.Unknown;
            }
        }
    }
}
