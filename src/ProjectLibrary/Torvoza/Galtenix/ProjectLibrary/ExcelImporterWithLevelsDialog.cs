using System;
using XSharp;
using Languages;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.ProjectLibrary
{
	/// <summary>
	/// Import base in which each row's leading columns name a path of levels under oTopLevel. Items
	/// are meant to go to oCurrentLevel.
	/// </summary>
	public abstract class ExcelImporterWithLevelsDialog : ExcelUpdaterDialog
	{
		protected __Array aLevelAttribs;
		protected ImportAttribute oRoomQuantityAttrib;
		protected __Array aCurrentLevels;
		protected LevelItem oCurrentLevel;
		protected LevelItem oLastValidLevel;
		protected LevelItem oTopLevel;
		protected LevelItemFactory oLevelFactory;
		protected int nCurrentId;

		protected string cErrMsgUnableToAddLevelBecauseHasItems = "Level has items - unable to create level";

		public ExcelImporterWithLevelsDialog(IntPtr oOwner, Project oProject) : base(oOwner, oProject, true)
		{
		}

		/// <summary>
		/// Adds a pair of attributes per level name: number at the even index and name at the odd
		/// index. Only the first level's pair is mandatory.
		/// </summary>
		public virtual void _AddLevelAttribs(__Array aLevelNames)
		{
			uint uI, uCount;
			ImportAttribute oCNoAttrib;
			ImportAttribute oNameAttrib;
			aLevelAttribs = new __Array(new __Usual[0]);

			uCount = ALen(aLevelNames);
			for (uI = 1; uI <= uCount; uI++)
			{
				oCNoAttrib = new CustomImportAttribute((string)(aLevelNames[(int)uI - 1] + " (" + Language.GetLang("LANG_NO") + ")"), oProject);
				oNameAttrib = new CustomImportAttribute((string)(aLevelNames[(int)uI - 1] + " (" + Language.GetLang("LANG_NAME") + ")"), oProject);

				if (uI == 1) // Mandatory Top Level
				{
					oCNoAttrib.IsMandatory = true;
					oNameAttrib.IsMandatory = true;
				}

				AAdd(aLevelAttribs, oCNoAttrib);
				AAdd(aLevelAttribs, oNameAttrib);

				// The same attribute objects also go into aCustomAttributes, so setting them there
				// also affects aLevelAttribs.
				AAdd(aCustomAttributes, oCNoAttrib);
				AAdd(aCustomAttributes, oNameAttrib);
			}

			// Holds one slot per level, the level last matched or created at that depth, so later
			// depths can find their parent.
			aCurrentLevels = ArrayNew(uCount);
		}

		public virtual bool _ReadCurrentId(string cSequenceName)
		{
			SQLQuery oSQLQuery;

			// Reads the next value of the sequence into nCurrentId. _SetCurrentId later writes
			// nCurrentId back.
			oSQLQuery = new SQLQuery("SELECT nextval(?)", new __Array(new __Usual[] { cSequenceName }));
			if (!oSQLQuery.Success)
			{
				oSQLQuery.Close();
				return false;
			}

			nCurrentId = (int)oSQLQuery.FieldGet(1);
			oSQLQuery.Close();
			return true;
		}

		public virtual bool _ReadLevels(__Array aRowData)
		{
			uint uI;
			string cNo;
			uint uNoOflevels, uChildrenCount;
			LevelItem oLevel;
			LevelItem oAddNew;
			string cName = "";
			ImportAttribute oAttrib;
			int nPos;
			cNo = "";

			uNoOflevels = ALen(aLevelAttribs);

			// Any levels specified?
			uChildrenCount = 0;
			// Steps over number and name pairs. uChildrenCount is the one-based depth of the pair.
			for (uI = 1; uI <= uNoOflevels; uI++)
			{
				if (uI % 2 == 1) // only check every other attribute starting stating as 1
				{
					uChildrenCount += 1;

					// Level No / Number
					oAttrib = (ImportAttribute)__Usual.ToObject(aLevelAttribs[(int)uI - 1]);
					if (!oAttrib.IncludeInImport)
					{
						// Stops at the first excluded number column. _ValidateImportAttributes
						// rejects included columns after an excluded one.
						break;
					}
					cNo = FromExcelToString(aRowData[oAttrib.DataColInRow - 1]);

					// Level Name / Description
					oAttrib = (ImportAttribute)__Usual.ToObject(aLevelAttribs[(int)uI]);
					if (!oAttrib.IncludeInImport)
					{
						cName = "";
					}
					else
					{
						cName = FromExcelToString(aRowData[oAttrib.DataColInRow - 1]);
					}

					// No no -> no level
					if (!Empty(cNo))
					{
						if (uChildrenCount == 1)
						{
							oLevel = oTopLevel;
						}
						else
						{
							// The parent is the level stored for the previous depth by this row or
							// an earlier row.
							oLevel = (LevelItem)__Usual.ToObject(aCurrentLevels[(int)uChildrenCount - 2]);
							if (Empty(oLevel))
							{
								oLogger.LogErr("Unable to find all parent levels - aborting");
								return false;
							}
						}

						nPos = 0;
						uint uChildCount = ALen(oLevel.Children);
						for (uint uJ = 1; uJ <= uChildCount; uJ++)
						{
							// Existing children are matched by Number without regard to case.
							if (((string)IVarGet(__Usual.ToObject(oLevel.Children[(int)uJ - 1]), "Number")).ToUpper() == cNo.ToUpper())
							{
								nPos = (int)uJ;
								break;
							}
						}

						if (nPos > 0) // Level exists
						{
							oAddNew = (LevelItem)__Usual.ToObject(oLevel.Children[nPos - 1]);
						}
						else // level does not exist
						{
							// First check that no items has been added to this level

							// We can only create new levels if there are no items in a level, because
							// the items unly belong to the last level that was included in the import.
							// Creation of new levels in the middle of a tree would require renumbering
							// of all items

							// Can only add children to flag 0!
							if (oLevel.NoMembers > 0)
							{
								oLogger.LogErr(cErrMsgUnableToAddLevelBecauseHasItems);

								// Do not exit here, but set current level to nil to avoid adding items to the wrong level in the tree
								// This may be confusing since level will continue to appear unchanged throughout the import
								oCurrentLevel = null;
								// Returns true so the import goes on, but with oCurrentLevel set
								// to null, so this row's items get no level.
								return true;
							}

							// A new level is created only when the parent has no items, and it is
							// saved before being attached to the parent.
							oAddNew = oLevelFactory.CreateChild(oLevel, oProject, 0);

							if (Empty(oAddNew))
							{
								oLogger.LogErr("Unable to create level - aborting");
								return false;
							}

							oAddNew.Name = cName;

							// Check that the class has a Number property/assignment in case
							// it is something else than a plain LevelItem
							if (IsAssign(oAddNew, "NUMBER"))
							{
								IVarPut(oAddNew, "NUMBER", cNo);
							}

							if (!oAddNew.Save())
							{
								return false;
							}

							oLevel.AppendChild(oAddNew);
						}

						aCurrentLevels[(int)uChildrenCount - 1] = oAddNew;
						oCurrentLevel = oAddNew;
						oLastValidLevel = oAddNew;
					}
				}
			}

			// The current level is the deepest level found in this row. If the row gave no number,
			// it falls back to the last valid level from earlier rows.
			oCurrentLevel = oLastValidLevel;

			return true;
		}

		public virtual bool _SetCurrentId(string cSequenceName)
		{
			SQLQuery oSQLQuery;

			// Writes nCurrentId back to the named sequence, for example after ids have been
			// assigned locally during the import.
			oSQLQuery = new SQLQuery("SELECT setval(?,?)", new __Array(new __Usual[] { cSequenceName, nCurrentId }));
			if (!oSQLQuery.Success)
			{
				oSQLQuery.Close();
				return false;
			}

			oSQLQuery.Close();
			return true;
		}

		/// <summary>
		/// Marks an error on every excluded level attribute that comes before an included one. The
		/// marked list is reset after each such error, so each gap is marked once.
		/// </summary>
		public override bool _ValidateImportAttributes(__Array aAttribs)
		{
			bool lRetVal = base._ValidateImportAttributes(aAttribs);
			bool lValidateOk = true;
			uint uI, uCount, uJ, uCount2;
			ImportAttribute oAttrib;
			__Array aLevelAttribs2;

			aLevelAttribs2 = new __Array(new __Usual[0]);
			uCount = ALen(aLevelAttribs);
			for (uI = 1; uI <= uCount; uI++)
			{
				oAttrib = (ImportAttribute)__Usual.ToObject(aLevelAttribs[(int)uI - 1]);
				if (!oAttrib.IncludeInImport)
				{
					AAdd(aLevelAttribs2, oAttrib);
				}
				else if (!Empty(aLevelAttribs2)) // Found an Attribute that is included in the import, and previous levels are excluded => error.
				{
					uCount2 = ALen(aLevelAttribs2);
					for (uJ = 1; uJ <= uCount2; uJ++)
					{
						oAttrib = (ImportAttribute)__Usual.ToObject(aLevelAttribs2[(int)uJ - 1]);
						oAttrib.MarkError();
					}
					lValidateOk = false;
					aLevelAttribs2 = new __Array(new __Usual[0]);
				}
			}

			return lRetVal && lValidateOk;
		}
	}
}
