using System;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>
    /// An identification of a particular entry within a source classification (a table of content), especially in cases where the source classification is a type of a hierarchy. A classification reference also allows the specification of sort order to organize the classification according to different reference values.
    /// </para>
    /// <para>
    /// Classification is one technique used in information modeling to aid navigation within large collections of information. A classification reference provides part of a navigation structure, by identifying specific entries within a classification (or table of content). A table of content entry is a record of information about a particular subject. In product modeling, the primary subject is the product. A product information model includes many subordinate collections of information. In addition to the project-level information (the navigation structure of which is provided by an object hierarchy), the information model includes many collections of information about products and their constituent materials.
    /// </para>
    /// <para>
    /// Hierarchical Classification References
    /// </para>
    /// <para>
    /// Classification references may be used to provide links to entries in a hierarchical table of content where the tables of content have multiple levels within a tree structure. In such a case, there are successively lower-level tables of content within the higher-level table of content. This means, that all information subordinate to a specific higher level classification may be located via a different table of content (via the ReferencedSource attribute). This referenced source may now be a classile itself, or may point directly to a specific entity linking the reference value.
    /// </para>
    /// <para> Example: "Wall types", "Windows" and "Doors" (kind of product)
    /// </para>
    /// <para>
    /// NOTE: when some actual information, a document for example would be directly linked to "door", a classification reference would have been established.
    /// </para>
    /// Classification of Information Model Artifacts
    /// <para>
    /// A classification reference acts as a "link" to an entry within a table of content, which is also referred to as a "catalog". A classification always references some organizational system for organizing information to allow rapid navigation and selection (see IfcClassification). The identification of an information entity that is classified is provided via a unique identifier for that entity.
    /// </para>
    /// <para>
    /// In each case, the classification is independent of the class of information being classified, any classification system may be used to classify any class of information. The classification would be used, for example, to classify the element types of the element catalog within an information model, the materials of the material catalog, or additional documents or content used by the information model.
    /// </para>
    /// Classification of Materials
    /// <para>
    /// Another classification application is the classification of materials. In this case, the classification reference organizes the available materials according to the needs of one or more material classification systems used to organize information about those materials. The classifications may provide access to information about materials by various criteria, including material phase (solid, liquid, gas), or by material composition (wood, steel, copper, etc.).
    /// </para>
    /// Sorting with Classification References
    /// <para>
    /// A product may require, in addition to classification references for type and materials, other sort criteria for performance. Products are often categorized by performance criteria independent of the material and type of product. Example of selection criteria might be to locate all products where the surface coating complies with specific fire spread rating, for example.
    /// </para>
    /// NOTE   Since although junction between entrance doors and junction type both reference the same type(s) self, therefore doors, this additional attribute adds the functionality of access and selection of product function.
    /// NOTE   An important consequence of relying on classification references as the external reference for other entities is that those other entities are only constrained by what references may be placed on them via the classification reference. Only one classification reference is provided per object. The use of the sort could be used to provide some ordering of classification reference, if place holder information is not considered enough.
    /// <para>
    /// The adoption of information or product models will be aided by the existence of effective classification systems, which can organize collections of project and product data.
    /// </para>
    /// Referencing External Information Models or Products
    /// <para>
    /// A third area for classification references is in the identification of information models or entities within information models located remotely. No specific provision for online classifications are provided by the classification entity, other than to develop a specification for remote access based on a referenced source.
    /// </para>
    /// EXAMPLE: The following example defines a general classification of building elements according to ISO 12006-2. The classification as defined does not need to hold any additional data - therefore all attributes are set to *. At a general view as indicated by Level, no subordinated information is available.
    /// <dl><dt>Description</dt>
    /// <dd>
    /// <p>
    /// A description of the classification reference. This description may apply specifically to the classification reference, regardless of any description provided by the entity to which the classification reference refers.
    /// </p>
    /// </dd>
    /// <dt>Location</dt>
    /// <dd>
    /// <p>
    /// The path specification of the location of the entity being referenced.
    /// </p>
    /// </dd>
    /// <dt>ItemReference</dt>
    /// <dd>
    /// <p>
    /// The unique identifier for the entity being referenced.
    /// </p>
    /// </dd>
    /// <dt>Name</dt>
    /// <dd>
    /// <p>
    /// The name used for identifying the particular entity being referenced.
    /// </p>
    /// </dd>
    /// <dt>ReferencedSource</dt>
    /// <dd>
    /// <p>
    /// The entity that is used to access the reference. In the case of a classification, this may be a link to the "parent" classification reference for a hierarchical table of content., or a further individual entity, or materials which links the reference value.
    /// </p>
    /// </dd>
    /// <dt>Sort</dt>
    /// <dd>
    /// <p>
    /// The sort criterion used to order the information contained in an IfcClassificationReference.
    /// </p>
    /// </dd>
    /// <dt>ClassificationRefForObjects</dt>
    /// <dd>
    /// <p>
    /// The relationship between the classificaiton and the information that it references.
    /// </p>
    /// </dd>
    /// <dt>HasReferences</dt>
    /// <dd>
    /// <p>
    /// The relationship for the identification of lower level classification references.
    /// </p>
    /// </dd>
    /// </dl>
    /// </summary>
    public class IfcClassificationReference : IfcExternalReference, IfcClassificationReferenceSelect, ISelectClass, IInstance, IfcClassificationSelect
    {
        /// <summary>
        /// Kept as a general instance, because a select type can point at more than one entity
        /// class. The concrete type is only fixed when the store resolves it.
        /// </summary>
        private IInstance refReferencedSource;
        /// <summary>
        /// Inverse link with no setter; it is filled only from the stored row.
        /// </summary>
        private Aggregate<IfcRelAssociatesClassification> invAggClassificationRefForObjects;
        /// <summary>
        /// Handle to the lower-level references; it is read-only here.
        /// </summary>
        private Aggregate<IfcClassificationReference> invAggHasReferences;
        /// <summary>A description of the classification reference. This description may apply specifically to the classification reference, regardless of any description provided by the entity to which the classification reference refers.
        /// </summary>
        /// <value>Attribute Type: IfcText OPTIONAL</value>
        public IfcText Description
        {
            get { return (IfcText)((string)Attributes["Description"]); }
            set { SetAttribute("Description", (string)value); }
        }

        /// <summary>The sort criterion used to order the information contained in an IfcClassificationReference.
        /// </summary>
        /// <value>Attribute Type: IfcIdentifier OPTIONAL</value>
        public IfcIdentifier Sort
        {
            get { return (IfcIdentifier)((string)Attributes["Sort"]); }
            set { SetAttribute("Sort", (string)value); }
        }

        /// <summary>The entity that is used to access the reference. In the case of a classification, this may be a link to the "parent" classification reference for a hierarchical table of content., or a further individual entity, or materials which links the reference value.
        ///
        /// NOTE  It would be objectified by many occurrences of IfcClassificationReference
        /// NOTE  These attributes are provided, in case if someone do not want to follow an IfcClassification holding the classification reference.
        ///
        /// </summary>
        /// <value>Attribute Type: IfcClassificationReferenceSelect OPTIONAL</value>
        /// <remarks>
        /// <list type="bullet">
        /// <item>
        /// If the IfcClassificationReference references to an element type rather than an element it must be declared here.
        /// </item>
        /// <item>
        /// NOTE  The attributes Location, ItemReference and Name need to be set together. They are used, if someone does not want to follow an IfcClassification holding the classification reference.
        /// </item>
        /// </list>
        /// </remarks>
        public IfcClassificationReferenceSelect ReferencedSource
        {
            get
            {
                // Loads before the null check so an instance that has not been loaded yet still
                // reports its stored reference.
                EnsureLoaded();
                if (refReferencedSource == null) return null;
                // The store resolves the placeholder to the real entity, and the cast to the
                // select interface fails if the stored object does not implement it.
                return (IfcClassificationReferenceSelect)ObjectStore.Get(refReferencedSource);
            }
            set
            {
                // Goes through object to reach Instance, because the select interface cannot be
                // cast to it directly. A value that is not an Instance throws here before anything
                // is stored.
                ObjectStore.SetInstanceAttribute(this,"ReferencedSource",(Instance)(object)value);
                // The given object is cached as it is; the getter still resolves it through the
                // store.
                refReferencedSource=value;
            }
        }

        /// <summary>The relationship between the classificaiton and the information that it references.
        /// </summary>
        /// <value>Attribute Type: SET [0:?] OF IfcRelAssociatesClassification</value>
        /// <remarks>
        /// <list type="bullet">
        /// <item>
        /// Inverse relationship stating which information objects are classified using this classification reference.
        /// </item>
        /// </list>
        /// </remarks>
        public Aggregate<IfcRelAssociatesClassification> ClassificationRefForObjects
        {
            get
            {
                // Loads before the check so that an inverse set that is present is not reported as
                // null.
                EnsureLoaded();
                if (invAggClassificationRefForObjects == null) return null;
                return ObjectStore.Get<Aggregate<IfcRelAssociatesClassification>>(invAggClassificationRefForObjects);
            }
        }

        /// <summary>The relationship for the identification of lower level classification references.
        /// </summary>
        /// <value>Attribute Type: SET [0:?] OF IfcClassificationReference</value>
        /// <remarks>
        /// <list type="bullet">
        /// <item>
        /// Hierarchical relationship to subordinate classification references. These subordinate classification references may give a more detailed classification of the information objects.
        /// </item>
        /// </list>
        /// </remarks>
        public Aggregate<IfcClassificationReference> HasReferences
        {
            get
            {
                // The inverse to lower-level references is resolved from the store on each read.
                EnsureLoaded();
                if (invAggHasReferences == null) return null;
                return ObjectStore.Get<Aggregate<IfcClassificationReference>>(invAggHasReferences);
            }
        }

        /// <summary>
        /// Reads the reference and the two inverse aggregates from the stored row.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            // The base class reads its columns first.
            base.LoadValues(row);
            DataColumnCollection cols=row.Table.Columns;
            long? ReferencedSource_val=null;
            if(cols.Contains("ReferencedSource")){
                ReferencedSource_val=row.Field<long?>("ReferencedSource");
            }
            if(ReferencedSource_val.HasValue){
                // Only the id is known at load time, so an Unknown placeholder stands in until the
                // getter resolves it.
                refReferencedSource=new Unknown(ReferencedSource_val.Value);
            }
            long? ClassificationRefForObjects_val=null;
            if(cols.Contains("ClassificationRefForObjects")){
                ClassificationRefForObjects_val=row.Field<long?>("ClassificationRefForObjects");
            }
            // A null or missing id leaves the inverse set null, not empty.
            if(ClassificationRefForObjects_val.HasValue){
                invAggClassificationRefForObjects=ObjectStore.Get<Aggregate<IfcRelAssociatesClassification>>(ClassificationRefForObjects_val.Value);
            }
            long? HasReferences_val=null;
            if(cols.Contains("HasReferences")){
                HasReferences_val=row.Field<long?>("HasReferences");
            }
            // Same column-then-value check as the other links.
            if(HasReferences_val.HasValue){
                invAggHasReferences=ObjectStore.Get<Aggregate<IfcClassificationReference>>(HasReferences_val.Value);
            }
        }
    }

}
