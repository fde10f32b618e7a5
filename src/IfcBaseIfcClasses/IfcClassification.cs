using System;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>An identification of a particular system of table of content items, or classification. It is a catalogue of an established system of classification, which provides the information required to determine the meaning of each reference value. Each classification references a classification source organization, which is responsible for establishing the meaning of the reference value provided to identify a thing.
    /// </para>
    /// <para>Classification is one technique used in information modeling to aid navigation within large collections of information. A classification provides the navigation structure by establishing a method for referring to collections of information within the model (via classification references). A table of content entry is a record of information about a particular subject. A particular entry is picked out from the table of content using classification references (see IfcClasificationReference). The table of content, may actually be one of several - in that case the classification may provide merely the top level of a multi-level hierarchical classification system, with classification references (see IfcClassificationReference) providing the navigation within the sub-systems below the top-level classification.
    /// </para>
    /// <para>Classifications have an administrating organization (see Source attribute), that manages the list of unique values to be used within the classification reference of the classification.
    /// </para>
    /// <para>Since classifications may apply to different objects, e.g. elements (individuals or groups by type), materials, resources, or constraints, individual classification may map their elements onto one of these specific classification:
    /// </para>
    /// ifcClassification: <list type="bullet">
    /// <item>
    /// Artifacts
    /// </item>
    /// <item>
    /// Building Elements
    /// </item>
    /// </list>
    /// ifcClassificationReference: <list type="bullet">
    /// <item>
    /// Elements by type
    /// </item>
    /// <item>
    /// Materials
    /// </item></list>
    /// Each classification has an organizational source, which is responsible for maintaining the lists of unique classification reference values used to create the indexs into the classification. Since the classification will be administrated by the maintaining organizations, either a simple "name" about the classification source, or a link to the URL of the organization can be provided.
    /// <dl>
    /// <dt>Source</dt>
    /// <dd>
    /// <p>
    /// The organization that maintains the table of content. If not given, the Specification attribute would be provided. If both the Source and the Specification references are not given, then the reference is taken from the context.
    /// </p>
    /// </dd>
    /// <dt>Edition</dt>
    /// <dd>
    /// <p>
    /// The edition of the classification.
    /// </p>
    /// </dd>
    /// <dt>EditionDate</dt>
    /// <dd>
    /// <p>
    /// The date in which the edition was published.
    /// </p>
    /// </dd>
    /// <dt>Name</dt>
    /// <dd>
    /// <p>
    /// The designation of the classification system used for the classification reference.
    /// </p>
    /// </dd>
    /// <dt>Description</dt>
    /// <dd>
    /// <p>
    /// Additional description related to the classification system.
    /// </p>
    /// </dd>
    /// <dt>Specification</dt>
    /// <dd>
    /// <p>
    /// The URL of the organization that maintains the classification. If not given, the Source attribute must be provided. If both the Source and the Specification references are not given, then the reference is taken from the context.
    /// </p>
    /// </dd>
    /// <dt>ReferenceTokens</dt>
    /// <dd>
    /// <p>
    /// Tokens used to form valid reference values for the given classification.
    /// </p>
    /// </dd>
    /// <dt>ClassificationForObjects</dt>
    /// <dd>
    /// <p>
    /// Inverse relationship to the classification users.
    /// </p>
    /// </dd>
    /// <dt>HasReferences</dt>
    /// <dd>
    /// <p>
    /// Inverse relationship to the classification reference entities that use this classification to establish identification.
    /// </p>
    /// </dd>
    /// </dl>
    /// </summary>
    public class IfcClassification : IfcExternalInformation, IfcClassificationReferenceSelect, ISelectClass, IInstance, IfcClassificationSelect
    {
        /// <summary>
        /// Holds a handle to an aggregate in the store, not its items. The getter resolves it
        /// through ObjectStore every time.
        /// </summary>
        private Aggregate<IfcIdentifier> aggReferenceTokens;
        /// <summary>
        /// Inverse link filled only from the data row. No setter exists, so the other side of the
        /// relationship owns it.
        /// </summary>
        private Aggregate<IfcRelAssociatesClassification> invAggClassificationForObjects;
        /// <summary>
        /// Another inverse link. It has no setter and is filled only by LoadValues.
        /// </summary>
        private Aggregate<IfcClassificationReference> invAggHasReferences;
        /// <summary>The organization that maintains the table of content. If not given, the Specification attribute would be provided. If both the Source and the Specification references are not given, then the reference is taken from the context.
        /// </summary>
        /// <value>Attribute Type: IfcLabel OPTIONAL</value>
        public IfcLabel Source
        {
            // A missing Source comes back as a null string converted to IfcLabel.
            get { return (IfcLabel)((string)Attributes["Source"]); }
            set { SetAttribute("Source", (string)value); }
        }

        /// <summary>The edition of the classification.
        /// </summary>
        /// <value>Attribute Type: IfcLabel OPTIONAL</value>
        public IfcLabel Edition
        {
            get { return (IfcLabel)((string)Attributes["Edition"]); }
            set { SetAttribute("Edition", (string)value); }
        }

        /// <summary>The date in which the edition was published.
        /// </summary>
        /// <value>Attribute Type: IfcDate OPTIONAL</value>
        public IfcDate EditionDate
        {
            get { return (IfcDate)((string)Attributes["EditionDate"]); }
            set { SetAttribute("EditionDate", (string)value); }
        }

        /// <summary>The designation of the classification system used for the classification reference.
        /// </summary>
        /// <value>Attribute Type: IfcLabel</value>
        public IfcLabel Name
        {
            get { return (IfcLabel)((string)Attributes["Name"]); }
            set { SetAttribute("Name", (string)value); }
        }

        /// <summary>Additional description related to the classification system.
        /// </summary>
        /// <value>Attribute Type: IfcText OPTIONAL</value>
        public IfcText Description
        {
            get { return (IfcText)((string)Attributes["Description"]); }
            set { SetAttribute("Description", (string)value); }
        }

        /// <summary>The URL of the organization that maintains the classification. If not given, the Source attribute must be provided. If both the Source and the Specification references are not given, then the reference is taken from the context.
        /// </summary>
        /// <value>Attribute Type: IfcURIReference OPTIONAL</value>
        public IfcURIReference Specification
        {
            get { return (IfcURIReference)((string)Attributes["Specification"]); }
            set { SetAttribute("Specification", (string)value); }
        }

        /// <summary>Tokens used to form valid reference values for the given classification.
        /// </summary>
        /// <value>Attribute Type: SET [0:?] OF IfcIdentifier OPTIONAL</value>
        public Aggregate<IfcIdentifier> ReferenceTokens
        {
            get
            {
                // Loads the row first, so an instance that has not been loaded does not report
                // null only because its fields are still empty.
                EnsureLoaded();
                // Null means the row had no aggregate id, not an empty set.
                if (aggReferenceTokens == null) return null;
                return ObjectStore.Get<Aggregate<IfcIdentifier>>(aggReferenceTokens);
            }
            set
            {
                // The store is written before the field, so if SetAggregateAttribute throws, the
                // cached handle still points at the old value.
                ObjectStore.SetAggregateAttribute<IfcIdentifier>(this,"ReferenceTokens",value);
                aggReferenceTokens = value;
            }
        }

        /// <summary>Inverse relationship to the classification users.
        /// </summary>
        /// <value>Attribute Type: SET [0:?] OF IfcRelAssociatesClassification</value>
        /// <remarks>
        /// <list type="bullet">
        /// <item>
        /// Inverse relationship from IfcRelAssociatesClassification.RelatedClassifications to this Classification.
        /// </item>
        /// </list>
        /// </remarks>
        public Aggregate<IfcRelAssociatesClassification> ClassificationForObjects
        {
            get
            {
                // The inverse is only known after loading; a null here means the row carried no
                // id.
                EnsureLoaded();
                if (invAggClassificationForObjects == null) return null;
                return ObjectStore.Get<Aggregate<IfcRelAssociatesClassification>>(invAggClassificationForObjects);
            }
        }

        /// <summary>Inverse relationship to the classification reference entities that use this classification to establish identification.
        /// </summary>
        /// <value>Attribute Type: SET [0:?] OF IfcClassificationReference</value>
        /// <remarks>
        /// <list type="bullet">
        /// <item>
        /// Inverse relationship from IfcClassificationReference to this IfcClassification, all classification references use this classification to establish identification.
        /// </item>
        /// </list>
        /// </remarks>
        public Aggregate<IfcClassificationReference> HasReferences
        {
            get
            {
                // Loads first, then resolves the stored handle against the object store.
                EnsureLoaded();
                if (invAggHasReferences == null) return null;
                return ObjectStore.Get<Aggregate<IfcClassificationReference>>(invAggHasReferences);
            }
        }

        /// <summary>
        /// Fills the cached handles from one stored row, after the base class has read its own
        /// columns.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            // The base class reads the inherited columns first.
            base.LoadValues(row);
            DataColumnCollection cols=row.Table.Columns;
            long? ReferenceTokens_val=null;
            // Older or narrower tables may not have the column; a missing column is treated like a
            // null id.
            if(cols.Contains("ReferenceTokens")){
                ReferenceTokens_val=row.Field<long?>("ReferenceTokens");
            }
            // A null id leaves the field as it was, so it stays null on a first load.
            if(ReferenceTokens_val.HasValue){
                aggReferenceTokens=ObjectStore.Get<Aggregate<IfcIdentifier>>(ReferenceTokens_val.Value);
            }
            // Same pattern for the inverse link: check the column, then read the nullable id.
            long? ClassificationForObjects_val=null;
            if(cols.Contains("ClassificationForObjects")){
                ClassificationForObjects_val=row.Field<long?>("ClassificationForObjects");
            }
            if(ClassificationForObjects_val.HasValue){
                invAggClassificationForObjects=ObjectStore.Get<Aggregate<IfcRelAssociatesClassification>>(ClassificationForObjects_val.Value);
            }
            long? HasReferences_val=null;
            // A missing column is handled like a null value, so this class's table need not carry
            // every column.
            if(cols.Contains("HasReferences")){
                HasReferences_val=row.Field<long?>("HasReferences");
            }
            if(HasReferences_val.HasValue){
                invAggHasReferences=ObjectStore.Get<Aggregate<IfcClassificationReference>>(HasReferences_val.Value);
            }
        }
    }

}
