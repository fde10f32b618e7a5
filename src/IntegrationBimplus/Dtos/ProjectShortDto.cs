using Newtonsoft.Json;
using System;

namespace Integration.Bimplus.Dtos
{
    /// <summary>
    /// Camel case names, e.g. ShortDescr binds to shortDescr.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(Newtonsoft.Json.Serialization.CamelCaseNamingStrategy))]
    public class ProjectShortDto
    {
        /// <summary>
        /// Project id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Team shortname
        /// </summary>
        public string TeamSlug { get; set; }

        /// <summary>
        /// Project name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Project description
        /// </summary>
        public string ShortDescr { get; set; }

        /// <summary>
        /// Indicates if the requesting user has write access to the project
        /// </summary>
        public bool HasWriteAccess { get; set; }

        /// <summary>
        /// The number of models
        /// </summary>
        public int ModelCount { get; set; }

        /// <summary>
        /// The count of member having access to the project
        /// </summary>
        public int MemberCount { get; set; }

        /// <summary>
        /// The overall size of the project in Bytes
        /// </summary>
        public long Size { get; set; }

        /// <summary>
        /// A dictionary of rights (read, write) which map to the role of the current user
        /// </summary>
        public RightsDto Rights { get; set; }
    }
}
