/*
 * Adapts a domain System to the import view, exposing its id, number, name, label and
 * classification. The entry-based constructor leaves Classification null for a null entry. SetGuid
 * changes only the in-memory system, and nothing here saves it.
 */
using Domain;

namespace Integration.IFCImport.Systems.Model
{
	public class ImportSystem : IImportSystem
	{
		private readonly Domain.System system;

		public ImportSystem(Domain.System system, IImportSystemClassification classification)
		{
			this.system = system;
			Classification = classification;
		}

		public ImportSystem(Domain.System system, ClassificationEntry classificationEntry)
		{
			this.system = system;
			Classification = classificationEntry != null ? new ImportSystemClassification(classificationEntry) : null;
		}

		public Domain.System System
		{
			get { return system; }
		}

		public IImportSystemClassification Classification { get; private set; }

		public int Id
		{
			get { return system.Id; }
		}

		public string Number
		{
			get { return system.Number; }
		}

		public string Name
		{
			get { return system.Name; }
		}

		public string Label { get { return system.NumberAndName; } }

		/// <summary>
		/// Editable exactly when the system is not read-only for that user.
		/// </summary>
		public bool IsEditable(IUserPermission forUser)
		{
			return !system.IsReadOnly(forUser);
		}

		public void SetGuid(string guid)
		{
			system.Guid = guid;
		}
	}
}
