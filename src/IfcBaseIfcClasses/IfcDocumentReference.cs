/*
 * Represents a reference into a document, with an optional description, an optional link to its
 * IfcDocumentInformation, and the read-only inverse set of associations that use it. The linked
 * document can be assigned through ObjectStore or loaded from a row id. The inverse set comes only
 * from LoadValues. Reads call EnsureLoaded first and resolve cached values through ObjectStore.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Data;

namespace Ifc.Base.IfcClasses {
	/* 
	EXPRESS Specification:
	ENTITY IfcDocumentReference
	 SUBTYPE OF (IfcExternalReference, IfcDocumentSelect);
	  Description : OPTIONAL IfcText;
	  ReferencedDocument : OPTIONAL IfcDocumentInformation;
	  DocumentRefForObjects : SET [0:?] OF  IfcRelAssociatesDocument FOR RelatingDocument;
	END_ENTITY;
	*/	

	public class IfcDocumentReference : IfcExternalReference, IfcDocumentSelect  {
		public IfcText Description {
			get {
				// Cast to string first, so a non-string stored under Description throws
				// InvalidCastException.
				return (IfcText)(string) Attributes["Description"];
			}
			set {
				 SetAttribute("Description", (string) value);
			}
		}
		IfcDocumentInformation refReferencedDocument = null;
		public IfcDocumentInformation ReferencedDocument {
			get {
				EnsureLoaded();
				// Returns null when neither a setter call nor a loaded id provided the document,
				// which matches the optional attribute.
				return refReferencedDocument==null ? null : ObjectStore.Get<IfcDocumentInformation>((IInstance) refReferencedDocument);
			}
			set {
				// Assigning null is passed to ObjectStore like any other value, and the field is
				// then cleared as well.
				ObjectStore.SetInstanceAttribute<IfcDocumentInformation>(this, "ReferencedDocument", value); // Set the underlying instance
				refReferencedDocument = value; // Mirror the change in the Object
			}
		}
		Aggregate<IfcRelAssociatesDocument> invAggDocumentRefForObjects = null;
		public Aggregate<IfcRelAssociatesDocument> DocumentRefForObjects {
			get {
				EnsureLoaded();
				return invAggDocumentRefForObjects == null ? null : ObjectStore.Get<Aggregate<IfcRelAssociatesDocument>>(invAggDocumentRefForObjects);
			}
		}
		override protected void LoadValues(DataRow row)  {
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			long? invID;

			// The base class has already loaded its own values from this row before these two
			// columns are read.
			invID = null; if (columns.Contains("ReferencedDocument")) invID = row.Field<long?>("ReferencedDocument");
			if (invID != null)
				refReferencedDocument = ObjectStore.Get<IfcDocumentInformation>(invID.Value);
			invID = null; if (columns.Contains("DocumentRefForObjects")) invID = row.Field<long?>("DocumentRefForObjects");
			// With no column or a null cell the inverse set stays null, so a reference used by no
			// objects reads null.
			if (invID != null)
				invAggDocumentRefForObjects = ObjectStore.Get<Aggregate<IfcRelAssociatesDocument>>(invID.Value);
		}
	}
	
}
