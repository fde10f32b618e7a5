/*
 * Represents one rule that links an RFP field to an article field, with an operator, a severity
 * and a count-down flag. The constructor fills the rule in one of two ways. It can load a row of
 * rfp_article_constraint by id and resolve its field numbers through the project's two window
 * caches, or it can take the values straight from the caller's arguments. Evaluate and
 * EvaluateRevert turn the two fields' types and group names into localized multi-line texts for
 * the rule's two directions. Save writes the current values as a new row.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using XSharp;
using VO;
using VOWin32APILibrary;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Library_XSharp;
using Languages;
using Domain.DynGui;
using Infrastructure;

/// <summary>
/// The RuleObject class.
/// </summary>
public class RuleObject
{
    /// <summary>
    /// The RFP side of the rule; on the database path it comes from the project's RFPWindowCache,
    /// and both message methods return an empty string while it is empty.
    /// </summary>
    protected FieldCache oRFPField;
    /// <summary>
    /// The article side of the rule; on the database path it comes from the project's
    /// ArticleTypeWindowCache.
    /// </summary>
    protected FieldCache oArticleField;
    /// <summary>
    /// Operator text placed after the EVALUATE6 or EVALUATE22 text; the constructor starts it as an
    /// empty string before any argument is read.
    /// </summary>
    protected string cOperator;
    /// <summary>
    /// Severity value; Save stores it, but neither message method uses it.
    /// </summary>
    protected int nSeverity;
    /// <summary>
    /// Row id of the rule; only the database path of the constructor sets it, and Save does not
    /// read it.
    /// </summary>
    protected int nID;
    /// <summary>
    /// Chooses the EVALUATE1 text over EVALUATE3 when both fields are options; it is also the only
    /// case in which a logic article field with an options RFP field gives any message.
    /// </summary>
    protected bool lCountDown;
    protected bool lsIsNew;
    /// <summary>
    /// Project whose window caches turn stored field numbers into field objects.
    /// </summary>
    protected Project oProject;
	public virtual FieldCache ArticleField { get { return oArticleField; } }
	public virtual FieldCache RFPField { get { return oRFPField; } }

    /// <summary>
    /// Builds the text from the pair of field types: options/options, options/logic, logic/options
    /// (only with lCountDown), logic/logic and numeric/numeric. Any other pair, or an empty field,
    /// gives an empty string. Parts are joined with CRLF. For example, with two options fields,
    /// lCountDown false and cOperator "&gt;=", the result has four lines: the EVALUATE3 text, the
    /// article group name, the EVALUATE6 text followed by " &gt;=", and the RFP group name.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual string Evaluate([System.Runtime.CompilerServices.CompilerGenerated] params __Usual[] a)
    {
        string cMsg = "";
        // Both fields are needed, because every message uses both group names.
        if (XSharp.RT.Functions.Empty(oRFPField) || XSharp.RT.Functions.Empty(oArticleField)) {
            return "";
        }
        if (oArticleField.Type == FieldDataType.Options) 
        {
            if (oRFPField.Type == FieldDataType.Options) 
            {
                if (lCountDown)
                {
                    cMsg = Language.GetLang("LANG_RULE_EVALUATE1") + "\r\n" + oArticleField.FieldGroupName + "\r\n" + Language.GetLang("LANG_RULE_EVALUATE4") + Language.GetLang("LANG_RULE_EVALUATE2") + "\r\n" + oRFPField.FieldGroupName;
                }
                else 
                {
                    cMsg = Language.GetLang("LANG_RULE_EVALUATE3") + "\r\n" + oArticleField.FieldGroupName + "\r\n" + Language.GetLang("LANG_RULE_EVALUATE6") + " " + cOperator + "\r\n" + oRFPField.FieldGroupName;
                }
            }
            else if (oRFPField.Type == FieldDataType.Logic) {
                // A logic RFP field is shown as its group name followed by the yes text.
                cMsg = Language.GetLang("LANG_RULE_EVALUATE5") + "\r\n" + oArticleField.FieldGroupName + Language.GetLang("LANG_RULE_EVALUATE10") + "\r\n" + Language.GetLang("LANG_RULE_EVALUATE9") + "\r\n" + oRFPField.FieldGroupName + ": " + Language.GetLang("LANG_YES");
            }
        }
        else if (oArticleField.Type == FieldDataType.Logic) 
        {
            if (oRFPField.Type == FieldDataType.Options) 
            {
                if (lCountDown)
                {
                    cMsg = Language.GetLang("LANG_RULE_EVALUATE1") + "\r\n" + oArticleField.FieldGroupName + ":" + Language.GetLang("LANG_YES") + "\r\n" + Language.GetLang("LANG_RULE_EVALUATE2") + "\r\n" + oRFPField.FieldGroupName;
                }
            }
            else if (oRFPField.Type == FieldDataType.Logic) 
            {
                cMsg = Language.GetLang("LANG_RULE_EVALUATE5") + "\r\n" + oArticleField.FieldGroupName + ":" + Language.GetLang("LANG_YES") + "\r\n" + Language.GetLang("LANG_RULE_EVALUATE9") + "\r\n" + oRFPField.FieldGroupName + ": " + Language.GetLang("LANG_YES");
            }
        }
        else if (oArticleField.Type == FieldDataType.Numeric && oRFPField.Type == FieldDataType.Numeric) {
            cMsg = Language.GetLang("LANG_RULE_EVALUATE3") + "\r\n" + oArticleField.FieldGroupName + "\r\n" + Language.GetLang("LANG_RULE_EVALUATE6") + " " + cOperator + "\r\n" + oRFPField.FieldGroupName;
        }
        return cMsg;
    }

    /// <summary>
    /// Follows Evaluate branch for branch, with the same empty cases, but uses the EVALUATE21, 22
    /// and 23 texts and ends a logic RFP field with the no text instead of yes.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual string EvaluateRevert([System.Runtime.CompilerServices.CompilerGenerated] params __Usual[] a)
    {
        string cMsg = "";
        if (XSharp.RT.Functions.Empty(oRFPField) || XSharp.RT.Functions.Empty(oArticleField)) {
            return "";
        }
        if (oArticleField.Type == FieldDataType.Options) {
            if (oRFPField.Type == FieldDataType.Options) 
            {
                if (lCountDown)
                {
                    cMsg = Language.GetLang("LANG_RULE_EVALUATE1") + "\r\n" + oArticleField.FieldGroupName + "\r\n" + Language.GetLang("LANG_RULE_EVALUATE4") + Language.GetLang("LANG_RULE_EVALUATE21") + "\r\n" + oRFPField.FieldGroupName;
                }
                else 
                {
                    cMsg = Language.GetLang("LANG_RULE_EVALUATE3") + "\r\n" + oArticleField.FieldGroupName + "\r\n" + Language.GetLang("LANG_RULE_EVALUATE22") + " " + cOperator + "\r\n" + oRFPField.FieldGroupName;
                }
            }
            else if (oRFPField.Type == FieldDataType.Logic) 
            {
                cMsg = Language.GetLang("LANG_RULE_EVALUATE23") + "\r\n" + oArticleField.FieldGroupName + Language.GetLang("LANG_RULE_EVALUATE10") + "\r\n" + Language.GetLang("LANG_RULE_EVALUATE9") + "\r\n" + oRFPField.FieldGroupName + ": " + Language.GetLang("LANG_ANSWER_NO");
            }
        }
        else if (oArticleField.Type == FieldDataType.Logic)
        {
            if (oRFPField.Type == FieldDataType.Options)
            {
                if (lCountDown)
                {
                    cMsg = Language.GetLang("LANG_RULE_EVALUATE1") + "\r\n" + oArticleField.FieldGroupName + Language.GetLang("LANG_YES") + "\r\n" + Language.GetLang("LANG_RULE_EVALUATE21") + "\r\n" + oRFPField.FieldGroupName;
                }
            }
            else if (oRFPField.Type == FieldDataType.Logic)
            {
                cMsg = Language.GetLang("LANG_RULE_EVALUATE23") + "\r\n" + oArticleField.FieldGroupName + Language.GetLang("LANG_YES") + "\r\n" + Language.GetLang("LANG_RULE_EVALUATE9") + "\r\n" + oRFPField.FieldGroupName + ": " + Language.GetLang("LANG_ANSWER_NO");
            }
        }
        else if (oArticleField.Type == FieldDataType.Numeric && oRFPField.Type == FieldDataType.Numeric) {
            cMsg = Language.GetLang("LANG_RULE_EVALUATE3") + "\r\n" + oArticleField.FieldGroupName + "\r\n" + Language.GetLang("LANG_RULE_EVALUATE22") + " " + cOperator + "\r\n" + oRFPField.FieldGroupName;
        }
        return cMsg;
    }

    /// <summary>
    /// Takes nID, oProject, oRFPField, oArticleField, cOperator, nSeverity and lCountDown in that
    /// order; missing trailing arguments become NIL. If oRFPField is empty, rule nID is loaded from
    /// the database; otherwise the rule is built from the given objects and values, and nID stays
    /// unset.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { "nID", "oProject", "oRFPField", "oArticleField", "cOperator", "nSeverity", "lCountDown" })]
    public RuleObject([System.Runtime.CompilerServices.CompilerGenerated] params __Usual[] a)
    {
        if (this.cOperator == null) { this.cOperator = ""; }
        int nArgs = a != null ? a.Length : 0;
        __Usual nID = nArgs >= 1 ? a[0] : __Usual._NIL;
        __Usual oProject = nArgs >= 2 ? a[1] : __Usual._NIL;
        __Usual oRFPField = nArgs >= 3 ? a[2] : __Usual._NIL;
        __Usual oArticleField = nArgs >= 4 ? a[3] : __Usual._NIL;
        __Usual cOperator = nArgs >= 5 ? a[4] : __Usual._NIL;
        __Usual nSeverity = nArgs >= 6 ? a[5] : __Usual._NIL;
        __Usual lCountDown = nArgs >= 7 ? a[6] : __Usual._NIL;
        // The project is set before the query because its window caches resolve the stored field
        // numbers.
        this.oProject = (Project)oProject.ToObject();
        if (XSharp.RT.Functions.Empty(oRFPField))
        {
            this.nID = (int)nID;
            SQLQuery rs;
            // The yes and no texts fill %1 and %2 of the CASE, with single quotes doubled so they
            // stay valid SQL literals; the rule id goes in as the bound ? parameter.
            rs = new SQLQuery(Library_XSharp.Functions.StringMergeArray("SELECT get_rfp_field_name(rfp_flag_no, rfp_group_no, rfp_group_element_no, rfp_field_no) as rfp_field, get_article_field_name(article_flag_no, article_group_no, article_group_element_no, article_field_no) as article_field, (CASE WHEN count_down=TRUE THEN '%1' ELSE '%2' END) AS lang_count_down, c.*, r.type as rfp_field_type, a.type as article_type FROM rfp_article_constraint c, rfp_field r, article_field a WHERE r.flag_no=rfp_flag_no AND r.group_no=rfp_group_no AND r.group_element_no=rfp_group_element_no AND r.field_no=rfp_field_no AND r.flag_no=rfp_flag_no AND r.group_no=rfp_group_no AND r.group_element_no=rfp_group_element_no AND r.field_no=rfp_field_no AND a.flag_no=article_flag_no AND a.group_no=article_group_no AND a.group_element_no=article_group_element_no AND a.field_no=article_field_no AND id=?", new __Array((__Usual)(Language.GetLang("LANG_YES") ?? "").Replace("'", "''"), (__Usual)(Language.GetLang("LANG_ANSWER_NO") ?? "").Replace("'", "''"))), new __Array(nID), (__Usual)false);
            // On failure the query is closed before the exception is thrown, so no result set
            // stays open.
            if (! rs.Success)
            {
                rs.Close();
                throw new System.ApplicationException("Error in query - unable to start rule object");
            }
            // Each field is looked up by its flag, group, group element and field numbers, read
            // from the row as strings.
            this.oRFPField = this.oProject.RFPWindowCache.GetField((string)(rs.FieldGetByName("rfp_flag_no")), (string)(rs.FieldGetByName("rfp_group_no")), (string)(rs.FieldGetByName("rfp_group_element_no")), (string)(rs.FieldGetByName("rfp_field_no")));
            this.oArticleField = this.oProject.ArticleTypeWindowCache.GetField((string)(rs.FieldGetByName("article_flag_no")), (string)(rs.FieldGetByName("article_group_no")), (string)(rs.FieldGetByName("article_group_element_no")), (string)(rs.FieldGetByName("article_field_no")));
            // Operator and count-down flag go through the database conversion helpers, while
            // severity is cast directly to int.
            this.cOperator = Library_XSharp.Functions.FromDBToString(rs.FieldGetByName("operator"));
            this.nSeverity = (int)(rs.FieldGetByName("severity"));
            this.lCountDown = Library_XSharp.Functions.FromDBToLogic(rs.FieldGetByName("count_down"));
            // Only a rule loaded from the database is marked as not new. On the other constructor
            // path lsIsNew is set to true.
            this.lsIsNew = false;
            this.oProject = (Project)(oProject.ToObject());
            rs.Close();
	    }
        else
        {
            // On this path the caller's objects are used as given, with no lookup and no database
            // access.
            this.oArticleField = (FieldCache)(oArticleField.ToObject());
            this.oRFPField = (FieldCache)(oRFPField.ToObject());
            this.cOperator = (string)cOperator;
            this.nSeverity = (int)nSeverity;
            this.lCountDown = (bool)lCountDown;
            this.lsIsNew = true;
            this.oProject = (Project)(oProject.ToObject());
	    }
	}

    /// <summary>
    /// Every call inserts a new row. The RFP and article keys are read through each field's
    /// GroupElement, Group and Flag chain, so both fields must be set. The last array holds one
    /// flag per parameter, and only the tenth, the operator, is true. The query is closed at once
    /// and its success is not checked.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void Save([System.Runtime.CompilerServices.CompilerGenerated] params __Usual[] a)
    {
        new SQLQuery("INSERT INTO rfp_article_constraint (rfp_flag_no, rfp_group_no, rfp_group_element_no, rfp_field_no, article_flag_no, article_group_no, article_group_element_no, article_field_no, count_down, operator, severity) VALUES (?,?,?,?,?,?,?,?,?,?,?) ", new __Array(this.oRFPField.GroupElement.Group.Flag.FlagNo, this.oRFPField.GroupElement.Group.GroupNo, this.oRFPField.GroupElement.GroupElementNo, this.oRFPField.FieldNo, this.oArticleField.GroupElement.Group.Flag.FlagNo, this.oArticleField.GroupElement.Group.GroupNo, this.oArticleField.GroupElement.GroupElementNo, this.oArticleField.FieldNo, this.lCountDown, this.cOperator, this.nSeverity), new __Array(false, false, false, false, false, false, false, false, false, true, false)).Close();
    }

}
