using Infrastructure.ORM;

namespace Domain
{
    /// <summary>
    /// A kind of classification (a code list) that articles or systems are classified by, e.g. the
    /// article classification that gives article numbers or a status list.
    /// </summary>
    public class ClassificationType : DbParametricItem
    {
        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary> Articles (items) are classified by this type. </summary>
        public bool IsItemClassification { get; set; }

        /// <summary> The type classifies systems rather than components. </summary>
        public bool IsSystemClassification { get; set; }

        /// <summary> The codes of this type make up the numbers of the items classified by it. </summary>
        public bool IsNumberGiving { get; set; }

        /// <summary> The codes of this type are statuses of the item. </summary>
        public bool IsStatus { get; set; }

        /// <summary> The number-giving item classification of components. </summary>
        public bool IsItemNumberGivingClassification => IsItemClassification && IsNumberGiving && !IsSystemClassification;

        /// <summary> The number-giving item classification of systems. </summary>
        public bool IsItemSystemNumberGivingClassification => IsItemClassification && IsNumberGiving && IsSystemClassification;
    }
}
