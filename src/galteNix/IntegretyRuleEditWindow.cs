/*
 * Edits one rule that pairs an RFP field with an article field, each picked by double-clicking in
 * one of two filtered field trees. Each tree calls back RFPFieldChoosen or ArticleFieldChoosen,
 * and once both fields are held, BothFieldChoosen resets the form and enables countdown, operator
 * and severity according to the pair of field types. ButtonClick and ListBoxSelect then rebuild a
 * preview RuleObject whose Evaluate and EvaluateRevert texts fill the two read-only boxes, and
 * choosing a severity enables OK. PB_Ok builds the final rule from the controls, saves it and
 * sends RULECHANGED to the notify window before closing.
 */
using System;
using Torvoza.Galtenix.Classes;
using Domain.DynGui;
using Infrastructure;
using XSharp;
using VO;
using static XSharp.RT.Functions;

public class IntegretyRuleEditWindow : DataWindow
{
    private static readonly __Symbol symCbCountdown = new __Symbol("CB_COUNTDOWN");
    private static readonly __Symbol symCbSeverity = new __Symbol("CB_SEVERITY");
    private static readonly __Symbol symFOperator = new __Symbol("F_OPERATOR");
    private static readonly __Symbol symFArticleField = new __Symbol("F_ARTICLE_FIELD");
    private static readonly __Symbol symFRfpField = new __Symbol("F_RFP_FIELD");
    private static readonly __Symbol symMlText = new __Symbol("ML_TEXT");
    private static readonly __Symbol symMlTextRevert = new __Symbol("ML_TEXT_REVERT");
    private static readonly __Symbol symRuleChanged = new __Symbol("RULECHANGED");

    /// <summary>
    /// Kept as the raw owner value so PB_Ok can test it for a RULECHANGED method and send the
    /// message there.
    /// </summary>
    protected __Usual oNotifyWin;

    protected GroupBox oDCGB_RFP;

    protected GroupBox oDCGB_ARTICLE;

    protected SingleLineEdit oDCF_rfp_field;

    protected SingleLineEdit oDCF_article_field;

    protected CheckBox oDCCB_countdown;

    protected FixedText oDCL_operator;

    protected FixedText oDCL_rfp_field;

    protected FixedText oDCL_article_field;

    protected MultiLineEdit oDCML_text;

    protected PushButton oCCPB_CLEAR;

    protected PushButton oCCPB_CANCEL;

    protected PushButton oCCPB_OK;

    protected FixedText oDCL_text;
    protected FixedText oDCL_severity;
    protected ComboBoxEx oDCCB_severity;
    protected ComboBox oDCF_operator;

    protected MultiLineEdit oDCML_text_revert;

    protected FixedText oDCL_text_reverse;
    /// <summary>
    /// The two trees send RFPFIELDCHOOSEN and ARTICLEFIELDCHOOSEN back to this window, which reach
    /// RFPFieldChoosen and ArticleFieldChoosen.
    /// </summary>
    protected TreeWindow oRFPTreeWindow;
    protected TreeWindow oAritcleTreeWindow;
    protected Project oProject;
    /// <summary>
    /// The chosen fields stay null until picked and again after PB_Clear, and BothFieldChoosen runs
    /// only when both are set.
    /// </summary>
    protected FieldCache oRFPField;
    protected FieldCache oArticleField;
    /// <summary>
    /// Holds the latest preview rule only. PB_Ok builds a new rule from the controls and saves that
    /// one instead of this.
    /// </summary>
    protected RuleObject oRule;

    /// <summary>
    /// IntegretyRuleEditWindow(oOwner, oProject): the room requirement field tree and the article
    /// field tree side by side, the chosen fields, the operator, countdown and severity, the rule
    /// text both ways, and Clear, Cancel and OK; the owner is told RULECHANGED after a save.
    /// </summary>
    public IntegretyRuleEditWindow(__Usual oOwner, Project oProject)
        : base(__Usual.ToObject(oOwner))
    {
        this.oNotifyWin = oOwner;
        this.oProject = oProject;
        this.Caption = Languages.Language.GetLang("LANG_INTEGRITY_RULE");
        this.Size = new Dimension(660, 620);
        oDCGB_RFP = new GroupBox(this, -1, new Point(10, 280), new Dimension(310, 320), Languages.Language.GetLang("LANG_RFP"));
        oRFPTreeWindow = new RFPFieldTreeWindowBoolAndNumAndRadio(this, oProject, new Point(20, 320), new Dimension(290, 260));
        oDCL_rfp_field = new FixedText(this, -1, new Point(20, 290), new Dimension(60, 20), Languages.Language.GetLang("LANG_FIELD") + ":");
        // Read-only: the name is filled only from the tree selection, as the field's
        // FieldGroupName.
        oDCF_rfp_field = new SingleLineEdit(this, -1, new Point(80, 290), new Dimension(230, 20));
        oDCF_rfp_field.ReadOnly = true;
        oDCGB_ARTICLE = new GroupBox(this, -1, new Point(330, 280), new Dimension(310, 320), Languages.Language.GetLang("LANG_ARTICLE"));
        oAritcleTreeWindow = new ArticleFieldTreeWindowBoolAndNumAndRadio(this, oProject, new Point(340, 320), new Dimension(290, 260));
        oDCL_article_field = new FixedText(this, -1, new Point(340, 290), new Dimension(60, 20), Languages.Language.GetLang("LANG_FIELD") + ":");
        oDCF_article_field = new SingleLineEdit(this, -1, new Point(400, 290), new Dimension(230, 20));
        oDCF_article_field.ReadOnly = true;
        oDCL_operator = new FixedText(this, -1, new Point(10, 250), new Dimension(80, 20), Languages.Language.GetLang("LANG_OPERATOR") + ":");
        oDCF_operator = new ComboBox(this, -1, new Point(90, 250), new Dimension(80, 120));
        // ListBoxSelect and ButtonClick compare the event's NameSym against these HyperLabel
        // symbols to tell the controls apart.
        oDCF_operator.HyperLabel = new HyperLabel(symFOperator);
        // The chosen text is passed unchanged as the rule's operator, both in ListBoxSelect and in
        // PB_Ok.
        foreach (string cOperator in new[] { "=", "<>", "<", "<=", ">", ">=" })
        {
            oDCF_operator.AddItem(cOperator);
        }
        oDCCB_countdown = new CheckBox(this, -1, new Point(190, 250), new Dimension(140, 20), Languages.Language.GetLang("LANG_COUNT_DOWN"));
        oDCCB_countdown.HyperLabel = new HyperLabel(symCbCountdown);
        oDCL_severity = new FixedText(this, -1, new Point(340, 250), new Dimension(80, 20), Languages.Language.GetLang("LANG_SEVERITY") + ":");
        oDCCB_severity = new ComboBoxEx(this, -1, new Point(420, 250), new Dimension(80, 120));
        oDCCB_severity.HyperLabel = new HyperLabel(symCbSeverity);
        // PB_Ok turns the chosen text into a number with Val, so picking "2" stores 2.
        foreach (string cSeverity in new[] { "1", "2", "3" })
        {
            oDCCB_severity.AddItem(cSeverity);
        }
        oDCL_text = new FixedText(this, -1, new Point(10, 220), new Dimension(300, 20), Languages.Language.GetLang("LANG_RULE") + ":");
        oDCML_text = new MultiLineEdit(this, -1, new Point(10, 140), new Dimension(630, 80));
        // Both rule boxes only show RuleObject output, and they are cleared whenever the controls
        // are reset.
        oDCML_text.ReadOnly = true;
        oDCL_text_reverse = new FixedText(this, -1, new Point(10, 120), new Dimension(300, 20), Languages.Language.GetLang("LANG_REVERSE") + ":");
        oDCML_text_revert = new MultiLineEdit(this, -1, new Point(10, 40), new Dimension(630, 80));
        oDCML_text_revert.ReadOnly = true;
        oCCPB_CLEAR = new PushButton(this, -1, new Point(370, 8), new Dimension(80, 24), Languages.Language.GetLang("LANG_CLEAR"));
        // The button HyperLabels name the PB_Clear, PB_Cancel and PB_Ok methods below.
        oCCPB_CLEAR.HyperLabel = new HyperLabel(new __Symbol("PB_Clear"));
        oCCPB_CANCEL = new PushButton(this, 2, new Point(460, 8), new Dimension(80, 24), Languages.Language.GetLang("LANG_CANCEL"));
        oCCPB_CANCEL.HyperLabel = new HyperLabel(new __Symbol("PB_Cancel"));
        oCCPB_OK = new PushButton(this, 1, new Point(550, 8), new Dimension(80, 24), Languages.Language.GetLang("LANG_OK"));
        oCCPB_OK.HyperLabel = new HyperLabel(new __Symbol("PB_Ok"));
        // Starts with every choice disabled and OK off, because no fields are chosen yet.
        DisableControls();
    }
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void ArticleFieldChoosen(params __Usual[] aArgs)
    {
        // An empty selection, a non-object, or an object that is not a FIELDCACHE returns early
        // and keeps the previous choice and the form as they were.
        __Usual uValue = oAritcleTreeWindow.GetSelectedValue();
        if (!Empty(uValue) && IsObject(uValue))
        {
            if (IsInstanceOf(__Usual.ToObject(uValue), "FIELDCACHE"))
            {
                oArticleField = (FieldCache)__Usual.ToObject(uValue);
            }
            else
            {
                return;
            }
        }
        else
        {
            return;
        }
        // If the RFP tree holds no field yet, only the name box changes and the form waits for the
        // second pick.
        oDCF_article_field.TextValue = oArticleField.FieldGroupName;
        if (!Empty(oRFPField))
        {
            BothFieldChoosen();
        }
    }


    public virtual void BothFieldChoosen()
    {
        // Precondition: both fields are set. The reset comes first, so every new pick discards the
        // earlier operator, countdown, severity and preview.
        DisableControls();
        oDCML_text.TextValue = "";
        oDCML_text_revert.TextValue = "";
        if (oArticleField.Type == FieldDataType.Boolean)
        {
            // Boolean against boolean builds no preview yet. The user must either tick countdown
            // or pick an operator, and each of these builds the rule.
            if (oRFPField.Type == FieldDataType.Boolean)
            {
                oDCCB_countdown.Enable();
                oDCF_operator.Enable();
            }
            else if (oRFPField.Type == FieldDataType.Numeric)
            {
                // A boolean article field against a numeric RFP field starts with countdown ticked
                // and a countdown preview. Unticking it in ButtonClick enables the operator
                // instead.
                oDCCB_countdown.Enable();
                oDCCB_countdown.Checked = true;
                // Preview rules pass an empty operator and 3 in the sixth argument, which PB_Ok
                // fills with the chosen severity instead.
                oRule = new RuleObject(__Usual._NIL, oProject, new __Usual(oRFPField), new __Usual(oArticleField), "", 3, true);

                oDCML_text.TextValue = oRule.Evaluate();
                oDCML_text_revert.TextValue = oRule.EvaluateRevert();
                oDCCB_severity.Enable();
            }
        }
        else if (oArticleField.Type == FieldDataType.Numeric)
        {
            if (oRFPField.Type == FieldDataType.Boolean)
            {
                // A numeric article field against a boolean RFP field mirrors the case above.
                // Unticking countdown here rebuilds the rule without countdown rather than
                // enabling the operator.
                oDCCB_countdown.Enable();
                oDCCB_countdown.Checked = true;
                oDCCB_severity.Enable();
                oRule = new RuleObject(__Usual._NIL, oProject, new __Usual(oRFPField), new __Usual(oArticleField), "", 3, true);

                oDCML_text.TextValue = oRule.Evaluate();
                oDCML_text_revert.TextValue = oRule.EvaluateRevert();
            }
            else if (oRFPField.Type == FieldDataType.Numeric)
            {
                // Numeric against numeric needs no operator or countdown choice, so the preview
                // without countdown is built at once and only severity remains to pick.
                oRule = new RuleObject(__Usual._NIL, oProject, new __Usual(oRFPField), new __Usual(oArticleField), "", 3, false);

                oDCML_text.TextValue = oRule.Evaluate();
                oDCML_text_revert.TextValue = oRule.EvaluateRevert();
                oDCCB_severity.Enable();
            }
        }
        else if
        (oArticleField.Type == FieldDataType.Radioselector && oRFPField.Type == FieldDataType.Radioselector) {oDCF_operator.Enable();

            // Severity is enabled only once an operator is picked (ListBoxSelect).
        }
    }


    [XSharp.Internal.ClipperCallingConvention(new string[] { "oCE" })]
    public override __Usual ButtonClick(params __Usual[] aArgs)
    {
        __Usual oCE = (aArgs != null && aArgs.Length > 0) ? aArgs[0] : __Usual._NIL;
        base.ButtonClick(oCE);
        // The base call handles the click first, and only the countdown checkbox is handled after
        // it. Ticking builds a countdown rule and disables the operator, because the two are
        // alternatives.
        if (__Usual.__InexactEquals(IVarGet(__Usual.ToObject(oCE), "NameSym"), symCbCountdown))
        {
            if (__Usual.__InexactEquals(IVarGet(__Usual.ToObject(IVarGet(__Usual.ToObject(oCE), "Control")), "Value"), true))
            {
                oDCF_operator.Disable();
                oRule = new RuleObject(__Usual._NIL, oProject, new __Usual(oRFPField), new __Usual(oArticleField), "", 3, true);

                oDCML_text.TextValue = oRule.Evaluate();
                oDCML_text_revert.TextValue = oRule.EvaluateRevert();
                oDCCB_severity.Enable();
            }
            else
            {
                // With a boolean article field the operator becomes the other way forward, so the
                // preview, severity and OK are reset until an operator and then a severity are
                // chosen.
                if (oArticleField.Type == FieldDataType.Boolean)
                {
                    oDCF_operator.Enable();

                    oDCML_text.TextValue = "";
                    oDCML_text_revert.TextValue = "";
                    oDCCB_severity.Disable();
                    oDCCB_severity.Value = "";
                    oCCPB_OK.Disable();
                }
                else
                {
                    // Otherwise the article field is numeric, and the rule is rebuilt without
                    // countdown.
                    oRule = new RuleObject(__Usual._NIL, oProject, new __Usual(oRFPField), new __Usual(oArticleField), "", 3, false);

                    oDCML_text.TextValue = oRule.Evaluate();
                    oDCML_text_revert.TextValue = oRule.EvaluateRevert();
                    oDCCB_severity.Enable();
                }
            }
        }
        return __Usual._NIL;
    }


    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void DisableControls(params __Usual[] aArgs)
    {
        // This is the shared reset for the constructor, BothFieldChoosen and PB_Clear. It clears
        // the values as well as disabling the controls, so old operator, countdown or severity
        // values do not carry over into the next rule.
        oDCCB_countdown.Disable();
        oDCCB_countdown.Value = false;
        oDCCB_severity.Disable();
        oDCCB_severity.Value = "";
        oDCF_operator.Disable();
        oDCF_operator.Value = "";
        oCCPB_OK.Disable();
        oDCML_text.TextValue = "";
        oDCML_text_revert.TextValue = "";
    }


    [XSharp.Internal.ClipperCallingConvention(new string[] { "oCE" })]
    public override __Usual ListBoxSelect(params __Usual[] aArgs)
    {
        __Usual oLBE = (aArgs != null && aArgs.Length > 0) ? aArgs[0] : __Usual._NIL;
        base.ListBoxSelect(oLBE);
        // Picking an operator locks countdown and rebuilds the preview with the selected operator
        // text, for example "<=".
        if (__Usual.__InexactEquals(IVarGet(__Usual.ToObject(oLBE), "NameSym"), symFOperator))
        {
            oDCCB_countdown.Disable();
            oRule = new RuleObject(__Usual._NIL, oProject, new __Usual(oRFPField), new __Usual(oArticleField), IVarGet(__Usual.ToObject(IVarGet(__Usual.ToObject(oLBE), "Control")), "Value"), 3, false);

            oDCML_text.TextValue = oRule.Evaluate();
            oDCML_text_revert.TextValue = oRule.EvaluateRevert();
            oDCCB_severity.Enable();
        }
        // OK becomes available only after a severity is picked. DisableControls, or unticking
        // countdown with a boolean article field, turns it off again.
        if (__Usual.__InexactEquals(IVarGet(__Usual.ToObject(oLBE), "NameSym"), symCbSeverity))
        {
            oCCPB_OK.Enable();
        }
        return __Usual._NIL;
    }


    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void PB_Cancel(params __Usual[] aArgs)
    {
        // Closes without saving and without notifying the owner.
        EndWindow();
    }


    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void PB_Clear(params __Usual[] aArgs)
    {
        // With both fields cleared, the next pick in one tree only fills its name box until the
        // other tree is picked again.
        DisableControls();
        oRFPField = null;
        oArticleField = null;
        oDCF_article_field.TextValue = "";
        oDCF_rfp_field.TextValue = "";
        oRule = null;
    }


    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void PB_Ok(params __Usual[] aArgs)
    {
        // The saved rule is built from the controls, not from the preview: the operator text, the
        // severity through Val ("3" gives 3) and the countdown state.
        oRule = new RuleObject(__Usual._NIL, oProject, new __Usual(oRFPField), new __Usual(oArticleField), oDCF_operator.TextValue, Val((string)oDCCB_severity.TextValue), oDCCB_countdown.Value);
        oRule.Save();
        // The owner is messaged only if it has a RULECHANGED method. IntegrityRuleListWindow
        // answers with RuleChanged and refreshes its list.
        if (IsMethod(__Usual.ToObject(oNotifyWin), "RULECHANGED"))
        {
            Send(oNotifyWin, symRuleChanged);
        }
        EndWindow();
    }


    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void RFPFieldChoosen(params __Usual[] aArgs)
    {
        // Same checks as ArticleFieldChoosen, mirrored for the RFP tree: a rejected selection
        // leaves oRFPField as it was.
        __Usual uValue = oRFPTreeWindow.GetSelectedValue();
        if (!Empty(uValue) && IsObject(uValue))
        {
            if (IsInstanceOf(__Usual.ToObject(uValue), "FIELDCACHE"))
            {
                oRFPField = (FieldCache)__Usual.ToObject(uValue);
            }
            else
            {
                return;
            }
        }
        else
        {
            return;
        }
        oDCF_rfp_field.TextValue = oRFPField.FieldGroupName;
        // BothFieldChoosen runs only when an article field is already held.
        if (!Empty(oArticleField))
        {
            BothFieldChoosen();
        }
    }


    /// <summary>
    /// These properties read and write the window's field values under the same symbols as the
    /// HyperLabels.
    /// </summary>
    public virtual __Usual CB_countdown
    {
        get { return FIELDGET(symCbCountdown); }
        set { FIELDPUT(symCbCountdown, value); }
    }


    public virtual __Usual F_article_field
    {
        get { return FIELDGET(symFArticleField); }
        set { FIELDPUT(symFArticleField, value); }
    }


    public virtual __Usual F_operator
    {
        get { return FIELDGET(symFOperator); }
        set { FIELDPUT(symFOperator, value); }
    }


    public virtual __Usual F_rfp_field
    {
        get { return FIELDGET(symFRfpField); }
        set { FIELDPUT(symFRfpField, value); }
    }


    public virtual __Usual ML_text
    {
        get { return FIELDGET(symMlText); }
        set { FIELDPUT(symMlText, value); }
    }


    public virtual __Usual ML_text_revert
    {
        get { return FIELDGET(symMlTextRevert); }
        set { FIELDPUT(symMlTextRevert, value); }
    }
}
