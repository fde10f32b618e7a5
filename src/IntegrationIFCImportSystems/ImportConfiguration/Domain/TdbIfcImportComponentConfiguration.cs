/*
 * Holds one component configuration record: a single string of IFC class names that the editing
 * layer splits on ';', the parent import configuration, and the attribute rows it owns.
 */
using System.Collections.Generic;
using Infrastructure.ORM;

namespace Integration.IFCImport.Systems.ImportConfiguration.Domain
{
	public class TdbIfcImportComponentConfiguration : DbParametricItem
	{
		public int Id { get; internal set; }
		public string IfcClasses { get; internal set; }

		public TdbIfcImportConfiguration Configuration { get; internal set; }
		/// <summary>
		/// Starts as an empty list, so a new record can have its attribute rows enumerated before
		/// anything is loaded.
		/// </summary>
		public IList<TdbIfcImportComponentAttributeConfiguration> AttributeConfigurations { get; internal set; } = new List<TdbIfcImportComponentAttributeConfiguration>();
	}
}
