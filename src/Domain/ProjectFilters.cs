/*
 * Builds database filters that restrict file queries to the files linked to one project.
 */
namespace Domain
{
    using Infrastructure.Data;
    using Infrastructure.ORM;
    using Infrastructure.ORM.Attribute;

    public static class ProjectFilters
    {
        public static DbFilter FilesFilter(string projectId)
        {
            // The project id is passed as the bound parameter :id rather than pasted into the SQL
            // text.
            var sql = "fileid IN (SELECT fileid from project_file_map WHERE project_id = :id)";
            var parameters = new ParamDictionary { { "id", projectId } };
            return new DbFilter(sql, parameters);
        }

        /// <summary>
        /// Extension form that filters on the Id of the given project.
        /// </summary>
        public static DbFilter FilesFilter(this IProject project)
        {
            return FilesFilter(project.Id);
        }
    }
}
