/*
 * Holds one named import configuration for a domain with its component configurations. The setters
 * are internal, and the list starts empty instead of null.
 */
using System.Collections.Generic;
using Infrastructure.ORM;


namespace Integration.IFCImport.Systems.ImportConfiguration.Domain
{
    public class TdbIfcImportConfiguration : DbParametricItem
    {
        public int Id { get; internal set; }
        public string Name { get; internal set; }
        public string Domain { get; internal set; }
        public IList<TdbIfcImportComponentConfiguration> ComponentConfigurations { get; internal set; } = new List<TdbIfcImportComponentConfiguration>();
    }
}
