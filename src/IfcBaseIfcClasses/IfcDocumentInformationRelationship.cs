/*
 * Links one relating document information record to a set of related ones, with an optional
 * RelationshipType label. Both references are cached in private fields. They are filled either by
 * setters, which write to ObjectStore first and then update the field, or by LoadValues from id
 * columns of a data row. The getters call EnsureLoaded and pass the cached value through
 * ObjectStore.Get.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Data;

namespace Ifc.Base.IfcClasses {
	/* 
	EXPRESS Specification:
	ENTITY IfcDocumentInformationRelationship
	 SUBTYPE OF (IfcResourceLevelRelationship);
	  RelationshipType : OPTIONAL IfcLabel;
	  RelatingDocument : IfcDocumentInformation;
	  RelatedDocuments : SET [1:?] OF IfcDocumentInformation;
	END_ENTITY;
	*/	

	public class IfcDocumentInformationRelationship : IfcResourceLevelRelationship  {
		public IfcLabel RelationshipType {
			get {
				return (IfcLabel)(string) Attributes["RelationshipType"];
			}
			set {
				 SetAttribute("RelationshipType", (string) value);
			}
		}
		IfcDocumentInformation refRelatingDocument = null;
		public IfcDocumentInformation RelatingDocument {
			get {
				EnsureLoaded();
				// The field is passed as an IInstance here, whereas LoadValues calls the same
				// generic Get with a long id.
				return refRelatingDocument==null ? null : ObjectStore.Get<IfcDocumentInformation>((IInstance) refRelatingDocument);
			}
			set {
				// The store is written before the field, so a failing write leaves the cached
				// reference as it was.
				ObjectStore.SetInstanceAttribute<IfcDocumentInformation>(this, "RelatingDocument", value); // Set the underlying instance
				refRelatingDocument = value; // Mirror the change in the Object
			}
		}
		Aggregate<IfcDocumentInformation> aggRelatedDocuments = null;
		public Aggregate<IfcDocumentInformation> RelatedDocuments {
			get {
				EnsureLoaded();
				return aggRelatedDocuments == null ? null : ObjectStore.Get<Aggregate<IfcDocumentInformation>>(aggRelatedDocuments);
			}
			set {
				ObjectStore.SetAggregateAttribute<IfcDocumentInformation>(this, "RelatedDocuments", value);
				aggRelatedDocuments = value;
			}
		}
		override protected void LoadValues(DataRow row)  {
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			long? invID;

			invID = null; if (columns.Contains("RelatingDocument")) invID = row.Field<long?>("RelatingDocument");
			// A missing column or a null cell leaves the field null, and the getter then returns
			// null.
			if (invID != null)
				refRelatingDocument = ObjectStore.Get<IfcDocumentInformation>(invID.Value);
			invID = null; if (columns.Contains("RelatedDocuments")) invID = row.Field<long?>("RelatedDocuments");
			// RelatedDocuments likewise stays null without a non-null id, so the getter can return
			// null even though the schema set starts at one element.
			if (invID != null)
				aggRelatedDocuments = ObjectStore.Get<Aggregate<IfcDocumentInformation>>(invID.Value);
		}
	}
	
}
