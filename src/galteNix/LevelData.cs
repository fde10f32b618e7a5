/*
 * Holds one row of the level hierarchy: its ID, its parent ID (-1 at top level) and its view type,
 * with a null view type stored as an empty string.
 */
using global::XSharp;
using Torvoza.Galtenix.Classes;

public class LevelData
{
    private int nLevelID;
    private int nParentLevelID;
    private string cViewType;

    public virtual int LevelID
    {
        get { return nLevelID; }
    }

    public virtual int ParentLevelID
    {
        get { return nParentLevelID; }
    }

    public virtual string ViewType
    {
        get { return cViewType; }
    }

    public LevelData(int nLevelID, int nParentLevelID, string cViewType) : base()
    {
        cViewType = cViewType ?? "";

        this.nLevelID = nLevelID;
        this.nParentLevelID = nParentLevelID;
        this.cViewType = cViewType;
    }
}
