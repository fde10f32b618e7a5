/*
 * Builds a log filter panel of combo boxes that picks which log to read and, optionally, an
 * action/field or dynamic-flag restriction. It then turns those choices into WHERE conditions and
 * collects log records. Draw fills the log-type combo from aLogs, picks a log, reads the distinct
 * actions (and fields) of that log with SQL, and appends its dynamic flags as further choices.
 * When Draw gets the restriction combo's own control, it only refills the group-element combo
 * through _HandleFlagSelectionChanged. The LogFilter* properties sort the restriction combo's
 * value into the any entry, an action array or a FlagCache, and GetRestriction and GetLogs act on
 * that.
 */
using System;
using XSharp;
using Domain.DynGui;
using Torvoza.Galtenix.Classes;
using RT = XSharp.RT.Functions;
using Core = XSharp.Core.Functions;
using Lib = Library_XSharp.Functions;
using Language = Languages.Language;

/// <summary>The LogFilterGroupForLogs class.</summary>
public class LogFilterGroupForLogs : LogFilterGroup
{
    /// <summary>
    /// LogRecordManager objects listed in the log-type combo; GetLogs walks all of them when no
    /// single log is chosen.
    /// </summary>
    protected __Array aLogs = new __Array(new __Usual[0]);

    /// <summary>
    /// Rebuilt on every full Draw; its value is either a LogRecordManager or the any text.
    /// </summary>
    protected GUIElementComboBox oLogTypeCB;
    /// <summary>
    /// Used by Draw to preselect a log once, then cleared so later redraws do not apply it again.
    /// </summary>
    protected string cLogViewSubType = "";

    /// <summary>
    /// Its value is the any text, an array of action or action and field, or a FlagCache; the
    /// LogFilter* properties test which.
    /// </summary>
    protected GUIElementComboBox oLogFieldRestrictionCB;
    /// <summary>
    /// Listed with the selected flag's group elements by _HandleFlagSelectionChanged, and kept
    /// disabled while no flag is selected.
    /// </summary>
    protected GUIElementComboBox oDynGroupElemsCB;

    protected __Array aDynFlagsToLimitTo = new __Array(new __Usual[0]);

    /// <summary>
    /// Choice list behind the restriction combo: the first entry is a bare any string and the rest
    /// are pairs of label and value; SetLogFieldRestriction searches it.
    /// </summary>
    protected __Array aLogFieldRestrictions = new __Array(new __Usual[0]);

    /// <summary>aLogs holds the LogRecordManager objects to choose from; cLogViewSubType preselects one.</summary>
    public LogFilterGroupForLogs(__Array aLogs, string cLogViewSubType)
    {
        this.aLogs = aLogs;
        // A null subtype becomes empty so the RT.Empty test in Draw skips the subtype search.
        this.cLogViewSubType = cLogViewSubType ?? "";
    }


    /// <summary>
    /// True only when the combo exists, its value is non-empty, and the value is not the any text;
    /// a FlagCache or an action array counts as set.
    /// </summary>
    public virtual bool LogFilterSet
    {
        get
        {
            return !RT.Empty((object)oLogFieldRestrictionCB) && !RT.Empty(oLogFieldRestrictionCB.Value) &&
                (!RT.IsString(oLogFieldRestrictionCB.Value) || !(oLogFieldRestrictionCB.Value == (__Usual)Language.GetLang("LANG_ANY")));
        }
    }


    /// <summary>
    /// Action choices built by Draw carry an array value, so this separates them from dynamic
    /// flags.
    /// </summary>
    public virtual bool LogFilterOnActionSet
    {
        get
        {
            return LogFilterSet && RT.IsArray(oLogFieldRestrictionCB.Value);
        }
    }


    /// <summary>
    /// Example: {"update","name"} gives true, {"update",""} gives false, and a one-element
    /// {"delete"} from a log without fields gives false.
    /// </summary>
    public virtual bool LogFilterOnFieldSet
    {
        get
        {
            return LogFilterOnActionSet && RT.ALen((__Array)__Usual.ToObject(oLogFieldRestrictionCB.Value)) > 1u &&
                !RT.Empty(((IIndexer)oLogFieldRestrictionCB.Value)[1]);
        }
    }


    public virtual bool LogFilterOnDynamicFlagSet
    {
        get
        {
            return LogFilterSet && RT.IsInstanceOfUsual(oLogFieldRestrictionCB.Value, "FlagCache");
        }
    }



    /// <summary>
    /// Fills the restriction combo from the cache's flags and adds an empty group-element combo,
    /// both added to oDrawer; with an empty cache nothing is built and false is returned.
    /// </summary>
    public virtual bool _BuildCacheFields(WindowCache oCache, DynamicGUIDrawer oDrawer)
    {
        if (!RT.Empty(oCache))
        {
            // Each choice is a pair of shown text and value; the any entry carries NIL as its
            // value.
            __Array aChoices = new __Array(new __Usual[] {
                (__Usual)new __Array(new __Usual[] { (__Usual)Language.GetLang("LANG_ANY"), __Usual._NIL }) });

            foreach (FlagCache oFlag in oCache.Flags)
            {
                RT.AAdd(aChoices, (__Usual)new __Array(new __Usual[] { (__Usual)oFlag.Name, new __Usual(oFlag) }));
            }

            oLogFieldRestrictionCB = new GUIElementComboBox((__Usual)aChoices, (__Usual)4, __Usual._NIL, __Usual._NIL, (__Usual)false);
            oLogFieldRestrictionCB.DefaultVal = (__Usual)Language.GetLang("LANG_ANY");


            oDynGroupElemsCB = new GUIElementComboBox(
                (__Usual)new __Array(new __Usual[] {
                    (__Usual)new __Array(new __Usual[] { (__Usual)Language.GetLang("LANG_ANY"), __Usual._NIL }) }),
                (__Usual)4, __Usual._NIL, __Usual._NIL, (__Usual)false);
            oDynGroupElemsCB.DefaultVal = (__Usual)Language.GetLang("LANG_ANY");


            oDrawer.Add(new __Usual(oLogFieldRestrictionCB));
            oDrawer.Add(new __Usual(oDynGroupElemsCB));

            return true;
        }

        return false;
    }



    /// <summary>
    /// Adds a flag_no condition for the selected FlagCache, then a group condition only when a
    /// GroupElementCache is chosen; the any entry carries NIL, so it adds none.
    /// </summary>
    public virtual void _GetDynRestriction(SearchViewWindowResult oRestriction)
    {
        FlagCache oFlag;
        GroupElementCache oGrpElem;

        if (RT.IsInstanceOfUsual(oLogFieldRestrictionCB.Value, "FlagCache"))
        {
            oFlag = (FlagCache)__Usual.ToObject(oLogFieldRestrictionCB.Value);

            oRestriction.AddWhereCondition("AND", "log.flag_no = ?", new __Array(new __Usual[] { (__Usual)oFlag.FlagNo }),
                Language.GetLang("LANG_DYN_FLAG"), Core.Lower(Language.GetLang("LANG_SEARCH_EQUALS")), RT.AsString((__Usual)oFlag.Name));

            if (RT.IsInstanceOfUsual(oDynGroupElemsCB.Value, "GroupElementCache"))
            {
                oGrpElem = (GroupElementCache)__Usual.ToObject(oDynGroupElemsCB.Value);
                oRestriction.AddWhereCondition("AND", "log.group_no = ? AND log.group_element_no = ?",
                    new __Array(new __Usual[] { (__Usual)oGrpElem.Group.GroupNo, (__Usual)oGrpElem.GroupElementNo }),
                    Language.GetLang("LANG_FIELD"), Core.Lower(Language.GetLang("LANG_SEARCH_EQUALS")), RT.AsString(oDynGroupElemsCB.Control.TextValue));
            }
        }
    }



    /// <summary>
    /// Refills the group-element combo with every labelled element of every group of the selected
    /// flag, or resets and disables it when no flag is selected.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void _HandleFlagSelectionChanged(params __Usual[] args)
    {
        FlagCache oFlag;
        __Array aChoices;
        VO.ComboBox oCB;
        string cShownValue = "";

        if (RT.IsInstanceOfUsual(oLogFieldRestrictionCB.Value, "FlagCache"))
        {
            oFlag = (FlagCache)__Usual.ToObject(oLogFieldRestrictionCB.Value);

            // Add ANY-entry for groups
            aChoices = new __Array(new __Usual[] {
                (__Usual)new __Array(new __Usual[] { (__Usual)Language.GetLang("LANG_ANY"), __Usual._NIL }) });

            foreach (GroupCache oGrp in oFlag.Groups)
            {
                foreach (GroupElementCache oGrpElem in oGrp.GroupElements)
                {
                    // Example: group "Address" and element "City" give "Address - City"; when
                    // either label is empty no separator is added, and when both are empty the
                    // element is skipped below.
                    cShownValue = oGrp.Label + (RT.Empty(oGrp.Label) || RT.Empty(oGrpElem.Label) ? "" : " - ") + oGrpElem.Label;

                    if (!RT.Empty(cShownValue))
                    {
                        RT.AAdd(aChoices, (__Usual)new __Array(new __Usual[] { (__Usual)cShownValue, new __Usual(oGrpElem) }));
                    }
                }
            }

            oCB = (VO.ComboBox)(object)oDynGroupElemsCB.Control;

            oCB.FillUsing((__Usual)aChoices);
            // Resets the shown text to any so an element from the previously selected flag is not
            // kept.
            oCB.TextValue = (__Usual)Language.GetLang("LANG_ANY");
            oDynGroupElemsCB.Enable();
        }
        else
        {
            // Guarded because the group-element combo is only created when a log has dynamic flags
            // or a cache was used.
            if (!RT.Empty((object)oDynGroupElemsCB))
            {
                oDynGroupElemsCB.Control.TextValue = (__Usual)Language.GetLang("LANG_ANY");
                oDynGroupElemsCB.Disable();
            }
        }
    }


    /// <summary>
    /// Rebuilds the whole panel, except when called for a change of the restriction combo, which
    /// only refreshes the group-element combo.
    /// </summary>
    public override void Draw(int nX, int nY, VO.ComboBox oCB, VO.Window oWin)
    {
        DynamicGUIDrawer oDraw;
        LogRecordManager oLogManager = null;
        string cStatement = "", cFlag = "", cField = "";
        SQLQuery oSQLQuery;

        // A change in the restriction combo needs no rebuild, so the panel is left as drawn.
        if (!RT.Empty((object)oCB) && !RT.Empty((object)oLogFieldRestrictionCB) && (object)oCB == (object)oLogFieldRestrictionCB.Control)
        {
            _HandleFlagSelectionChanged();
            return;
        }

        // On a redraw the old panel is hidden and the old restriction combo dropped, so no stale
        // restriction remains if no log gets chosen below.
        if (!RT.Empty((object)oBorder))
        {
            Hide();
            oLogFieldRestrictionCB = null;
        }

        oDrawerProperties.BorderLabel = Language.GetLang("LANG_LOGS") + " / " + Language.GetLang("LANG_ACTIONS");
        oDraw = new DynamicGUIDrawer(new __Usual(oDrawerProperties));

        Lib.ShowWaitCursor();

        uint i, cnt;
        __Array aLogFields = new __Array(new __Usual[0]);
        LogRecordManager oLog;
        // The any entry is offered only when there is more than one log; a single log is then the
        // only choice.
        if ((cnt = RT.ALen(aLogs)) > 1u)
        {
            RT.AAdd(aLogFields, (__Usual)new __Array(new __Usual[] { (__Usual)Language.GetLang("LANG_ANY"), (__Usual)Language.GetLang("LANG_ANY") }));
        }
        for (i = 1u; i <= cnt; i++)
        {
            // The loop counter is 1-based, so one is subtracted for the zero-based indexer.
            oLog = (LogRecordManager)__Usual.ToObject(aLogs[(int)i - 1]);
            RT.AAdd(aLogFields, (__Usual)new __Array(new __Usual[] { (__Usual)oLog.LogName, new __Usual(oLog) })); // IN THE FIELD THE JUW OBJECT BUT THE NAME IS SHOWN
        }

        oLogTypeCB = new GUIElementComboBox((__Usual)aLogFields, (__Usual)4, __Usual._NIL, __Usual._NIL, (__Usual)false);
        oDraw.Add(new __Usual(oLogTypeCB));

        // When the passed combo holds a LogRecordManager, that log is the one just picked and it
        // wins over any preselection.
        if (!RT.Empty((object)oCB) && RT.IsInstanceOfUsual(oCB.Value, "LogRecordManager"))
        {
            oLogManager = (LogRecordManager)__Usual.ToObject(oCB.Value);
        }
        else
        {
            // Without a picked log, a single log is chosen outright; otherwise the first log whose
            // LogViewSubType matches is taken.
            if ((cnt = RT.ALen(aLogs)) == 1u)
            {
                oLogManager = (LogRecordManager)__Usual.ToObject(aLogs[0]);
            }
            else if (!RT.Empty(cLogViewSubType))
            {
                for (i = 1u; i <= cnt; i++)
                {
                    oLog = (LogRecordManager)__Usual.ToObject(aLogs[(int)i - 1]);

                    if (oLog.LogViewSubType == cLogViewSubType)
                    {
                        oLogManager = oLog;
                        break;
                    }
                }

                cLogViewSubType = "";
            }
        }

        if (RT.Empty(oLogManager))
        {
            oLogTypeCB.DefaultVal = (__Usual)Language.GetLang("LANG_ANY");
        }
        else
        {
            oLogTypeCB.DefaultVal = new __Usual(oLogManager);
        }

        Lib.ShowWaitCursor();

        // The restriction combo is built only when a log is chosen; with any selected, it stays
        // unset and LogFilterSet is false.
        if (!RT.Empty(oLogManager))
        {
            // The first entry is a bare string, not a pair, which SetLogFieldRestriction skips by
            // its array check.
            aLogFieldRestrictions = new __Array(new __Usual[] { (__Usual)Language.GetLang("LANG_ANY") });

            if (oLogManager.LogHasActionAttribute)
            {
                if (oLogManager.LogHasFieldAttribute)
                {
                    // GROUP BY yields each distinct action and field pair once, in sorted order.
                    cStatement = "SELECT action, field FROM " + oLogManager.LogTableToGetActionsFrom +
                        " GROUP BY 1,2 ORDER BY 1,2";
                }
                else
                {
                    cStatement = "SELECT action FROM " + oLogManager.LogTableToGetActionsFrom +
                        " GROUP BY 1 ORDER BY 1";
                }
                oSQLQuery = new SQLQuery(cStatement, new __Array(new __Usual[0]), (__Usual)false);

                if (oSQLQuery.Success)
                {
                    while (!oSQLQuery.EOF)
                    {
                        cFlag = Lib.FromDBToString(oSQLQuery.FieldGetByName("action"));

                        if (oLogManager.LogHasFieldAttribute)
                        {
                            cField = Lib.FromDBToString(oSQLQuery.FieldGetByName("field"));

                            // Example: action "update" with field "name" shows "update - name"
                            // with value {"update","name"}; an empty field shows "update" with
                            // value {"update",""}.
                            RT.AAdd(aLogFieldRestrictions, (__Usual)new __Array(new __Usual[] {
                                (__Usual)(cFlag + (RT.Empty(cField) ? "" : " - " + cField)),
                                (__Usual)new __Array(new __Usual[] { (__Usual)cFlag, (__Usual)cField }) }));
                        }
                        else
                        {
                            // A one-element value keeps LogFilterOnFieldSet false for logs without
                            // a field column.
                            RT.AAdd(aLogFieldRestrictions, (__Usual)new __Array(new __Usual[] {
                                (__Usual)cFlag,
                                (__Usual)new __Array(new __Usual[] { (__Usual)cFlag }) }));
                        }

                        oSQLQuery.Skip(1);
                    }
                }

                // Close runs whether or not the query succeeded.
                oSQLQuery.Close(); // - free the result set -- YES, ALWAYS!!!
            }

            FlagCache oFlag;
            __Array aFlags = oLogManager.DynFlagsForLog;
            uint dynFlagCnt = RT.ALen(aFlags);
            for (i = 1u; i <= dynFlagCnt; i++)
            {
                oFlag = (FlagCache)__Usual.ToObject(aFlags[(int)i - 1]);
                // Dynamic flags append a FlagCache value, which LogFilterOnDynamicFlagSet detects.
                RT.AAdd(aLogFieldRestrictions, (__Usual)new __Array(new __Usual[] {
                    (__Usual)(Language.GetLang("LANG_CHANGE_IN") + " - " + oFlag.Name), new __Usual(oFlag) }));
            }

            oLogFieldRestrictionCB = new GUIElementComboBox((__Usual)aLogFieldRestrictions, (__Usual)4, __Usual._NIL, __Usual._NIL, (__Usual)false);
            oLogFieldRestrictionCB.DefaultVal = (__Usual)Language.GetLang("LANG_ANY");
            oDraw.Add(new __Usual(oLogFieldRestrictionCB));
            if (dynFlagCnt > 0u)
            {
                oDynGroupElemsCB = new GUIElementComboBox(
                    (__Usual)new __Array(new __Usual[] {
                        (__Usual)new __Array(new __Usual[] { (__Usual)Language.GetLang("LANG_ANY"), __Usual._NIL }) }),
                    (__Usual)4, __Usual._NIL, __Usual._NIL, (__Usual)false);
                oDynGroupElemsCB.DefaultVal = (__Usual)Language.GetLang("LANG_ANY");
                oDraw.Add(new __Usual(oDynGroupElemsCB));
            }
        }

        Lib.ShowNormalCursor();

        oDraw.Draw(new __Usual(oWin), new __Usual(new VO.Point((__Usual)nX, (__Usual)nY)));

        // Stays disabled until a flag is selected in the restriction combo.
        if (!RT.Empty((object)oDynGroupElemsCB))
        {
            oDynGroupElemsCB.Disable();
        }

        // The log-type control is always listed; the restriction control is added only when it was
        // built.
        aCBControlsToGetEventsFrom = (__Usual)new __Array(new __Usual[] { new __Usual(oLogTypeCB.Control) });

        if (!RT.Empty((object)oLogFieldRestrictionCB))
        {
            RT.AAdd((__Array)__Usual.ToObject(aCBControlsToGetEventsFrom), new __Usual(oLogFieldRestrictionCB.Control));
        }

        // Kept so the next Draw can Hide this panel before rebuilding.
        oBorder = oDraw.GroupBorder;
        aElements = oDraw.GUIElements;
    }



    /// <summary>
    /// With one log chosen, only that manager appends its records, called with true; otherwise
    /// every log appends with false. Each call gets the current filter flags and fills the shared
    /// aRecords.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public override __Array GetLogs(params __Usual[] args)
    {
        uint i, cnt;
        __Array aRecords = new __Array(new __Usual[0]);
        if (RT.IsInstanceOfUsual(oLogTypeCB.Value, "LogRecordManager"))
        {
            ((LogRecordManager)__Usual.ToObject(oLogTypeCB.Value)).AppendLog(true,
                LogFilterOnActionSet, LogFilterOnFieldSet, LogFilterOnDynamicFlagSet,
                aRecords);
        }
        else
        {
            for (cnt = RT.ALen(aLogs), i = 1u; i <= cnt; i++)
            {
                ((LogRecordManager)__Usual.ToObject(aLogs[(int)i - 1])).AppendLog(false,
                    LogFilterOnActionSet, LogFilterOnFieldSet, LogFilterOnDynamicFlagSet, aRecords);
            }
        }

        return aRecords;
    }




    /// <summary>
    /// Adds nothing when no filter is set; action choices become an action condition, and flags are
    /// handled by _GetDynRestriction.
    /// </summary>
    public override void GetRestriction(SearchViewWindowResult oRestriction)
    {
        string cSQL = "";


        if (!LogFilterSet)
        {
            return;
        }

        if (LogFilterOnActionSet)
        {
            // Example: {"update","name"} gives "action = ? AND field = ?" with arguments
            // {"update","name"}; {"update",""} gives "action = ?" with {"update"}.
            __Array aArgs = new __Array(new __Usual[] { ((IIndexer)oLogFieldRestrictionCB.Value)[0] });

            cSQL = "action = ?";
            if (LogFilterOnFieldSet)
            {
                cSQL += " AND field = ?";
                RT.AAdd(aArgs, ((IIndexer)oLogFieldRestrictionCB.Value)[1]);
            }

            oRestriction.AddWhereCondition("AND", cSQL, aArgs,
                Language.GetLang("LANG_ACTION"), Language.GetLang("LANG_SEARCH_EQUALS"), RT.AsString((__Usual)BuildRestrictionText()));
        }
        else if (LogFilterOnDynamicFlagSet)
        {
            _GetDynRestriction(oRestriction);
        }
        else
        {
            // Reached when the value is non-empty and not the any text, yet neither an array nor a
            // FlagCache.
            Lib.DebugOutput((__Usual)"ERROR -unknown type not doing restriction", oLogFieldRestrictionCB.Value);
        }
    }

    /// <summary>
    /// Called by GetRestriction only after LogFilterOnActionSet, so the value is an action array;
    /// the result is the action, plus " - field" when a field is present.
    /// </summary>
    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual string BuildRestrictionText(params __Usual[] args)
    {
        string cRetVal = "";

        cRetVal = (string)((IIndexer)oLogFieldRestrictionCB.Value)[0];

        if (RT.ALen((__Array)__Usual.ToObject(oLogFieldRestrictionCB.Value)) > 1u &&
            __Usual.__InexactNotEquals(((IIndexer)oLogFieldRestrictionCB.Value)[1], ""))
        {
            cRetVal = (string)((__Usual)cRetVal + ((__Usual)" - " + ((IIndexer)oLogFieldRestrictionCB.Value)[1]));
        }

        return cRetVal;
    }


    /// <summary>
    /// Selects the first choice whose value is a two-element array with this field, matching on the
    /// field only and ignoring the action. Returns false when the combo is missing, the argument is
    /// empty, or nothing matches.
    /// </summary>
    public virtual bool SetLogFieldRestriction(string cFieldRestriction)
    {
        uint i, cnt;
        if (RT.Empty((object)oLogFieldRestrictionCB) || RT.Empty(cFieldRestriction))
        {
            return false;
        }

        for (cnt = RT.ALen(aLogFieldRestrictions), i = 1u; i <= cnt; i++)
        {
            if (!RT.Empty(aLogFieldRestrictions[(int)i - 1]) && RT.IsArray(aLogFieldRestrictions[(int)i - 1]))
            {
                __Array aHelp = (__Array)__Usual.ToObject(aLogFieldRestrictions[(int)i - 1]);
                if (RT.ALen(aHelp) == 2u && RT.IsArray(aHelp[1]) && RT.ALen((__Array)__Usual.ToObject(aHelp[1])) == 2u &&
                    ((IIndexer)aHelp[1])[1] == (__Usual)cFieldRestriction)
                {
                    oLogFieldRestrictionCB.Value = aHelp[1];
                    return true;
                }
            }
        }

        return false;
    }
}
