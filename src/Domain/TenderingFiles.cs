namespace Domain
{
    /// <summary>A file attached to an agreement (table agreement_file).</summary>
    public class AgreementFile : FileMeta
    {
    }

    /// <summary>A file attached to an offer (table offer_file).</summary>
    public class OfferFile : FileMeta
    {
    }

    /// <summary>A file attached to an order (table order_file).</summary>
    public class OrderFile : FileMeta
    {
    }

    /// <summary>A file attached to a tender (table tender_file).</summary>
    public class TenderFile : FileMeta
    {
    }

    /// <summary>A file attached to a tender group (table tendergroup_file).</summary>
    public class TenderGroupFile : FileMeta
    {
    }
}
