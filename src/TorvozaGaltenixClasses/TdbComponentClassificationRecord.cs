/*
 * A read-only view of a component classification: a code with its name, examples and synonyms.
 * Load fills it from a query row, and Label shows it as "code - name". Save here writes nothing
 * and returns false.
 */
using Torvoza.Galtenix.Classes;
using Library_XSharp;
using Torvoza.Galtenix.Library;
using XSharp;
using VO;
using static Library_XSharp.Functions;
using static XSharp.RT.Functions;
using System.ServiceModel;
using System.Security;
using XSharp.RDD;

namespace Torvoza.Galtenix.Classes
{
	public class TdbComponentClassificationRecord : DBRecord
	{

		#region Private Data

		protected string cClassification;
		protected string cClassificationName;
		protected string cExample;
		protected string cSynonyms;

		#endregion


		#region Properties
		public virtual string Classification
		{
			get
			{
				return (cClassification);
			}
			set
			{
				string uValue;
				uValue = value;
				this.cClassification = uValue;
			}
		}

		public virtual string ClassificationName
		{
			get
			{
				return (cClassificationName);
			}
		}

		public virtual string Example
		{
			get
			{
				return (cExample);
			}
		}

		public virtual string NameSuggestion
		{
			get
			{
				return (cClassificationName);
			}
		}

		public virtual string Synonyms
		{
			get
			{
				return (cSynonyms);
			}
		}

		public virtual string Label
		{
			get
			{
				return (cClassification + " - " + cClassificationName);
			}
		}

		#endregion
		public TdbComponentClassificationRecord(int nId, Project oProject) : base(nId, oProject)
		{
			// These lines run after the base constructor and turn any text field that is still
			// null into an empty string. This keeps the getters and Label from returning null
			// before Load.
			cClassification = cClassification ?? "";
			cClassificationName = cClassificationName ?? "";
			cExample = cExample ?? "";
			cSynonyms = cSynonyms ?? "";
		}

		public override bool Load(SQLQuery oQuery)
		{
			// An empty query argument is reported and returns false, and the fields keep their
			// current values.
			if (Empty(oQuery))
			{
				DebugOutput("ERROR: empty query");
				return false;
			}
			cClassification = (string)oQuery.FieldGetByName("classification");
			cClassificationName = FromDBToString(oQuery.FieldGetByName("name"));
			cExample = FromDBToString(oQuery.FieldGetByName("examples"));
			cSynonyms = FromDBToString(oQuery.FieldGetByName("synonyms"));
			return true;
		}

		/// <summary>
		/// Nothing is persisted at this level. Subclasses that store links override Save.
		/// </summary>
		public override bool Save()
		{
			return false;
		}
	}
}
