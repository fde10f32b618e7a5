using Domain;

namespace Integration.IFCImport.Systems.Model
{
	/// <summary>
	/// A component classification entry offered to the import; the entry's values are copied at
	/// construction.
	/// </summary>
	public class ImportComponentClassification : IImportComponentClassification
	{
		public ImportComponentClassification(ClassificationEntry classification)
		{
			this.Id = classification.Id;
			this.Classification = classification.Code;
			this.ClassificationName = classification.Name;
		}

		public int Id { get; private set; }
		public string Classification { get; private set; }
		public string ClassificationName { get; private set; }
	}
}
