/*
 * Links one standard component to one classification code. It extends the classification record,
 * so it also carries the code's name, examples and synonyms. Load also reads the standard
 * component id from the same row. Save inserts or deletes the link row keyed by both values. The
 * pair is treated as fixed, so a change is only logged.
 */
using Torvoza.Galtenix.Classes;
using Library_XSharp;
using Torvoza.Galtenix.Library;
using XSharp;
using static Library_XSharp.Functions;
using System.ServiceModel;
using System.Security;
using XSharp.RDD;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class TdbStandardComponentClassification : TdbComponentClassificationRecord
	{
		#region Private Data
		protected int nStandardComponentId;
		#endregion

		#region Properties
		public virtual int StandardComponentId
		{
			set
			{
				int uValue;
				uValue = value;
				this.nStandardComponentId = uValue;
			}
		}
		#endregion
		public TdbStandardComponentClassification(int nId, Project oProject) : base(nId, oProject)
		{
		}
		public override bool Load(SQLQuery oQuery)
		{
			// The base Load runs first, so an empty query fails before standard_component is read.
			if (base.Load(oQuery))
			{
				nStandardComponentId = (int)oQuery.FieldGetByName("standard_component");
				return true;
			}
			return false;
		}
		/// <summary>
		/// Copies the four text fields from an existing classification record without touching the
		/// id or the flags. The standard component id has to be set separately before Save.
		/// </summary>
		public virtual void LoadFromClassificationRecord(TdbComponentClassificationRecord oRec)
		{
			cClassification = oRec.Classification;
			cClassificationName = oRec.ClassificationName;
			cExample = oRec.Example;
			cSynonyms = oRec.Synonyms;
			return;
		}
		public override bool Save()
		{
			SQLQuery oQry;
			if (lNew)
			{
				oQry = new SQLQuery("INSERT INTO tdb_standard_component_classification (standard_component, classification) VALUES (?,?)", new __Array(nStandardComponentId, cClassification), new __Array(false, false));
				if (!oQry.Success)
				{
					oQry.Close();
					return false;
				}
				lNew = false;
				oQry.Close();
				return true;
			}
			else if (lDeleted)
			{
				oQry = new SQLQuery("DELETE FROM tdb_standard_component_classification WHERE standard_component=? AND classification=?", new __Array(nStandardComponentId, cClassification), new __Array(false, false));
				if (!oQry.Success)
				{
					oQry.Close();
					return false;
				}
				oQry.Close();
				return true;
			}
			else if (lHasChanged)
			{
				// No UPDATE is issued here: the change is logged, the flag is cleared and Save
				// still returns true.
				DebugOutput("ERROR: standard component classification should never change!");
				lHasChanged = false;
			}
			return true;
		}
	}
}
