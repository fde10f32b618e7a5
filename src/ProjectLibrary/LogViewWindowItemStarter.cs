/*
 * Opens a LogViewWindowItem for a project, a log type and an entity. Each Start overload stores
 * these in fields. BuildWindow, passed to VulcanDialogService.ShowDialog as a factory, builds the
 * window from those fields and ignores its own parameters. Neither overload shows the dialog when
 * the room manager has no LevelNames; an information box appears instead.
 */
using System;
using System.Collections.Generic;
using Desktop.Common.Dialogs.Legacy;
using VO;
using XSharp;
using static XSharp.RT.Functions;
using Torvoza.Galtenix.ViewModel.LogDialog;
using Torvoza.Galtenix.Classes;
using static VOWin32APILibrary.Functions;


public class LogViewWindowItemStarter
{
    protected Project oProject;
    protected string oLogType = "";
    protected object oEntity;
    public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer , IEnumerable<object> oDialogParams)
	{
		return new LogViewWindowItem(oParentPointer , oProject , oLogType , oEntity);
    }

    public virtual void Start(Project oProject , string oLogType , int nEntityId)
	{
		this.oProject = oProject;
		this.oLogType = oLogType;

		// The log type picks the entity class loaded by id. An unknown type gives null, and an id
		// of zero or less leaves oEntity as it was from any earlier call.
		if (nEntityId > 0)
		{
			if (oLogType == "ENUM_LOG_VIEW_TYPE_ARTICLE")
			{
				this.oEntity = new Article(nEntityId , this.oProject , null , true);
			}
			else if (oLogType == "ENUM_LOG_VIEW_TYPE_STANDARD_ROOM")
			{
				this.oEntity = new StandardRoom(nEntityId , this.oProject);
			}
			else if (oLogType == "ENUM_LOG_VIEW_TYPE_ROOM")
			{
				this.oEntity = new Room(nEntityId , this.oProject);
			}
			else
			{
				this.oEntity = null;
            }
		}

		if (Empty(IVarGet(oProject.RoomManager , "LevelNames")))
		{
			Library_XSharp.Functions.InformationBox(Languages.Language.GetLang("LANG_NO_LEVELS_DEFINED") , Languages.Language.GetLang("LANG_NO_LEVELS_DEFINED_TEXT"));
			return;
		}
		VulcanDialogService.ShowDialog(BuildWindow);
    }
    public virtual void Start(Project oProject , string oLogType , object oEntity)
	{
		this.oProject = oProject;
		this.oLogType = oLogType;
		this.oEntity = oEntity;
		if (Empty(IVarGet(oProject.RoomManager , "LevelNames")))
		{
			Library_XSharp.Functions.InformationBox(Languages.Language.GetLang("LANG_NO_LEVELS_DEFINED") , Languages.Language.GetLang("LANG_NO_LEVELS_DEFINED_TEXT"));
			return;
		}
		VulcanDialogService.ShowDialog(BuildWindow);
	}
}
