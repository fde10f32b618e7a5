/*
 * Holds the per-project state of the desktop client: cached lookup lists, managers, window caches,
 * preference flags, a supplier cache and per-project registry settings. Lookup lists and the
 * supplier list are read from the database on first use and then kept in fields, so later reads
 * cost nothing until a field is cleared. Preference getters forward to the application data,
 * window-cache getters forward to the base class's WindowCacheProvider, and DiagramCount reports
 * changes through INotifyPropertyChanged. Most managers are plain settable slots, while
 * RoomPreferencesManager and TdbManager create themselves on first access.
 */
#pragma warning disable 1591

using System;
using System.Collections;
using Torvoza.Galtenix.Library;
using VO;
using Frontend.Infrastructure.Preferences;
using XSharp;
using XSharp.Internal;

namespace Torvoza.Galtenix.Classes 
{
	public class Project : ProjectBase, System.ComponentModel.INotifyPropertyChanged
	{

		protected AppData oAppData;
		protected Bitmap oBitmap;
		protected ProjectImageLarge oLogoBig;
		protected bool lLogoBigFetched;
		protected AppWindow oShellWindow;
		protected __Array aArticelResponsibility;
		protected __Array aArticlePriorities;
		protected __Array aArticleOwners;
		protected Manager oArticleManager;
		protected Manager oExistingArticleManager;
		protected Manager oTdbManager;
		protected Manager oConsignationManager;
		protected Manager oRoomManager;
		protected object oReportManager;
		protected object oChangeListManager;
		protected FileServiceManager oFileServiceManager;
		protected RoomPreferencesManager oRoomPreferencesManager;
		protected Int32 nDiagramCount;
		protected System.Collections.ArrayList oSuppliers;
		/// <summary>
		/// Per-project registry subkey, taken from RelativeProjectRegistryKey at construction and
		/// used as the section by all three registry helpers.
		/// </summary>
		protected string cProjectRegistryKey;
		protected __Array aRfpViewFilterData;
		protected __Array aRfpViewFilterNames;

		public Project(string constructor, string number, string name, BaseAppData appData, Func<Infrastructure.Data.ISqlExecuter> getExecuter)
			: base(constructor, number, name, appData, getExecuter)
		{
			// The as-cast leaves oAppData null when appData is not an AppData; the NS3420,
			// maintenance and classification getters read base.AppData instead of this field.
			oAppData = appData as AppData;
			cProjectRegistryKey = RelativeProjectRegistryKey;
		}

		/// <summary>
		/// Lets late-bound code unwrap a __Usual holding a Project; the cast throws if the wrapped
		/// object is of another type.
		/// </summary>
		public static explicit operator Project(__Usual uProject) => (Project)__Usual.ToObject(uProject);

		public virtual Domain.User User 
		{ 
			get 
			{ 
				return base.CurrentUser;
			}
		}

		public virtual Torvoza.Galtenix.Classes.AppData VOAppData 
		{ 
			get 
			{ 
				return oAppData; 
			}
		}
		public virtual __Array RfpViewFilterData 
		{ 
			get 
			{ 
				return aRfpViewFilterData; 
			}
		}
		public virtual __Array RfpViewFilterNames 
		{ 
			get 
			{ 
				return aRfpViewFilterNames; 
			}
		}
		public virtual string ProjectRegistryKey 
		{ 
			get 
			{ 
				return cProjectRegistryKey; 
			}
		}
		public virtual RoomPreferencesManager RoomPreferencesManager 
		{ 
			get 
			{ 
				// Created on first read and reused afterwards.
				if (oRoomPreferencesManager == null)
				{
					oRoomPreferencesManager = new RoomPreferencesManager(this);
				}
				return oRoomPreferencesManager;
			}
		}
		public virtual Manager ArticleManager 
		{ 
			get 
			{ 
				return oArticleManager; 
			}
			set 
			{ 
				Manager a;
				a = value;
				oArticleManager = a; }
		}
		public virtual __Array ArticleOwner 
		{ 
			get 
			{
				SQLQuery oQuery;

				// Loaded once; a failed query returns null and leaves the field null, so the next
				// read tries again.
				if (aArticleOwners == null)
				{
					oQuery = new SQLQuery("SELECT * FROM article_room_owner", null);
					if (!oQuery.Success)
					{
						oQuery.Close();
						return null;
					}
			
					aArticleOwners = new __Array();
					while (!oQuery.EOF)
					{
						// Each entry is a one-element array holding the owner name.
						XSharp.RT.Functions.AAdd(aArticleOwners, new __Array(new __Usual[] { Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("name")) }));
						oQuery.Skip(1);
					}
					oQuery.Close();
				}
		
				return aArticleOwners;
			}
		}
		public virtual __Array ArticlePriorities 
		{ 
			get 
			{
				SQLQuery oQuery;

				// Same lazy load as owners, ordered by priority; DeleteArticlePriorities clears
				// this cache to force a reload.
				if (aArticlePriorities == null)
				{
					oQuery = new SQLQuery("SELECT * FROM article_room_priority ORDER BY priority", null);
					if (!oQuery.Success)
					{
						oQuery.Close();
						return null;
					}
			
					// A row with priority ' 2 ' and description Medium becomes the pair '2 -
					// Medium' and '2'; only the priority is trimmed.
					aArticlePriorities = new __Array();
					while (!oQuery.EOF)
					{
						//first adds prompt, then value to be stored
						XSharp.RT.Functions.AAdd(aArticlePriorities, new __Array(new __Usual[] { XSharp.Core.Functions.Trim(Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("priority"))) + " - " + Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("description")), XSharp.Core.Functions.Trim(Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("priority"))) }));
						oQuery.Skip(1);
					}
					oQuery.Close();
				}
		
				return aArticlePriorities;
			}
		}
		public virtual __Array ArticleResponsibility 
		{ 
			get 
			{
				SQLQuery oQuery;

				// Same lazy pattern as priorities, but the responsibility code is not trimmed, and
				// no member here clears this cache.
				if (aArticelResponsibility == null)
				{
					oQuery = new SQLQuery("SELECT * FROM article_responsibility ORDER BY responsibility", null);
					if (!oQuery.Success)
					{
						oQuery.Close();
						return null;
					}
			
					aArticelResponsibility = new __Array();
					while (!oQuery.EOF)
					{
						//first adds prompt, then value to be stored
						XSharp.RT.Functions.AAdd(aArticelResponsibility, new __Array(new __Usual[] { Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("responsibility")) + " - " + Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("name")), Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("responsibility")) }));
						oQuery.Skip(1);
					}
					oQuery.Close();
				}
		
				return aArticelResponsibility;
			}
		}
		public virtual Domain.DynGui.WindowCache ArticleInstanceWindowCache 
		{ 
			get 
			{ 
				return base.WindowCacheProvider.ArticleInstanceWindowCache;
			}
		}
		public virtual Domain.DynGui.WindowCache ArticleTypeWindowCache 
		{ 
			get 
			{ 
				return base.WindowCacheProvider.ArticleTypeWindowCache;
			}
		}
		public virtual Domain.DynGui.WindowCache ArticleWindowCache 
		{ 
			get 
			{ 
				return base.WindowCacheProvider.ArticleWindowCache;
			}
		}
		public virtual Domain.DynGui.WindowCache SystemWindowCache 
		{ 
			get 
			{ 
				return base.WindowCacheProvider.SystemWindowCache;
			}
		}
        public virtual Bitmap Bitmap
        {
            get {
                return oBitmap;
            }
        }
		public virtual object ChangeListManager 
		{ 
			get 
			{ 
				return oChangeListManager;
			}
			set 
			{ 
				object a;
				a = value;
				oChangeListManager = a; 
			}
		}
		public virtual Manager ConsignationManager 
		{ 
			get 
			{ 
				return oConsignationManager; 
			}
			set 
			{ 
				Manager a;
				a = value;
				oConsignationManager = a; 
			}
		}
		public virtual Manager ExistingArticleManager 
		{ 
			get 
			{ 
				return oExistingArticleManager; 
			}
			set 
			{ 
				Manager a;
				a = value;
				oExistingArticleManager = a; 
			}
		}
		public virtual FileServiceManager FileServiceManager 
		{ 
			get 
			{ 
				return oFileServiceManager; 
			}
			set 
			{ 
				FileServiceManager a;
				a = value;
				oFileServiceManager = a; 
			}
		}
		public virtual Domain.DynGui.WindowCache FunctionProgramWindowCache 
		{ 
			get 
			{ 
				return base.WindowCacheProvider.FunctionProgramWindowCache;
			}
		}
        public virtual Int32 DiagramCount
        {
            get {
                return nDiagramCount;
            }
            set {
                int a;
                a = value;
                // Only a real change raises PropertyChanged, so listeners are not notified when
                // the same count is assigned again.
                if( nDiagramCount != a )
                {
                    nDiagramCount = a;
                    this.OnPropertyChanged( "DiagramCount" );
                }
            }
        }
        public virtual ProjectImageLarge LogoBig
        {
            get {
                // lLogoBigFetched limits construction of the image object to once per Project;
                // ProjectImageLarge's Load does no work, so this only sets up the object.
                if(oLogoBig == null && !lLogoBigFetched)
                {
                    this.oLogoBig = new ProjectImageLarge(this, base.Number);
                    lLogoBigFetched = true;
                }
                return this.oLogoBig;
            }
        }
		public virtual object ReportManager 
		{ 
			get 
			{ 
				return oReportManager; 
			}
			set 
			{ 
				object a;
				a = value;
				oReportManager = a; 
			}
		}
		public virtual Domain.DynGui.WindowCache ReportWindowCache 
		{ 
			get 
			{ 
				return base.WindowCacheProvider.ReportWindowCache;
			}
		}
		public virtual Domain.DynGui.WindowCache RFPWindowCache 
		{ 
			get 
			{ 
				return base.WindowCacheProvider.RdsWindowCache;
			}
		}
		public virtual Manager RoomManager 
		{ 
			get 
			{ 
				return oRoomManager; 
			}
			set 
			{ 
				Manager a;
				a = value;
				oRoomManager = a; 
			}
		}
		public virtual AppWindow ShellWindow 
		{ 
			get 
			{ 
				return oShellWindow; 
			}
			set 
			{ 
				AppWindow a;
				a = value;
				// Setting the shell window also stores it on the application data, so both hold
				// the same window.
				oShellWindow = a;oAppData.ShellWindow = a;
			}
		}
		public virtual Manager TdbManager 
		{ 
			get 
			{ 
				// Built on first read when nothing was assigned; a later set replaces it, and
				// setting null makes the next read build a new one.
				if (oTdbManager == null)
				{
					this.oTdbManager = new TdbManager(new __Usual(this));
				}
				return oTdbManager;
			}
			set 
			{ 
				Manager a;
				a = value;
				oTdbManager = a; 
			}
		}
		public virtual Domain.DynGui.WindowCache TenderWindowCache 
		{ 
			get 
			{ 
				return base.WindowCacheProvider.TenderWindowCache;
			}
		}
		public virtual Domain.DynGui.WindowCache MidafenWindowCache 
		{ 
			get 
			{ 
				return base.WindowCacheProvider.MidafenWindowCache;
			}
		}

		public virtual string AreaUnit 
		{ 
			get 
			{ 
				// Passes m2 as the default value for the area-unit preference.
				return oAppData.GetPreferenceValue("area-unit", "m2");
			}
		}

		public virtual bool IsAllowSettingNS3420Path 
		{ 
			get 
			{ 
				// True when the NS3420 page is enabled for either articles or MIDAFEN.
				return IsShowNS3420ForArticle || IsShowNS3420ForMIDAFEN ;
			}
		}
		public virtual bool IsEnableEquipmentTemplates 
		{ 
			get 
			{ 
				return oAppData.GetPreferenceValueAsLogic("enable-equipment-templates");
			}
		}
		public virtual bool IsEnableRFPTemplates 
		{ 
			get 
			{ 
				return oAppData.GetPreferenceValueAsLogic("enable-rds-templates");
			}
		}
		public virtual bool IsEnableRoomSurfaceTreatmentTemplates 
		{ 
			get 
			{ 
				return oAppData.GetPreferenceValueAsLogic("enable-room-surface-treatment-templates");
			}
		}
		public virtual bool IsShowNKKN 
		{ 
			get 
			{ 
				return oAppData.GetPreferenceValueAsLogic("article-show-nkkn");
			}
		}
		public virtual bool IsShowNS3420ForArticle 
		{ 
			get 
			{ 
				return base.AppData.GetPreferenceValueAsLogic("enable-ns3420-article-page");
			}
		}
		public virtual bool IsShowNS3420ForMIDAFEN 
		{ 
			get 
			{ 
				return base.AppData.GetPreferenceValueAsLogic("enable-ns3420-midafen-page");
			}
		}
		public virtual bool IsShowMaintenanceRoutinesForMidafen 
		{ 
			get 
			{ 
				return base.AppData.GetPreferenceValueAsLogic("midafen-show-maintenance-routines");
			}
		}
		public virtual string TdbClassificationTypeName 
		{ 
			get 
			{ 
				return base.AppData.GetPreferenceValue("tdb-classification-code", "");
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public virtual void LoadRfpViewFilterData()
		{
			string cSq = "";

			// Both arrays are recreated on every call, so a failed query leaves them empty rather
			// than stale; they stay index-aligned, one name per filter object.
			aRfpViewFilterNames = new __Array();
			aRfpViewFilterData = new __Array();

			// Users with AdmRights below 2 see every view type; others see only default or
			// user-view types. Defaults sort first, then by type name.
			if ((int)User.AdmRights < 2)
			{
				cSq = "SELECT * FROM rfp_view_type ORDER BY default_type DESC, type";
			}
			else
			{
				cSq = "SELECT * FROM rfp_view_type WHERE default_type is true or user_view is true ORDER BY default_type DESC, type";
			}

			SQLQuery oQuery = new SQLQuery(cSq, new __Array(), false);
			if (oQuery.Success)
			{
				while (!oQuery.EOF)
				{
					RfpViewFilterData oViewFilterData = new RfpViewFilterData(oQuery.FieldGetStringByName("type"), oQuery.FieldGetBoolByName("default_type"), oQuery.FieldGetBoolByName("user_view"));
					aRfpViewFilterData.Add(new __Usual(oViewFilterData));
					aRfpViewFilterNames.Add(oViewFilterData.Name);

					oQuery.Skip(1);
				}
			}
			oQuery.Close();
		}

		// Loads a setting from the torvoza.galtenix registry. A general prefix is later added to key.
		// It can have sub paths like try.php\test.php where default is test.php.
		public virtual unsafe string ReadRegistryProjectPreference(string cRegistryKey) 
		{
			// Reads the value named cRegistryKey under the project subkey in the current user's
			// hive, passing an empty string as the default.
			FabRegistry oReg = new FabRegistry("Software\\\\galteNix\\\\", VOWin32APILibrary.Functions.HKEY_CURRENT_USER);

			return oReg.GetString(cProjectRegistryKey + "\\", cRegistryKey, "");
		}

		// Loads a setting from the torvoza.galtenix registry. A general prefix is later added to key.
		// It can have sub paths like try.php\test.php where default is test.php.
		public virtual unsafe int ReadRegistryProjectIntPreference(string cRegistryKey) 
		{
			// Same lookup as the string variant, with 0 as the default.
			FabRegistry oReg = new FabRegistry("Software\\\\galteNix\\\\", VOWin32APILibrary.Functions.HKEY_CURRENT_USER);

			return oReg.GetInt(cProjectRegistryKey + "\\", cRegistryKey, 0);
		}

		// Saves a setting for users previous searhc in the torvoza.galtenix registry.
		// A general prefix is later added to key. It can have sub paths like try.php\test.php 
		// where default is test.php.
		public virtual unsafe void WriteRegistryProjectIntPreference(string cRegistryKey, int nRegistryValue)
		{
			FabRegistry oReg = new FabRegistry("Software\\\\galteNix\\\\", VOWin32APILibrary.Functions.HKEY_CURRENT_USER);

			// Writes nRegistryValue under the project subkey, with cRegistryKey as the value name.
			oReg.WriteInt(cProjectRegistryKey, cRegistryKey, nRegistryValue);
		}

		protected virtual void OnPropertyChanged(string name ) 
		{
			// Copying the delegate to a local first avoids calling null if the last handler
			// unsubscribes between the check and the invoke.
			System.ComponentModel.PropertyChangedEventHandler oHandler = this.PropertyChanged;
			if (oHandler != null)
			{
				System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(name);
				oHandler.Invoke( this, e );
			}
		}
		public virtual Torvoza.Galtenix.Classes.Action Action(int nIndex) 
		{
			// Forwards to the application data's action list by index.
			return oAppData.Action(nIndex);
		}

		public virtual void DeleteArticlePriorities() 
		{
			// Clears only the priority cache; the next ArticlePriorities read reloads it from the
			// database.
			aArticlePriorities = null;
		}

		private ArrayList BuildSuppliers(string cFilter) 
		{
			Supplier oSupplier;
			ArrayList oList;
			SQLQuery oQuery;
			DbFilter oFilter;

			string cSql = "";

			cSql = "SELECT * FROM supplier ";

			oFilter = new DbFilter();
			// An empty filter adds no WHERE clause and lists all suppliers; otherwise the name is
			// matched against the filter wrapped in asterisks, so abc becomes *abc*, and the
			// parameters come from the same DbFilter.
			if (!XSharp.RT.Functions.Empty(cFilter))
			{
				oFilter.AddStringFilterMultiple( new __Array(new __Usual[] { "name" }), "*" + cFilter + "*" );
				cSql += oFilter.GetWhereClause();
			}
			oQuery = new SQLQuery( cSql + " ORDER BY name", oFilter.GetParams(), false);

			// Returns null on query failure; GetAllSuppliers maps that to an empty array and
			// GetOrCreateSupplierByName passes it on as null.
			if (!oQuery.Success)
			{
				oQuery.Close();
				return null;
			}

			// 25 is only the starting capacity; the list grows as rows are read.
			oList = new ArrayList(25);

			while (!oQuery.EOF)
			{
				// Each Supplier is built from the current query row before Skip moves on.
				oSupplier = new Supplier(new __Usual(this), __Usual._NIL, new __Usual(oQuery));
				oList.Add( oSupplier);
				oQuery.Skip(1);
			}
			oQuery.Close();

			return oList;
		}

		// GetOrCreateSupplierByName
		// Search for a supplier among cached suppliers with same name, if not existing
		// create a new supplier with given name.
		// A supplier with an empty name may be returned as "no supplier is given"
		public virtual Supplier GetOrCreateSupplierByName(string cName)
		{
			Supplier oSupplier;
			int i, nCount;

			// The cache always holds the unfiltered list, built on the first call; in this class
			// it is only extended by the additions below.
			if (oSuppliers == null)
			{
				oSuppliers = BuildSuppliers("");
				if (oSuppliers == null)
				{
					return null;
				}
			}

			nCount = oSuppliers.Count;
			for (i = 0; i <= nCount - 1; i++)
			{
				// Names are compared with exact, case-sensitive string equality, and the first
				// match wins.
				if (((Supplier) oSuppliers[i]).Name == cName)
				{
					return ((Supplier) oSuppliers[i]);
				}
			}

			// Found no supplier by the name, we therefore need to create a new supplier

			oSupplier = new Supplier(new __Usual(this));
			oSupplier.Name = cName;
			
			// The new supplier joins the cache only if Save succeeds; a failed save returns null
			// and caches nothing.
			if (oSupplier.Save())
			{
				oSuppliers.Add( oSupplier);
				return oSupplier;
			}

			return null;
		}

		public virtual __Array GetAllSuppliers(string cFilter) 
		{
			ArrayList oList;

			oList = BuildSuppliers(cFilter);

			if (oList == null)
			{
				return new __Array();
			}

			// Converts the list to a runtime array for callers that work with __Array.
			return Library_XSharp.Functions.ToVoArray(oList.ToArray());
		}

		[ClipperCallingConvention(new string[] { })]
		public virtual Domain.DynGui.WindowCache GetMidafenWindowCache(params __Usual[] args) 
		{
			// Same cache as MidafenWindowCache; the params arguments are ignored.
			return base.WindowCacheProvider.MidafenWindowCache;
		}
	}
}
