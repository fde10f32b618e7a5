using XSharp;
using Funcs = Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// Base class for a connection between two objects
	/// </summary>
	public abstract class TdbConnection : DBRecord
    {
		/// <summary>A relation of a relating item to a related one in a role.</summary>
		public TdbConnection(DBItem oRelated, DBItem oRelating, string cRole, Project oProject) : base(0, oProject)
		{
			this.oRelated = oRelated;
			this.oRelating = oRelating;
			this.cRole = cRole ?? "";
			this.cStatus = "";
		}

        protected string		cRole;
        protected string		cStatus;
        protected DBItem		oRelated;
        protected DBItem		oRelating;

        public virtual DBItem Related
		{
			get
			{
				return this.oRelated;
			}
		}

		public virtual DBItem Relating
		{
			get
			{
				return this.oRelating;
			}
		}

		public virtual string Role
		{
			get
			{
				return this.cRole;
			}
		}

		public virtual string Status
		{
			get
			{
				return this.cStatus;
			}
			set
			{
				this.cStatus = value;
			}
		}

		/// <param name="cRelation">Name of table. The table must have the fields related_XXXXXX, relating_YYYYYY and role</param>
		/// <param name="cRelatedType">Last part of the field name for related_.... e.g. "component" or "document"</param>
		/// <param name="cRelatingType">Last part of the field name for relatings_... e.g. "component" or "document"</param>
		public virtual bool _Save(string cRelation, string cRelatedType, string cRelatingType)
		{
			SQLQuery Sqlselect;

			// A new record is inserted and then marked as no longer new, so a second Save does not
			// insert again.
			if (this.lNew)
			{
				// Table and column names are joined into the SQL text; only the two IDs and the
				// role are bound as parameters.
				Sqlselect = new SQLQuery("INSERT INTO "+cRelation+" (related_"+cRelatedType+", relating_"+cRelatingType+", role) VALUES (?,?,?)", new __Array(new __Usual[]{this.oRelated.ID, this.oRelating.ID, this.cRole}), new __Array(new __Usual[]{false, false, true}));
				if (!Sqlselect.Success)
				{
					Sqlselect.Close();
					return false;
				}
				// lNew is cleared only after a successful insert, so a failed Save can be retried
				// as an insert.
				this.lNew = false;
				Sqlselect.Close();
				return true;
			}
			else if (this.lDeleted)
			{
				// The row is matched on both IDs and the role, so several links between the same
				// pair with different roles stay apart.
				Sqlselect = new SQLQuery("DELETE FROM "+cRelation+" WHERE related_"+cRelatedType+"=? AND relating_"+cRelatingType+"=? AND role=?", new __Array(new __Usual[]{this.oRelated.ID, this.oRelating.ID, this.cRole}), new __Array(new __Usual[]{false, false, true}));
				if (!Sqlselect.Success)
				{
					Sqlselect.Close();
					return false;
				}
				Sqlselect.Close();
				return true;
			}
			else if (this.lHasChanged)
			{
				Funcs.DebugOutput("UPDATE NOT SUPPORTED");
			}

			return true;
		}

		
	}

}
