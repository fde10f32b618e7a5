/*
 * Abstract base for records with an ID, a project and flags for new, deleted, changed and editable
 * state, raising PropertyChanged for data binding. Subclasses supply Load and Save. Property
 * setters that go through OnPropertyChanged(name) also mark the record as changed, while the
 * HasChanged setter notifies without changing the flag again. Delete and Undelete only toggle a
 * flag and touch no storage.
 */
using Torvoza.Galtenix.Library;
using XSharp.Internal;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// Description of DBRecord (DropbaseRecord).
	/// </summary>
	public abstract class DBRecord : System.ComponentModel.INotifyPropertyChanged
	{
		protected int nID;
		protected Project oProject;
		protected bool lDeleted;
		protected bool lNew;
		protected bool lHasChanged;

		protected bool lEditable = true;

		protected string cName = "";

		/// <summary> X# semantics: a USUAL holds any object, so records are passed where a USUAL is taken and cast back. </summary>
		public static implicit operator XSharp.__Usual(DBRecord oRecord) => new XSharp.__Usual(oRecord);

		/// <summary>
		/// The cast fails with an InvalidCastException when the USUAL holds an object that is not a
		/// DBRecord.
		/// </summary>
		public static explicit operator DBRecord(XSharp.__Usual uValue) => (DBRecord)XSharp.__Usual.ToObject(uValue);

		public abstract bool Load(SQLQuery oQuery);
		public abstract bool Save();

		public virtual bool Editable
		{
			get { return lEditable; }
			set
			{
					// Setting Editable raises no notification and does not mark a change.
					this.lEditable = value;
			}
		}

		public virtual bool HasChanged
		{
			set
			{
				var lNewValue = value;
					this.lHasChanged = lNewValue;
					// Passing false keeps OnPropertyChanged from setting lHasChanged back to true,
					// so HasChanged = false really clears the flag.
					OnPropertyChanged("HasChanged", false);
			}
			get
			{
				return lHasChanged;
			}
		}

		public virtual int ID
		{
			get
			{
				return nID;
			}
			set
			{
				// Setting ID does not clear lNew.
				nID = value;
			}
		}

		public virtual bool IsDeleted
		{
			get
			{
				return lDeleted;
			}
		}

		public virtual bool IsNew
		{
			get
			{
				return lNew;
			}
			set
			{
				lNew = value;
			}
		}

		public virtual string Name
		{
			get{
				return cName;
			}
			set
			{
				var cNewName = value;
				// Notifies, and marks the record changed, only when the name really differs.
				if (!Library_XSharp.Functions.StrEquals(cName, cNewName))
				{
					this.cName = cNewName;
					OnPropertyChanged("Name");
				}
			}
		}

		public virtual Project Project
		{
			get{
				return oProject;
			}
			set
			{
				oProject=value;
			}
		}

		public virtual event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged(string name)
		{
			OnPropertyChanged(name, true);
		}

		protected virtual void OnPropertyChanged(string name, bool lDataHasChanged)
		{
			if ((lDataHasChanged))
			{
				lHasChanged = true;
			}
			if((PropertyChanged != null))
			{
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
			}
		}

        public DBRecord(int nId, Project oProject)
        {
            // An ID of 0 counts as empty: new DBRecord(0, p) gives IsNew true with ID 0, while new
            // DBRecord(42, p) gives ID 42 with IsNew false.
            if (XSharp.RT.Functions.Empty(nId))
            {
                lNew = true;
            }
            else
            {
                nID = nId;
            }
            this.oProject = oProject;
        }

		[ClipperCallingConvention(new string[] { })]
		public virtual DBRecord Copy(params XSharp.__Usual[] args)
		{
			// The base class only logs and returns null, so a subclass that can be copied must
			// override this.
			Library_XSharp.Functions.DebugOutput("DBRecord:Copy must be overwritten");
			return null;
		}

		public virtual void Delete()
		{
			// Only sets the flag; removing the record from storage is left to the subclass's Save.
			lDeleted = true;
		}

		[ClipperCallingConvention(new string[] { })]
		public virtual void Undelete(params XSharp.__Usual[] args)
		{
			lDeleted = false;
		}
	}	// class dbrecord
}	// Namespace
