/*
 * Stores the link between a parent article and its sub-articles in article_sub_article, and
 * describes the attributes used for searching, list columns, export and import.
 * SubArticleOccurrence writes its link row with INSERT, UPDATE or DELETE, depending on its lNew,
 * lDeleted and lHasChanged flags. AllAttribInfo holds one attribute's SQL fragments and a format
 * code, and turns them into a search attribute, a list column, an export attribute or an import
 * attribute. The search attributes build WHERE and JOIN fragments with "?" placeholders and append
 * the matching values to a shared aParams array. Callers must therefore put the fragments into the
 * statement in the same order as the values were appended.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    /// <summary>
    /// One sub-article inside a parent article, stored as a row keyed by parent_id and sub_id. The
    /// parent is the inherited oOccursIn and the sub-article is the inherited Article.
    /// </summary>
    public class SubArticleOccurrence : ArticleOccurrence
    {
        // Column in Database: VARCHAR(1) DEFAULT 'N'
        protected bool lQuantityCalculate;

        protected string cQuantityCalculate;

        /// <summary>
        /// The cast throws if oOccursIn holds something other than an Article. Save and
        /// UpdateArticle read ParentArticle.ID, so they depend on this cast succeeding.
        /// </summary>
        public virtual global::Torvoza.Galtenix.Classes.Article ParentArticle
        {
            get
            {
                return (global::Torvoza.Galtenix.Classes.Article)this.oOccursIn;
            }
        }
        public virtual bool QuantityCalculate
        {
            get
            {
                return this.@lQuantityCalculate;
            }
            set
            {


                // Only a real change marks the record dirty, so setting the same value again does
                // not make Save issue an UPDATE.
                if (value !=  this.@lQuantityCalculate)
                {
                    this.@lQuantityCalculate = value;
                    this.@lHasChanged = true;
                }
            }
        }
        public virtual string QuantityCalculateString
        {
            get
            {
                // Turns the flag into localized yes/no text for display, using the same language
                // keys as the boolean export in AllAttribInfo.AsExportAttribute.
                if (this.@lQuantityCalculate)
                {
                    return Languages.Language.GetLang("LANG_YES");
                }
                return Languages.Language.GetLang("LANG_ANSWER_NO");
            }
        }



        public SubArticleOccurrence(global::Torvoza.Galtenix.Classes.DBItem oItem, global::Torvoza.Galtenix.Classes.Article oOccursIn, global::Domain.EquipmentListType oListType, global::Torvoza.Galtenix.Classes.Project oProject) : base(oItem, oOccursIn, oListType, oProject) 
		{
            if ( this.@cQuantityCalculate == null)
            {
                this.@cQuantityCalculate = "";
            }
            return;
        }

		/// <summary>
		/// Points the existing link row at another sub-article by rewriting sub_id. The row is
		/// matched on the current parent ID and on this.Article.ID. This object's Article reference
		/// is not changed here, so later Save calls still match on the old sub_id.
		/// </summary>
		public virtual bool UpdateArticle(global::Torvoza.Galtenix.Classes.Article oArticle) 
		{
			SQLQuery oQuery = new SQLQuery("UPDATE article_sub_article SET sub_id = ? WHERE parent_id = ? AND sub_id = ?", new __Array(new __Usual[] { oArticle.ID, this.ParentArticle.ID, this.@Article.ID }), false);
			// The query is closed on both the failure path and the success path, and only the
			// outcome is returned.
			if (!oQuery.Success)
			{
				oQuery.Close();
				return false;
			}

			oQuery.Close();
			return true;
		}
		/// <summary>
		/// The flags are checked in a fixed order: new, then deleted, then changed. A record that
		/// is both new and deleted is therefore inserted, not deleted. If a statement fails, the
		/// method returns false before the flags are cleared, so calling Save again repeats the
		/// same statement.
		/// </summary>
		public override bool Save() 
		{

            SQLQuery oQuery;
            if (this.@lNew)
            {
                // The values are bound in placeholder order: parent ID, sub ID, quantity,
                // calculate flag.
                oQuery = new SQLQuery("INSERT INTO article_sub_article(parent_id, sub_id, quantity, quantity_calculate) VALUES (?,?,?,?)", new __Array(new __Usual[] { this.ParentArticle.ID, this.@Article.ID, this.@nQuantity, this.@lQuantityCalculate }), false);
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }
                oQuery.Close();
    
            }
            else if (this.@lDeleted)
            {
                // Rows are identified only by the parent and sub pair, so this deletes every row
                // with that pair.
                oQuery = new SQLQuery("DELETE FROM article_sub_article WHERE parent_id=? AND sub_id=?", new __Array(new __Usual[] { this.ParentArticle.ID, this.@Article.ID }), false);
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }
                oQuery.Close();
    
            }
            else if (this.@lHasChanged)
            {
                // Only quantity and the calculate flag can change here. Changing the sub-article
                // itself goes through UpdateArticle, because sub_id is part of the WHERE key.
                oQuery = new SQLQuery("UPDATE article_sub_article SET quantity=?, quantity_calculate=? WHERE parent_id=? AND sub_id=?", new __Array(new __Usual[] { this.@nQuantity, this.@lQuantityCalculate, this.ParentArticle.ID, this.@Article.ID }), false);
                if (!oQuery.Success)
                {
                    oQuery.Close();
                    return false;
                }
                oQuery.Close();
    
            }
            // This is reached after a successful statement or when no flag was set. lDeleted is
            // not reset, so a deleted record stays on the delete path. Example: a new record saves
            // with INSERT, and after a later quantity change the next Save issues an UPDATE.
            this.@lNew = false;
            this.@lHasChanged = false;
            return true;
        }


        /// <summary>
        /// Always reports failure, so these records are not filled from a query through this
        /// method.
        /// </summary>
        public override bool Load(SQLQuery oQuery) 
		{

			return false;
		}
    }
	
}

namespace Torvoza.Galtenix.Classes
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Runtime.InteropServices;
    using global::XSharp;
    using global::Library_XSharp;
    using global::Torvoza.Galtenix.Library;
    using global::Domain;

    /// <summary>
    /// The AbstractAttributeClass class.
    /// </summary>
    public abstract class AbstractAttributeClass : DBRecord
	{


        /// <summary>
        /// Passes 0 and the project to DBRecord and keeps the inherited cName. Load and Save below
        /// always return false, so these attribute objects are not persisted through DBRecord.
        /// </summary>
        public AbstractAttributeClass(Project oProject, string cName) : base(0, oProject) 
		{
			this.cName = cName;
		}



        public override bool Load(SQLQuery oQuery) 
		{
			return false;
		}


        public override bool Save() 
		{
			return false;
		}        
    }
}

namespace Torvoza.Galtenix.Classes
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Runtime.InteropServices;
    using global::XSharp;
    using global::Library_XSharp;
    using global::Torvoza.Galtenix.Library;
    using global::Domain;

    /// <summary>
    /// The AbstractRoomZoneImportAttribute class.
    /// </summary>
    public abstract class AbstractRoomZoneImportAttribute : ImportAttribute
	{

		/// <summary>
		/// The zone choices given at construction. They are stored here for subclasses.
		/// </summary>
		protected __Array aZoneOptions;

        public AbstractRoomZoneImportAttribute(string cName, Project oProject, __Array aZoneOptions) : base(cName, oProject) 
		{
			this.aZoneOptions = aZoneOptions;
		}

		/// <summary>
		/// Builds a parenthesized, comma-separated list of quoted values. A nested array
		/// contributes its first two elements, each quoted. Example: {"A", {"B","C"}}: i=1 gives
		/// "'A'", i=2 appends ", 'B', 'C'", so the result is "('A', 'B', 'C')". An empty array
		/// gives "()".
		/// </summary>
		protected override string _OptionsAsString(__Array aOptions)
		{

			string cOptions = "";

			cOptions = "(";
			// ALen counts from 1, while the indexer is zero-based; hence i - 1.
			for (int i = 1;i <= XSharp.RT.Functions.ALen(aOptions) ; i++ )
			{
				if (XSharp.RT.Functions.IsArray(aOptions[i -1]))
				{
					cOptions += (i != 1 ? ", " : "")+"'"+((__Array)aOptions[i -1])[1 - 1]+"', '"+((__Array)aOptions[i -1])[2 - 1]+"'";
				}
				else
				{
					cOptions += (i != 1 ? ", " : "")+"'"+aOptions[i -1]+"'";
				}
			}
			cOptions += ")";
			return cOptions;
		}
    }
}

namespace Torvoza.Galtenix.Classes
{
    using XSharp;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Runtime.InteropServices;
    using global::Library_XSharp;
    using global::Torvoza.Galtenix.Library;
    using global::Domain;
    /// <summary>
    /// The AbstractSearchAttribute class.
    /// </summary>
    public abstract class AbstractSearchAttribute : AbstractAttributeClass
	{

		/// <summary>
		/// Supplies the operator list, the value field type and the default COALESCE value.
		/// OperatorOptions, ValueFieldType and BuildWhereCondition dereference it without a null
		/// check, so a subclass must assign it before these are used.
		/// </summary>
		protected OperatorClass oOperatorClass;

		protected __Array aValueOptions;

		/// <summary>
		/// The SQL column expression that GetWhereCondition filters on. The constructor defaults it
		/// to "".
		/// </summary>
		protected string cDataAttribute;

        public virtual __Array OperatorOptions
        {
            get
            {
                return this.oOperatorClass.Operators;
            }
        }
        public virtual ValueFieldType ValueFieldType
        {
            get
            {
                return this.oOperatorClass.ValueFieldType;
            }
        }
        public virtual __Array ValueOptions
        {
            get
            {
                return this.@aValueOptions;
            }
        }

        public AbstractSearchAttribute(Project oProject, string cName) : base(oProject, cName) 
		{
			if ( this.@cDataAttribute == null)
			{
				this.@cDataAttribute = "";
			}
		}

		/// <summary>
		/// Returns the WHERE fragment and appends at most one bound value to aParams. Example:
		/// attribute "a.name", operator "=" and empty coalesce give "a.name = ?" and append uValue.
		/// With coalesce "''" the result is "COALESCE(a.name, '') = ?".
		/// </summary>
		public virtual __Usual BuildWhereCondition(__Array aParams, string cOperator, __Usual uValue, string cDataAttribute)
		{


			string cCoalesce = "";
			string cValue = "";

			string cWhere = "";
			// With a non-empty default, NULL columns are compared as that value instead of
			// dropping out of the comparison.
			cCoalesce = oOperatorClass.DefaultCoalesceVal;

			if (XSharp.RT.Functions.Empty(cCoalesce))
			{
				cWhere = cDataAttribute + " " + cOperator + " ?";
			}
			else
			{
				cWhere = "COALESCE(" + cDataAttribute + ", " + cCoalesce + ") " + cOperator + " ?";
			}


			// Explicit operators
			if (XSharp.Core.Functions.Instr("IS NULL", cOperator))
			{
				// This is default operator in interface
				cWhere = cDataAttribute+" "+cOperator;
			}
			else if (XSharp.Core.Functions.Instr("ILIKE", cOperator))
			{
				// Case insensitive like
				// Convert VO special chars to LIKE wildcards
				cValue = XSharp.RT.Functions.AsString(uValue);
				// Example: " ab*c " is trimmed to "ab*c", becomes "ab%c", and is finally wrapped
				// as "%ab%c%". A value that is empty after trimming is appended as "" without
				// wildcards.
				cValue = XSharp.Core.Functions.AllTrim(cValue);
				// Use * as wildcard, it's natural
				cValue = XSharp.RT.Functions.StrTran(cValue, "*", "%");
				// Most ppl from VO backgrounds expect * and ? to work
				cValue = XSharp.RT.Functions.StrTran(cValue, "?", "_");
				// Add wildcards to both ends by default, wildcard only at start is evil, wildcard only at end is acceptable but is not used as default right now
				if ((cValue == null ? 0 : cValue.Length) > 0)
				{
					cValue = "%"+cValue+"%";
				}
				XSharp.RT.Functions.AAdd(aParams, cValue);
			}
			else if (XSharp.Core.Functions.Instr("SIMILAR", cOperator))
			{
				// Convert VO special chars to LIKE wildcards
				cValue = XSharp.RT.Functions.AsString(uValue);
				// Use * as wildcard, it's natural
				cValue = XSharp.RT.Functions.StrTran(cValue, "*", "%");
				// Most ppl from VO backgrounds expect * and ? to work
				cValue = XSharp.RT.Functions.StrTran(cValue, "?", "_");
				XSharp.RT.Functions.AAdd(aParams, cValue);
			}
			else
			{
				// Every other operator binds the value unchanged, with whatever type the caller
				// gave.
				XSharp.RT.Functions.AAdd(aParams, uValue);
			}
			return cWhere;
		}

		// Get the FROM JOIN clause of the attribute and all needed parameters, this is the part with non SELECT params or special left join inner joins
		public virtual string GetFromJoinClause(__Array aParams)
		{
			// Base version only logs and adds no join and no parameters. Subclasses return their
			// inner-join text and append its parameters.
			Library_XSharp.Functions.DebugOutput("ERROR: Must be overwritten");
			return "";
		}
		public virtual string GetFromLeftJoinClause(__Array aParams)
		{
			Library_XSharp.Functions.DebugOutput("ERROR: Must be overwritten");
			return "";
		}
		/// <summary>
		/// Filters on this attribute's own column expression.
		/// </summary>
		public virtual string GetWhereCondition(__Array aParams, string cOperator, __Usual uValue)
		{
			return this.BuildWhereCondition(aParams, cOperator, uValue, this.@cDataAttribute);
		}
    }
	
}

namespace Torvoza.Galtenix.Classes
{
    using XSharp;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Runtime.InteropServices;
    using global::Library_XSharp;
    using global::Torvoza.Galtenix.Library;
    using global::Domain;

    /// <summary>
    /// The AbstractSimpleSearchAttribute class.
    /// Search attribute that have a default join, either as LEFT OUTER JOIN or INNER JOIN for all operators by default
    /// If join should be used only for certain operators, use the basic abstract class instead and implement the GetFromJoinClause() for the desired specific operators
    /// </summary>
    public class AbstractSimpleSearchAttribute : AbstractSearchAttribute
	{

		/// <summary>
		/// Join text that is returned as is, by exactly one of the two join getters, depending on
		/// lLeftJoin.
		/// </summary>
		protected string cTableAndJoin = "";

		/// <summary>
		/// Values for "?" placeholders inside cTableAndJoin. They are appended together with that
		/// join text.
		/// </summary>
		protected __Array aJoinParams = new __Array(new __Usual[] { });  // Default to empty params

		protected bool lLeftJoin;

        public AbstractSimpleSearchAttribute(Project oProject, string cName, string cAttribute, string cTableAndJoin, bool lLeftJoin, __Array aJoinParams) : base(oProject, cName) 
        {
			this.cDataAttribute = cAttribute;
			this.cTableAndJoin = cTableAndJoin;
			this.lLeftJoin = lLeftJoin;
			this.aJoinParams = aJoinParams;
		}

		// Get the FROM JOIN clause of the attribute, this is the part with non SELECT params and is filled into the FROM JOIN clause
		public override string GetFromJoinClause(__Array aParams)
		{
			// An inner join contributes nothing when the attribute is configured as a left join.
			// GetFromLeftJoinClause is the exact mirror, so each attribute's join lands in exactly
			// one clause.
			if (this.@lLeftJoin)
			{
				return "";
			}
			// Clause must be inserted into correct spot, and its parameters too
			if (!(XSharp.RT.Functions.Empty(this.@aJoinParams)))
			{
				// Parameters are appended only when the clause is returned, so the values stay
				// aligned with the placeholders that actually appear in the statement.
				Library_XSharp.Functions.AAppend(aParams, this.@aJoinParams);
			}
			return this.@cTableAndJoin;
		}

		public override string GetFromLeftJoinClause(__Array aParams)
		{
			if (!(this.@lLeftJoin))
			{
				return "";
			}
			// Clause must be inserted into correct spot, and its parameters too
			if (!(XSharp.RT.Functions.Empty(this.@aJoinParams)))
			{
				Library_XSharp.Functions.AAppend(aParams, this.@aJoinParams);
			}
			return this.@cTableAndJoin;
		}
    }
	
}

namespace Torvoza.Galtenix.Classes
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Runtime.InteropServices;
    using global::XSharp;
    using global::Library_XSharp;
    using global::Torvoza.Galtenix.Library;

    /// <summary>
    /// The AllAttribInfo class.
    /// </summary>
    public class AllAttribInfo
	{
		
		protected string cName;

		protected int nPermissionGroup;

		protected int nIncludeOption;

		/// <summary>
		/// Symbol of the accessor. It is passed to list columns and import attributes, and
		/// converted to a string for plain list columns.
		/// </summary>
		protected __Symbol symVarAccess;

		/// <summary>
		/// Compared with VariableType.Extra to decide whether list and export use the special extra
		/// classes that carry their own join.
		/// </summary>
		public int nSymVarType;

		protected __Symbol symVarExtra;

		protected __Usual uParam;

		protected int nWidth;

		/// <summary>
		/// Format code selecting the produced class. Recognized codes: C, CP, P, N, I, D, DT, L, S,
		/// SO. Which codes each conversion accepts differs per method.
		/// </summary>
		protected string cFormatType;

		/// <summary>
		/// SQL fragments that may contain the placeholder XX, replaced by the caller's table
		/// prefix. They may also contain YY, which is replaced differently for search and for list
		/// columns.
		/// </summary>
		protected string cSelect;

		protected string cSelectAs;

		protected string cTableAndJoin;

		protected bool lLeftJoin;

		protected __Array aJoinParams;

		protected __Array aValueOptions;

		/// <summary>
		/// Used in place of cSelect when searching on format L, and as the dynamic select for S and
		/// SO.
		/// </summary>
		public string cSpesialSelectForSearchSelect;

		protected int nExportType;

		// Some special attributes can only be exported, but never imported!
		// We should eventually find a better solution, but until that time, this works
		// BTW: these ones will get exported as extra
		protected bool lCanImportAttribute;

		protected bool lCanSearchAttribute;

		// For when you want to export attribute, but get the import attribute with the correct custom fields etc
		// this basically gives the possibility to use custom import attribute than just by the config
		protected ImportAttribute oCustomImportAttribute;

        /// <summary>
        /// The next three properties are write-only. They are read back only through the fields
        /// inside this class hierarchy.
        /// </summary>
        public virtual bool CanImportAttribute
        {
            set
            {
                bool lCanImportAttribute = value;
                this.@lCanImportAttribute = lCanImportAttribute;
            }
        }
        public virtual bool CanSearchAttribute
        {
            set
            {
                bool lCanSearchAttribute = value;
                this.@lCanSearchAttribute = lCanSearchAttribute;
            }
        }
        public virtual ImportAttribute CustomImportAttribute
        {
            set
            {
                ImportAttribute oCustomImportAttribute = value;
                this.@oCustomImportAttribute = oCustomImportAttribute;
            }
        }

        /// <summary>
        /// Lets an instance be stored in an __Array or passed where __Usual is expected.
        /// </summary>
        public static implicit operator __Usual(AllAttribInfo oInfo) => new __Usual(oInfo);

        /// <summary>
        /// The null checks set defaults that the assignments below then replace, so a null argument
        /// leaves its field null. Only cSpesialSelectForSearchSelect keeps its "" default, because
        /// no parameter sets it. Searching and importing start enabled.
        /// </summary>
        public AllAttribInfo(string cName, int nPermissionGroup, int nIncludeOption, __Symbol symVarAccess, int nSymVarType, __Symbol symVarExtra, __Usual uParam, int nWidth, string cFormatType, string cSelect, string cSelectAs, string cTableAndJoin, bool lLeftJoin, __Array aJoinParams, __Array aValueOptions, int nExportType) 
		{
			if ( this.@cName == null)
			{
				this.@cName = "";
			}
			this.@uParam = __Usual._NIL;
			if ( this.@cFormatType == null)
			{
				this.@cFormatType = "";
			}
			if ( this.@cSelect == null)
			{
				this.@cSelect = "";
			}
			if ( this.@cSelectAs == null)
			{
				this.@cSelectAs = "";
			}
			if ( this.@cTableAndJoin == null)
			{
				this.@cTableAndJoin = "";
			}
			if ( this.@cSpesialSelectForSearchSelect == null)
			{
				this.@cSpesialSelectForSearchSelect = "";
			}
			this.@cName = cName;
			this.@nPermissionGroup = nPermissionGroup;
			this.@nIncludeOption = nIncludeOption;
			this.@symVarAccess = symVarAccess;
			this.@nSymVarType = nSymVarType;
			this.@symVarExtra = symVarExtra;
			this.@uParam = uParam;
			this.@nWidth = nWidth;
			this.@cFormatType = cFormatType;
			this.@cSelect = cSelect;
			this.@cSelectAs = cSelectAs;
			this.@cTableAndJoin = cTableAndJoin;
			this.@lLeftJoin = lLeftJoin;
			this.@aJoinParams = aJoinParams;
			this.@aValueOptions = aValueOptions;
			this.@nExportType = nExportType;
			this.lCanImportAttribute = true;
			this.lCanSearchAttribute = true;
		}

        /// <summary>
        /// When true, AsExportAttribute builds an ExportAttributeExtra even for non-extra variable
        /// types.
        /// </summary>
        public virtual bool ExportAsExtraAttribute {get;set;}

		public virtual void SetJoinExpression(string cTableAndJoin, __Array aJoinParams)
		{
			this.@cTableAndJoin = cTableAndJoin;
			this.@aJoinParams = aJoinParams;
		}
		/// <summary>
		/// Returns null when searching is disabled, and also for format codes that none of the
		/// branches handle (for example "" or an unknown code), because oRes stays at its default.
		/// </summary>
		public virtual AbstractSimpleSearchAttribute AsAbstractSimpleSearchAttribute(Project oProject, string cTablePrefix)
		{



			AbstractSimpleSearchAttribute oRes = default(AbstractSimpleSearchAttribute);
			string cSelect = "";
			string cSelectAs = "";
			string cJoin = "";
			if (!this.@lCanSearchAttribute)
			{
				return null;
			}

			// Must convert only XX or YY (for now) in all variables
			cSelect = XSharp.RT.Functions.StrTran(this.@cSelect, "XX", cTablePrefix);
			cSelectAs = XSharp.RT.Functions.StrTran(this.@cSelectAs, "XX", cTablePrefix);
			cJoin = XSharp.RT.Functions.StrTran(this.@cTableAndJoin, "XX", cTablePrefix);
			cSelect = XSharp.RT.Functions.StrTran(cSelect, "YY", "Search");
			cSelectAs = XSharp.RT.Functions.StrTran(cSelectAs, "YY", "Search");
			cJoin = XSharp.RT.Functions.StrTran(cJoin, "YY", "Search");

			if (this.@cFormatType == "CP" || this.@cFormatType == "C")
			{
				oRes = new SimpleTextSearchAttribute(oProject, this.@cName, cSelect, cJoin, this.@lLeftJoin, this.@aJoinParams);
			}
			else if (this.@cFormatType == "P" || this.@cFormatType == "N")
			{
				oRes = new SimpleNumericSearchAttribute(oProject, this.@cName, cSelect, cJoin, this.@lLeftJoin, this.@aJoinParams);
			}
			else if (this.@cFormatType == "I")
			{
				oRes = new SimpleIntegerSearchAttribute(oProject, this.@cName, cSelect, cJoin, this.@lLeftJoin, this.@aJoinParams);
			}
			else if (this.@cFormatType == "D" || this.@cFormatType == "DT")
			{
				oRes = new SimpleDateSearchAttribute(oProject, this.@cName, cSelect, cJoin, this.@lLeftJoin, this.@aJoinParams);
			}
			else if (this.@cFormatType == "L")
			{
				// A boolean search may select a different expression from the one shown in lists.
				// That expression gets the same placeholder treatment.
				if (!(XSharp.RT.Functions.Empty(this.@cSpesialSelectForSearchSelect)))
				{
					cSelect = XSharp.RT.Functions.StrTran(this.@cSpesialSelectForSearchSelect, "XX", cTablePrefix);
					cSelect = XSharp.RT.Functions.StrTran(cSelect, "YY", "Search");
				}
				// Yes this really IS correct, semantics, we pipe out one type of value and change type internally
				oRes = new SimpleLogicSearchAttribute(oProject, this.@cName, cSelect, cJoin, this.@lLeftJoin, this.@aJoinParams);
			}
			else if (this.@cFormatType == "S" || this.@cFormatType == "SO")
			{
				__Array aValueOptions;
				string cSelectDynamic;
				
				cSelectDynamic = string.Empty;
				if (!(XSharp.RT.Functions.Empty(this.@cSpesialSelectForSearchSelect)))
				{
					// FormatType S searching is different
					cSelectDynamic = XSharp.RT.Functions.StrTran(this.@cSpesialSelectForSearchSelect, "XX", cTablePrefix);
					cSelectDynamic = XSharp.RT.Functions.StrTran(cSelectDynamic, "YY", "Search");
				}
				
				// Only S gets a leading "not set" choice with value "". Example: {{"Red","r"}}
				// becomes {{<not set text>,""},{"Red","r"}}. SO uses the options unchanged.
				if (this.@cFormatType == "S")
				{
					aValueOptions = Library_XSharp.Functions.ArrayMerge(new __Array(new __Usual[] {
						new __Array(new __Usual[] { Languages.Language.GetLang("LANG_NOTSET"), ""})
						}), this.@aValueOptions);
				}
				else
				{
					aValueOptions = this.@aValueOptions;
				}
				oRes = new SimpleSelectionSearchAttribute(oProject, this.@cName, cSelect, cJoin, this.@lLeftJoin, this.@aJoinParams, aValueOptions, cSelectDynamic);
			}
			return oRes;
		}
		public virtual DBRecordListColumn AsDBRecordListColumn(string cTablePrefix)
		{



			string cType = "";
			string cSelect = "";
			string cSelectAs = "";
			string cJoin = "";
			if (this.@cFormatType == "CP" || this.@cFormatType == "C" || this.@cFormatType == "L" || this.@cFormatType == "S" || this.@cFormatType == "SO")
			{
				cType = "C";
			}
			else if (this.@cFormatType == "D" || this.@cFormatType == "DT")
			{
				cType = this.@cFormatType;
			}
			else if (this.@cFormatType == "P")
			{
				cType = "Price";
			}
			else if (this.@cFormatType == "N")
			{
				cType = "N";
			}
			else if (this.@cFormatType == "I")
			{
				cType = "I";
			}
			else
			{
				cType = "C";
				Library_XSharp.Functions.DebugOutput("WARNING: Unknown type ", this.@cFormatType, " Using C as default");
			}

			// Extra columns carry their own select and join. Here YY is removed instead of being
			// replaced with "Search". Example: "XX.YYval" with prefix "p" gives "p.val".
			if (this.@nSymVarType == ((int)VariableType.Extra))
			{
				// Extra type exported as extra column) , create special extra class
				// Must convert only XX or YY (for now) in all variables
				cSelect = XSharp.RT.Functions.StrTran(this.@cSelect, "XX", cTablePrefix);
				cSelectAs = XSharp.RT.Functions.StrTran(this.@cSelectAs, "XX", cTablePrefix);
				cJoin = XSharp.RT.Functions.StrTran(this.@cTableAndJoin, "XX", cTablePrefix);
				cSelect = XSharp.RT.Functions.StrTran(cSelect, "YY", "");
				cSelectAs = XSharp.RT.Functions.StrTran(cSelectAs, "YY", "");
				cJoin = XSharp.RT.Functions.StrTran(cJoin, "YY", "");
				return new DBRecordListColumnExtra(this.@cName, this.@symVarAccess, this.@nWidth, cType, this.@nIncludeOption, this.@nPermissionGroup, cSelect, cSelectAs, cJoin, this.@lLeftJoin, this.@aJoinParams);
			}
			// Values are positional, and the symbols are passed as their string names.
			return new DBRecordListColumn(new __Usual[] {
                this.@cName, 
				XSharp.RT.Functions.Symbol2String(symVarAccess), 
				this.@nSymVarType, 
				XSharp.RT.Functions.Symbol2String(symVarExtra), 
				this.@uParam, 
				this.@nWidth, cType,
                this.@nIncludeOption,
				this.@nPermissionGroup});
		}
		public virtual ExportAttribute AsExportAttribute(string cTablePrefix)
		{

			string cSelect = "";
			string cJoin = "";
			// Must convert only XX (for now) in select and join
			cSelect = XSharp.RT.Functions.StrTran(this.@cSelect, "XX", cTablePrefix);
			cJoin = XSharp.RT.Functions.StrTran(this.@cTableAndJoin, "XX", cTablePrefix);

			// Example: "XX.code" with prefix "p" becomes "E'\''||p.code", so each exported value
			// starts with an apostrophe character.
			if (this.@cFormatType == "CP")
			{
				// In PSQL constants are '', escaped with extra ''
				cSelect = "E'\\''||" + cSelect;
			}
			else if (this.@cFormatType == "L")
			{
				// Always display Ja/Nej, and must cast to text for excel to get correct "quality"
				cSelect = string.Format("CASE WHEN {0} IS TRUE THEN '" + Languages.Language.GetLang("LANG_YES") + "' ELSE '" + Languages.Language.GetLang("LANG_ANSWER_NO") + "' END", cSelect);
			}
			// Only the extra variant receives the join and its parameters. The plain
			// ExportAttribute gets the select expression without any join.
			if (this.@nSymVarType == ((int)VariableType.Extra) || this.ExportAsExtraAttribute)
			{
				// Extra type is exported as extra column) , create special extra class
				return new ExportAttributeExtra(cSelect, this.@cSelectAs, this.@cName, this.@nIncludeOption, this.@nExportType, this.@cFormatType, cJoin, this.@aJoinParams);
			}
			return new ExportAttribute(cSelect, this.@cSelectAs, this.@cName, this.@nIncludeOption, this.@nExportType, this.@cFormatType);
		}
		public virtual ImportAttribute AsImportAttribute(Project oProject)
		{

			if (!this.@lCanImportAttribute)
			{
				return null;
			}

			if (!(XSharp.RT.Functions.Empty(this.@oCustomImportAttribute)))
			{
				return this.@oCustomImportAttribute;
			}

			ImportAttribute oRes;
			if (this.@cFormatType == "CP" || this.@cFormatType == "C" || this.@cFormatType == "P" || this.@cFormatType == "N" || this.@cFormatType == "L" || this.@cFormatType == "D" || this.@cFormatType == "DT")
			{
				oRes = new SimpleImportAttribute(this.@cName, this.@symVarAccess, this.@cFormatType, oProject, null);
			}
			else if (this.@cFormatType == "S" || this.@cFormatType == "SO")
			{
				// Selection formats pass their value options on. All other accepted formats pass
				// null.
				oRes = new SimpleImportAttribute(this.@cName, this.@symVarAccess, this.@cFormatType, oProject, this.@aValueOptions);
			}
			else
			{
				Library_XSharp.Functions.DebugOutput("ERROR - unknown format type - not returning import attribute for it: ", this.@cFormatType, this.@cName, this.@symVarAccess);
				return null;
			}
			return oRes;
		}


    }
}

namespace Torvoza.Galtenix.Classes
{
    using XSharp;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Runtime.InteropServices;
    using global::Library_XSharp;
    using global::Torvoza.Galtenix.Library;

    /// <summary>
    /// The AllAttribInfoExcelOnly class.
    /// </summary>
    public class AllAttribInfoExcelOnly : AllAttribInfo
	{


        /// <summary>
        /// Import is switched on exactly when a non-empty custom import attribute is set, and
        /// switched off again when it is cleared. AsImportAttribute then returns that custom
        /// attribute.
        /// </summary>
        public override ImportAttribute CustomImportAttribute
        {
            set
            {
                ImportAttribute oCustomImportAttribute = value;
                base.CustomImportAttribute = oCustomImportAttribute;
                this.@lCanImportAttribute = !XSharp.RT.Functions.Empty(oCustomImportAttribute);
            }
        }

        public AllAttribInfoExcelOnly(string cName, int nPermissionGroup, int nIncludeOption, __Symbol symVarAccess, int nSymVarType, __Symbol symVarExtra, __Usual uParam, int nWidth, string cFormatType, string cSelect, string cSelectAs, string cTableAndJoin, bool lLeftJoin, __Array aJoinParams, __Array aValueOptions, int nExportType) : base(cName, nPermissionGroup, nIncludeOption, symVarAccess, 
            nSymVarType, symVarExtra, uParam, nWidth, cFormatType, cSelect, cSelectAs, 
            cTableAndJoin, lLeftJoin, aJoinParams, aValueOptions, 
            nExportType) 
            {
			// Disabled by default, so the attribute is exported only until a custom import
			// attribute is supplied.
			this.lCanImportAttribute = false;
		}

		/// <summary>
		/// Returns null, so the attribute never appears as a search attribute. AsDBRecordListColumn
		/// below likewise keeps it out of lists.
		/// </summary>
		public override AbstractSimpleSearchAttribute AsAbstractSimpleSearchAttribute(Project oProject, string cTablePrefix)
		{
			return null;
		}

		public override DBRecordListColumn AsDBRecordListColumn(string cTablePrefix)
		{
			return null;
		}
    }
	
}

namespace Torvoza.Galtenix.Classes
{
    using XSharp;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Runtime.InteropServices;
    using global::Library_XSharp;
    using global::Torvoza.Galtenix.Library;

    /// <summary>
    /// The AllAttribInfoSearchSeparator class.
    /// </summary>
    public class AllAttribInfoSearchSeparator : AllAttribInfo
	{
        /// <summary>A separator: no name, column or join.</summary>
        [XSharp.Internal.ClipperCallingConvention(new string[0])]
        public AllAttribInfoSearchSeparator(params __Usual[] args)
        	: base("", 0, 0, default(__Symbol), 0, default(__Symbol), __Usual._NIL, 0, "", "", "", "", false, new __Array(), null, 0)
        {
        }


		/// <summary>
		/// Returns a separator even though the base conversion would return null for format "". The
		/// lCanSearchAttribute flag is not consulted here.
		/// </summary>
		public override AbstractSimpleSearchAttribute AsAbstractSimpleSearchAttribute(Project oProject, string cTablePrefix)
		{

			return new SearchSeparatorAttribute(new __Usual[] {
			});
		}

		/// <summary>
		/// Separators produce no list column and no export attribute.
		/// </summary>
		public override DBRecordListColumn AsDBRecordListColumn(string cTablePrefix)
		{
			return null;
		}

		public override ExportAttribute AsExportAttribute(string cTablePrefix)
		{
			return null;
		}
    }
}
