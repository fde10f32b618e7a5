/*
 * Extends Article for import. An ImportArticle is created as new with a level id, receives a run
 * number, and Save inserts it as a single article row. Save clears lNew after its first attempt,
 * so later calls return true without writing anything.
 */
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    /// <summary>
    /// Extended Article class used for import
    /// </summary>
    public class ImportArticle : Article
    {
        #region data

        protected string cRunno;

        #endregion

        #region access and assign

        public virtual string Runno
        {
            // Write-only. Save writes this value into the "no" column.
            set { this.cRunno = value; }
        }

        #endregion

        #region constructor

        public ImportArticle(int nId, Project oProject, int nLevelId) : base(nId, oProject, null, false)
        {
            // The run number starts as an empty string rather than null, for the insert.
            cRunno = cRunno ?? "";
            nArticleFuncLevelID = nLevelId;
            lNew = true;
        } // ImportArticle

        #endregion

        #region other methods

        public override bool Save()
        {
            __Array aValues;
            __Array aChanged;
            object oResult;

            if (!lNew)
            {
                return true;
            }

            // The 13 values must keep the order of the column list in the INSERT; the run number
            // comes last and fills "no".
            aValues = new __Array(new __Usual[] {
                                    nID,
                                    nArticleFuncLevelID,
                                    lToBeDrawn,
                                    nPrice,
                                    cName,
                                    cPriceComment,
                                    cPriceReference,
                                    cResponsibility,
                                    cBudgetGroup,
                                    lBIP,
                                    cNote,
                                    _BimID,
                                    cRunno
                                    });

            // One flag per value, in the same positions as aValues.
            aChanged = new __Array(new __Usual[] {
                                    false,false,false,false,true,true,true,true,true,true,true,true,true
                                    });

            oResult = new SQLQuery("INSERT INTO article(article_id, level_id, to_be_drawn, price, name, price_comment, price_reference, responsibility, budget_group, bip, spesification_note, bim_id, no) " +
                                    "VALUES(?,?,?,?,?,?,?,?,?,?,?,?,?)", aValues, aChanged);
            var lOk = ((Library.QueryLegacyResult)oResult).Success;
            ((Library.QueryLegacyResult)oResult).Close();

            // lNew is cleared whatever the result, so the returned lOk is the only sign that the
            // insert failed.
            lNew = false;
            return lOk;
        } // Save

        #endregion
    } // ImportArticle
}
