/*
 * Builds one grouping folder for each component file folder of the project, ordered by position
 * and name. Each folder's folder_id becomes its LimitToFileFolder for the queries that fill it.
 */
#pragma warning disable 1591
#region DEFINES
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;
#endregion

namespace Torvoza.Galtenix.Classes
{
	public partial class TdbGetFolderClassificationFactory : TdbGroupByFolderFactory
	{
		public TdbGetFolderClassificationFactory(Project oProject, Serial oSerial) : base(oProject, oSerial)
		{
		}

		public override void BuildQueryAndParams(params __Usual[] args)
		{
			this.cQuery = "SELECT * FROM tdb_file_folder f WHERE project_id=? AND component_folder IS TRUE ";
			this.aExtraParams = new __Array(new __Usual[] { this.oProject.Number });

			if (this.lLimitToOnlyDocumentedFolders)
			{
				// Keeps a folder only if the file record function returns at least one row for the
				// project, the folder, and the contract and system classification limits read from
				// oCreateItemsForLI.
				this.cQuery = this.cQuery + " AND EXISTS (SELECT * FROM tdb_get_file_records_from_meta(?, 'allFiles', '', f.folder_id, ?, ?)) ";

				AAdd(this.aExtraParams, this.oProject.Number);
				AAdd(this.aExtraParams, this.oCreateItemsForLI.LimitToContract);
				AAdd(this.aExtraParams, this.oCreateItemsForLI.LimitToSystemClassification);
			}

			this.cQuery = this.cQuery + " ORDER BY position, name ";
		}

		public override LevelItem Create(SQLQuery oQuery, Project oProject)
		{
			TdbGroupByFolder oItem;

			if (oQuery == null)
			{
				return null;
			}

			oItem = new TdbGroupByFolder(oSerial.NextVal,
									  oQuery.FieldGetByName("name"),
									  new __Usual(oProject));

			// The folder id becomes the file folder limit passed to the file count functions of
			// the other factories.
			oItem.LimitToFileFolder = FromDBToInt(oQuery.FieldGetByName("folder_id"));

			this.PostCreate(oItem);

			return oItem;
		}
	}
}
