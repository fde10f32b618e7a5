using XSharp;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// A grouping node of the TDB document tree (by contract, system classification, product
	/// folder or type). It is no stored row: it carries the limits its grouping level sets, passes
	/// them on to the nodes below it, and holds the factory that builds those nodes. A limit of
	/// "ISNULL" (contract) selects items without one; 0 and "" mean no limit.
	/// </summary>
	public partial class TdbGroupByFolder : TdbFolder
	{
		protected LevelItemFactory oFactory;
		protected string cLimitToContract = "";
		protected int nLimitToSystemClassification;
		protected int nLimitToFileFolder;

		public TdbGroupByFolder(__Usual nId, __Usual cName, __Usual oProject)
			: base((int)nId, IsString(cName) ? (string)cName : AsString(cName), (Project)__Usual.ToObject(oProject))
		{
		}

		public override LevelItemFactory Factory
		{
			get
			{
				return oFactory;
			}
			set
			{
				oFactory = value;
			}
		}

		public virtual string LimitToContract
		{
			get
			{
				return cLimitToContract;
			}
			set
			{
				cLimitToContract = value ?? "";
			}
		}

		public virtual int LimitToSystemClassification
		{
			get
			{
				return nLimitToSystemClassification;
			}
			set
			{
				nLimitToSystemClassification = value;
			}
		}

		public virtual int LimitToFileFolder
		{
			get
			{
				return nLimitToFileFolder;
			}
			set
			{
				nLimitToFileFolder = value;
			}
		}

		public override string StrId
		{
			get
			{
				return AsString(this.nID);
			}
		}

		/// <summary>
		/// The files of all TDB items within this node's limits.
		/// </summary>
		public override __Array GetFiles(params __Usual[] args)
		{
			GetTdbFilesForMetaDataManager getFilesForMetaData = new GetTdbFilesForMetaDataManager(this, oProject);
			getFilesForMetaData.FileTypesToGet = "allFiles";
			getFilesForMetaData.SystemClassification = LimitToSystemClassification;
			getFilesForMetaData.FolderId = LimitToFileFolder;
			getFilesForMetaData.ContractNo = LimitToContract;
			return getFilesForMetaData.GetFiles();
		}

		/// <summary>
		/// The TDB items a file put into this node may be linked to. Only a classification node
		/// names such items; a plain grouping suggests none.
		/// </summary>
		[XSharp.Internal.ClipperCallingConvention(new string[] { })]
		public virtual __Array GetSuggestionForTdbItems(params __Usual[] args)
		{
			return new __Array();
		}
	}

	/// <summary>
	/// Builds one grouping level of the TDB document tree. BuildQueryAndParams writes the query
	/// and all its parameters (the project number included) for the node being expanded
	/// (CreateItemsForLevelItem); each created node gets the next level's factory and the limits
	/// of the node above it.
	/// </summary>
	public partial class TdbGroupByFolderFactory : LevelItemFactory
	{
		protected Serial oSerial;
		protected TdbGroupByFolder oCreateItemsForLI;
		protected bool lLimitToOnlyDocumentedFolders;
		protected string cQuery = "";
		protected TdbGroupByFolderFactory oNextLevelFactory;

		public TdbGroupByFolderFactory(Project oProject, Serial oSerial) : base(oProject)
		{
			this.oSerial = oSerial;
			// The queries bind the project number themselves.
			this.lProjectIDParam = false;
		}

		public virtual bool LimitToOnlyDocumentedFolders
		{
			get
			{
				return lLimitToOnlyDocumentedFolders;
			}
			set
			{
				lLimitToOnlyDocumentedFolders = value;
			}
		}

		public virtual TdbGroupByFolderFactory NextLevelFactory
		{
			get
			{
				return oNextLevelFactory;
			}
			set
			{
				oNextLevelFactory = value;
			}
		}

		/// <summary>
		/// The node whose children are built next; setting it rebuilds the query for its limits.
		/// </summary>
		public virtual TdbGroupByFolder CreateItemsForLevelItem
		{
			get
			{
				return oCreateItemsForLI;
			}
			set
			{
				oCreateItemsForLI = value;
				BuildQueryAndParams();
			}
		}

		public override string Query
		{
			get
			{
				return cQuery;
			}
		}

		[XSharp.Internal.ClipperCallingConvention(new string[] { })]
		public virtual void BuildQueryAndParams(params __Usual[] args)
		{
		}

		/// <summary>
		/// Hands a created node the next level's factory and the limits of the node it is built
		/// under, where the node sets none of its own.
		/// </summary>
		protected virtual void PostCreate(TdbGroupByFolder oItem)
		{
			oItem.Factory = oNextLevelFactory;
			if (oCreateItemsForLI == null)
			{
				return;
			}
			if (Empty(oItem.LimitToContract))
			{
				oItem.LimitToContract = oCreateItemsForLI.LimitToContract;
			}
			if (oItem.LimitToSystemClassification == 0)
			{
				oItem.LimitToSystemClassification = oCreateItemsForLI.LimitToSystemClassification;
			}
			if (oItem.LimitToFileFolder == 0)
			{
				oItem.LimitToFileFolder = oCreateItemsForLI.LimitToFileFolder;
			}
		}
	}
}
