using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	///    <para>Presenterar bas för alla redigera delar som innehåller databas funktioner </para>
	/// </summary>
	public abstract class DBItem : DBRecord
	{
		protected string cCreatedBy;
		protected string cCreated;
		protected string cChanged;
		protected string cChangedBy;
		protected int nImageCount;
		protected bool lIsEmpty;

		/// <summary>
		/// The audit strings are set to "" so that Empty() checks and string joins never see null.
		/// </summary>
		public DBItem() : base(0, null)
		{
			cChanged = cChanged ?? "";
			cChangedBy = cChangedBy ?? "";
			cCreated = cCreated ?? "";
			cCreatedBy = cCreatedBy ?? "";

			lIsEmpty = true;
			// Only this parameterless constructor clears lNew.
			lNew = false;
		}

		public DBItem(int nId, Project oProject) : base(nId, oProject)
		{
			cChanged = cChanged ?? "";
			cChangedBy = cChangedBy ?? "";
			cCreated = cCreated ?? "";
			cCreatedBy = cCreatedBy ?? "";

			lIsEmpty = true;
		}

		/// <summary>
		/// An item still marked empty is loaded on first use. Once IsEmpty is false, it returns
		/// true without loading.
		/// </summary>
		public virtual bool MakeValid(params __Usual[] args)
		{
			if (lIsEmpty)
			{
				return Load(null);
			}

			return true;
		}

		public virtual void GetLastChanged(params __Usual[] args)
		{
		}

		public virtual string Changed
		{
			get
			{
				// An empty value triggers the lazy load through GetLastChanged. That method does
				// nothing here, so this base class keeps returning "".
				if (Empty(cChanged))
				{
					GetLastChanged();
				}
				return cChanged;
			}
			set
			{
				cChanged = value;
			}
		}

		public virtual string ChangedBy
		{
			get
			{
				if (Empty(cChangedBy))
				{
					GetLastChanged();
				}
				return cChangedBy;
			}
			set
			{
				cChangedBy = value;
			}
		}

		public virtual string Created
		{
			get { return cCreated; }
		}

		/// <summary>
		///    The &quot;CreatedBy&quot; property.
		/// </summary>
		public virtual string CreatedBy
		{
			get { return cCreatedBy; }
		}

		/// <summary>
		///    Creates a new File object.
		/// </summary>
		public virtual FileRecord NewFile(params __Usual[] args)
		{
			return null;
		}

		/// <summary>
		///    Check for a file object with the specified name
		/// </summary>
		/// <param name="args">The specified filename</param>
		/// <returns>TRUE if the file is found else FALSE</returns>
		public virtual bool FileExists(params __Usual[] args)
		{
			// With no argument the name is NIL.
			__Usual cFileName = (args == null || args.Length < 1) ? __Usual._NIL : args[0];

			// ScanByName returns a position counted from 1, and 0 means not found, so > 0 means
			// found.
			return ScanByName(GetFiles(), cFileName) > 0;
		}

		/// <summary>
		///    Gets the File object with the specified name.
		/// </summary>
		/// <param name="args">The specified filename</param>
		/// <returns>
		/// The <see cref="FileRecord" /> FileRecord object
		/// </returns>
		public virtual FileRecord GetFile(params __Usual[] args)
		{
			__Usual cFileName = (args == null || args.Length < 1) ? __Usual._NIL : args[0];
			__Array aFiles;
			uint nPos;

			aFiles = GetFiles();
			nPos = ScanByName(aFiles, cFileName);
			if (nPos > 0)
			{
				// The position is counted from 1 and the array index from 0, so the lookup
				// subtracts 1.
				return (FileRecord)__Usual.ToObject(aFiles[(int)nPos - 1]);
			}

			return null;
		}

		private static uint ScanByName(__Array aFiles, __Usual cFileName)
		{
			// GetFiles returns null in this base class, so without an override nothing is ever
			// found.
			if (aFiles == null)
			{
				return 0;
			}

			uint nLen = ALen(aFiles);
			for (uint nPos = 1; nPos <= nLen; nPos++)
			{
				// Each element is matched by reading its Name property late-bound, so any object
				// that exposes Name can be compared.
				if (StrEquals((string)IVarGet(__Usual.ToObject(aFiles[(int)nPos - 1]), "Name"), (string)cFileName))
				{
					return nPos;
				}
			}

			return 0;
		}

		public virtual __Array GetFiles(params __Usual[] args)
		{
			return null;
		}

		/// <summary>
		///    The &quot;Images&quot; property.
		/// </summary>
		public virtual __Array Images
		{
			get { return null; }
		}

		/// <summary>
		///    The &quot;ImageCount&quot; property.
		/// </summary>
		public virtual int ImageCount
		{
			get { return nImageCount; }
			set { nImageCount = value; }
		}

		/// <summary>
		///    The &quot;IsEmpty&quot; property.
		/// </summary>
		public virtual bool IsEmpty
		{
			set { lIsEmpty = value; }
		}

		/// <summary>
		///    The &quot;NewImageObject&quot; property.
		/// </summary>
		public virtual DBItemPicture NewImageObject
		{
			get { return new DBItemPicture(oProject, 0, "", "", "", 0); }
		}

		/// <summary>
		///    The &quot;Occurrences&quot; property.
		/// </summary>
		public virtual __Array Occurrences
		{
			get { return new __Array(new __Usual[0]); }
		}

		/// <summary>
		///    Update the datasource and the cached instances of
		///    the record in a list
		/// </summary>
		public virtual string TabWindowUpdatedByOtherUser(params __Usual[] args)
		{
			QOut("ERROR: Item:TabWindowUpdatedByOtherUser() must be implemented by the subclasses!");

			return "";
		}

		/// <summary>
		///    The &quot;StatusText&quot; property.
		/// </summary>
		public virtual string StatusText
		{
			get
			{
				string cText;

				// Joins the created and changed parts with " / ". Reading Changed and ChangedBy
				// here can call GetLastChanged.
				cText = Languages.Language.GetLang("LANG_CREATED") + ": " + Created + " " +
					XSharp.Core.Functions.Lower(Languages.Language.GetLang("LANG_BY")) + ": " + CreatedBy + " / " +
					Languages.Language.GetLang("LANG_CHANGED") + ": " + Changed + " " +
					XSharp.Core.Functions.Lower(Languages.Language.GetLang("LANG_BY")) + ": " + ChangedBy;

				return cText;
			}
		}
	}
}
