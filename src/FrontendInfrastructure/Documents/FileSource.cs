namespace Frontend.Infrastructure.Documents
{
    /// <summary>
    /// The kinds of file table the document service keeps documents in; an upload names its kind
    /// by the member's name (FileMeta.DatabaseSource, e.g. "TDB_FILE").
    /// </summary>
    public enum FileSource
    {
        AGREEMENT_FILE,
        ARTICLE_FILE,
        OCCURENCE_FILE,
        OFFERED_ARTICLE_FILE,
        SYSTEM_DOCUMENT,
        ROOM_SHEET,
        ROOM_LEVEL_SHEET,
        PROJECT_FILE,
        RESPONSIBILITY_FILE,
        ROOM_TEMPLATE_SHEET,
        OFFER_FILE,
        ORDER_FILE,
        TENDER_FILE,
        TENDERGROUP_FILE,
        TDB_FILE
    }
}
