using System.Collections.Generic;
using System.Linq;
using Languages;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using XSharp;
using XSharp.RT;

/// <summary>
/// Describes a classification type in item classification. The classification type contains information
/// for all available entries of the given type.
/// </summary>
public class ClassificationTypeInfo
{
    private int nTypeID;
    private Dictionary<string, int> oEntries;   // Key: Entry name, value: Entry ID

    public virtual int TypeId
    {
        get { return nTypeID; }
    }

    public virtual Dictionary<string, int> Entries
    {
        get { return oEntries; }
    }

    public ClassificationTypeInfo(int nTypeId)
    {
        this.nTypeID = nTypeId;
        oEntries = new Dictionary<string, int>();
    }
}

/// <summary>
/// Entry for a item classification. This describes the information for an item's
/// classification of a given type. If no type is set in the ClassificationEntryId, no classification has been
/// set for this article and classification type.
/// 
/// When you set the ClassificationEntryId to a new value, the data is set as changed, 
/// but is not saved until Save() is called.
/// 
/// To indicate that a classification has to be created, you have to set the indicator lNewEntry to true. If no
/// entry exists for the ArticleId and ClassificationTypeId, a new one will be added when saving
/// </summary>
public class ItemClassificationEntryData
{
    /// <summary>
    /// NewEntry takes precedence over Deleted, and Deleted over HasChanged, when Save picks the
    /// statement to write.
    /// </summary>
    private int nArticleId;
    private int nClassificationEntryId;
    private int nClassificationTypeId;
    private string cItemNumber;
    private bool lNewEntry;
    private bool lDeleted;
    private bool lHasChanged;

    public virtual int ArticleId
    {
        get { return nArticleId; }
    }

    public virtual int ClassificationEntryId
    {
        get { return nClassificationEntryId; }
        // The change flag is set only for a different value, so assigning the current ID triggers
        // no UPDATE.
        set
        {
            var nNewValue = value;
            if (nClassificationEntryId != nNewValue)
            {
                this.nClassificationEntryId = nNewValue;
                lHasChanged = true;
            }
        }
    }

    public virtual int ClassificationTypeId
    {
        get { return nClassificationTypeId; }
    }

    public virtual string ItemNumber
    {
        get { return cItemNumber; }
    }

    public virtual bool NewEntry
    {
        get { return lNewEntry; }
        set
        {
            this.lNewEntry = value;
        }
    }

    public virtual bool Deleted
    {
        get { return lDeleted; }
        set
        {
            this.lDeleted = value;
        }
    }

    public virtual bool HasChanged => lHasChanged;

    /// <summary>
    /// Leaves the entry ID at 0, meaning no classification has been set yet.
    /// </summary>
    public ItemClassificationEntryData(int nArticleId, int nClassificationTypeId, string cItemNumber) : base()
    {
        cItemNumber = cItemNumber ?? "";
        this.nArticleId = nArticleId;
        this.nClassificationTypeId = nClassificationTypeId;
        this.cItemNumber = cItemNumber;
    }

    public ItemClassificationEntryData(int nArticleId, int nClassificationEntryId, int nClassificationTypeId, string cItemNumber) : base()
    {
        cItemNumber = cItemNumber ?? "";
        this.nArticleId = nArticleId;
        this.nClassificationEntryId = nClassificationEntryId;
        this.nClassificationTypeId = nClassificationTypeId;
        this.cItemNumber = cItemNumber;
    }
}

public class ItemClassificationEntryDataImporter
{
    private IList<ItemClassificationEntryData> oEntryDataList;

    public ItemClassificationEntryDataImporter(params __Usual[] uParams)
        : base()
    {
        oEntryDataList = new List<ItemClassificationEntryData>();
    }

    public virtual void AddEntryData(ItemClassificationEntryData oEntryData)
    {
        oEntryDataList.Add(oEntryData);
    }

    /// <summary>
    /// All inserts, deletes and updates go to the database as one multi-statement query, so the
    /// parameter order must follow the statement order. Entries stay in the list after saving, so a
    /// second call would write them again.
    /// </summary>
    public virtual void Save(Project oProject, MsgLoggerShowsMessagesBase oLogger)
    {
        // Returns without a query for an empty list or when no entry is new, deleted or changed.
        if (!oEntryDataList.Any())
            return;

        var cQuery = "";
        var aParams = new __Array();

        foreach (var oEntryData in oEntryDataList)
        {
            if (oEntryData.NewEntry)
            {
                cQuery += "INSERT INTO article_classification (article_id, classification_entry_id, classification_type_id) VALUES (?, ?, ?); ";
                Functions.AAdd(aParams, oEntryData.ArticleId);
                Functions.AAdd(aParams, oEntryData.ClassificationEntryId);
                Functions.AAdd(aParams, oEntryData.ClassificationTypeId);
            }
            else if (oEntryData.Deleted)
            {
                // Deletes by article and type alone, removing any entry of that classification
                // type for the article.
                cQuery += "DELETE FROM article_classification WHERE article_id = ? AND classification_type_id = ?; ";
                Functions.AAdd(aParams, oEntryData.ArticleId);
                Functions.AAdd(aParams, oEntryData.ClassificationTypeId);
            }
            else if (oEntryData.HasChanged)
            {
                cQuery += "UPDATE article_classification SET classification_entry_id = ? WHERE article_id = ? AND classification_type_id = ?; ";
                Functions.AAdd(aParams, oEntryData.ClassificationEntryId);
                Functions.AAdd(aParams, oEntryData.ArticleId);
                Functions.AAdd(aParams, oEntryData.ClassificationTypeId);
            }
        }

        if (Functions.Empty(cQuery))
            return;

        var oRes = new SQLQuery(cQuery, aParams, false);
        if (!oRes.Success)
        {
            // The error names only the first entry's item number, even though the batch may cover
            // several items.
            oLogger.LogErr(string.Format(Language.GetLang("LANG_FAILED_TO_SAVE_ITEM_CLASSIFICATION_ENTRIES"), oEntryDataList[0].ItemNumber));
            oRes.Close();
            return;
        }

        oRes.Close();
        // Flags the logger's current row as affected only after the batch succeeded.
        oLogger.CurrentRowAffected = true;
    }
}
