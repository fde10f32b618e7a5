/*
 * Copies the id, code, name and combined label from a classification entry at construction; it
 * keeps no reference, so later changes to the entry do not show.
 */
using Domain;

namespace Integration.IFCImport.Systems.Model
{
	public class ImportSystemClassification : IImportSystemClassification
	{
		public ImportSystemClassification(ClassificationEntry classification)
		{
			this.Id = classification.Id;
			this.Code = classification.Code;
			this.Name = classification.Name;
			this.Label = classification.CodeAndName;
		}

		public int Id { get; private set; }
		public string Code { get; private set; }
		public string Name { get; private set; }
		public string Label { get; private set; }
	}
}
