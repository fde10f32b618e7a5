/*
 * Holds the metadata of an external document. Scalar attributes go through the inherited
 * Attributes store, and references are cached in private fields. Identifiers, labels, texts, URIs,
 * dates and date-times are stored as plain strings and wrapped on read, while the two enums decode
 * name text or a boxed enum. The owner and editors are settable and write to ObjectStore before
 * updating their field. The four inverse aggregates have no setters and are assigned only by
 * LoadValues.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Data;

namespace Ifc.Base.IfcClasses {
	/* 
	EXPRESS Specification:
	ENTITY IfcDocumentInformation
	 SUBTYPE OF (IfcExternalInformation, IfcDocumentSelect);
	  Identification : IfcIdentifier;
	  Name : IfcLabel;
	  Description : OPTIONAL IfcText;
	  Location : IfcURIReference;
	  Purpose : OPTIONAL IfcText;
	  IntendedUse : OPTIONAL IfcText;
	  Scope : OPTIONAL IfcText;
	  Revision : OPTIONAL IfcLabel;
	  CreationTime : OPTIONAL IfcDateTime;
	  LastRevisionTime : OPTIONAL IfcDateTime;
	  ElectronicFormat : OPTIONAL IfcIdentifier;
	  ValidFrom : OPTIONAL IfcDate;
	  ValidUntil : OPTIONAL IfcDate;
	  Confidentiality : OPTIONAL IfcDocumentConfidentialityEnum;
	  Status : OPTIONAL IfcDocumentStatusEnum;
	  DocumentOwner : OPTIONAL IfcActorSelect;
	  Editors : SET OF IfcActorSelect;
	  DocumentInfoForObjects : SET [0:?] OF IfcRelAssociatesDocument FOR RelatingDocument;
	  HasDocumentReferences : SET [0:?] OF IfcDocumentReference FOR ReferencedDocument;
	  IsPointedTo : SET [0:?] OF IfcDocumentInformationRelationship FOR RelatingDocument;
	  IsPointer : SET [0:?] OF IfcDocumentInformationRelationship FOR RelatedDocuments;
	END_ENTITY;
		*/	
	

	public class IfcDocumentInformation : IfcExternalInformation, IfcDocumentSelect  {
		/// <summary>
		/// Each string attribute follows one pattern: the stored object is cast to string, which
		/// throws InvalidCastException for any other type, then converted to the wrapper type. The
		/// setter converts back to string before storing.
		/// </summary>
		public IfcIdentifier Identification {
			get {
				return (IfcIdentifier)(string) Attributes["Identification"];
			}
			set {
				 SetAttribute("Identification", (string) value);
			}
		}
		public IfcLabel Name {
			get {
				return (IfcLabel)(string) Attributes["Name"];
			}
			set {
				 SetAttribute("Name", (string) value);
			}
		}
		public IfcText Description {
			get {
				return (IfcText)(string) Attributes["Description"];
			}
			set {
				 SetAttribute("Description", (string) value);
			}
		}
		public IfcURIReference Location {
			get {
				return (IfcURIReference)(string) Attributes["Location"];
			}
			set {
				 SetAttribute("Location", (string) value);
			}
		}
		public IfcText Purpose {
			get {
				return (IfcText)(string) Attributes["Purpose"];
			}
			set {
				 SetAttribute("Purpose", (string) value);
			}
		}
		public IfcText IntendedUse {
			get {
				return (IfcText)(string) Attributes["IntendedUse"];
			}
			set {
				 SetAttribute("IntendedUse", (string) value);
			}
		}
		public IfcText Scope {
			get {
				return (IfcText)(string) Attributes["Scope"];
			}
			set {
				 SetAttribute("Scope", (string) value);
			}
		}
		public IfcLabel Revision {
			get {
				return (IfcLabel)(string) Attributes["Revision"];
			}
			set {
				 SetAttribute("Revision", (string) value);
			}
		}
		/// <summary>
		/// Dates and date-times stay as strings. No parsing happens here, and ValidFrom is never
		/// compared against ValidUntil.
		/// </summary>
		public IfcDateTime CreationTime {
			get {
				return (IfcDateTime)(string) Attributes["CreationTime"];
			}
			set {
				 SetAttribute("CreationTime", (string) value);
			}
		}
		public IfcDateTime LastRevisionTime {
			get {
				return (IfcDateTime)(string) Attributes["LastRevisionTime"];
			}
			set {
				 SetAttribute("LastRevisionTime", (string) value);
			}
		}
		public IfcIdentifier ElectronicFormat {
			get {
				return (IfcIdentifier)(string) Attributes["ElectronicFormat"];
			}
			set {
				 SetAttribute("ElectronicFormat", (string) value);
			}
		}
		public IfcDate ValidFrom {
			get {
				return (IfcDate)(string) Attributes["ValidFrom"];
			}
			set {
				 SetAttribute("ValidFrom", (string) value);
			}
		}
		public IfcDate ValidUntil {
			get {
				return (IfcDate)(string) Attributes["ValidUntil"];
			}
			set {
				 SetAttribute("ValidUntil", (string) value);
			}
		}
		public IfcDocumentConfidentialityEnum? Confidentiality {
			get {
				object value = Attributes["Confidentiality"];
				string sValue = value as string;
				// Confidentiality and Status decode alike. Exact member-name text is parsed, a
				// boxed enum is returned, and anything else, including empty text, yields null.
				if (sValue != null && !String.IsNullOrEmpty(sValue) && Enum.IsDefined(typeof(IfcDocumentConfidentialityEnum), sValue)) 
					return (IfcDocumentConfidentialityEnum)Enum.Parse(typeof(IfcDocumentConfidentialityEnum),(string) Attributes["Confidentiality"]);
				if (value is IfcDocumentConfidentialityEnum) return (IfcDocumentConfidentialityEnum)value;
				return null;
			}
			set {
				 SetAttribute("Confidentiality", value);
			}
		}
		public IfcDocumentStatusEnum? Status {
			get {
				object value = Attributes["Status"];
				string sValue = value as string;
				if (sValue != null && !String.IsNullOrEmpty(sValue) && Enum.IsDefined(typeof(IfcDocumentStatusEnum), sValue)) 
					return (IfcDocumentStatusEnum)Enum.Parse(typeof(IfcDocumentStatusEnum),(string) Attributes["Status"]);
				if (value is IfcDocumentStatusEnum) return (IfcDocumentStatusEnum)value;
				return null;
			}
			set {
				 SetAttribute("Status", value);
			}
		}
		/// <summary>
		/// Holds the value last assigned or, after LoadValues, an Unknown built from the owner's
		/// id. The getter treats both the same way.
		/// </summary>
		IInstance refDocumentOwner = null;
		public IfcActorSelect DocumentOwner {
			get {
				EnsureLoaded();
				// The non-generic ObjectStore.Get needs an explicit cast to IfcActorSelect. That
				// cast throws InvalidCastException if the resolved object does not implement the
				// interface.
				return refDocumentOwner==null ? null : (IfcActorSelect) ObjectStore.Get(refDocumentOwner);
			}
			set {
				// The cast to Instance throws InvalidCastException before anything is stored if
				// the value is not an Instance. Null passes through the cast.
				ObjectStore.SetInstanceAttribute(this, "DocumentOwner", (Instance) value); // Set the underlying instance
				refDocumentOwner = value; // Mirror the change in the Object
			}
		}
		Aggregate<IfcActorSelect> aggEditors = null;
		public Aggregate<IfcActorSelect> Editors {
			get {
				EnsureLoaded();
				return aggEditors == null ? null : ObjectStore.Get<Aggregate<IfcActorSelect>>(aggEditors);
			}
			set {
				// ObjectStore is updated before the field, so an exception from the store leaves
				// the cached aggregate unchanged.
				ObjectStore.SetAggregateAttribute<IfcActorSelect>(this, "Editors", value);
				aggEditors = value;
			}
		}
		/// <summary>
		/// Stays null until LoadValues finds a non-null id in the matching column. A document with
		/// no associations therefore reads null, not an empty set.
		/// </summary>
		Aggregate<IfcRelAssociatesDocument> invAggDocumentInfoForObjects = null;
		public Aggregate<IfcRelAssociatesDocument> DocumentInfoForObjects {
			get {
				EnsureLoaded();
				return invAggDocumentInfoForObjects == null ? null : ObjectStore.Get<Aggregate<IfcRelAssociatesDocument>>(invAggDocumentInfoForObjects);
			}
		}
		Aggregate<IfcDocumentReference> invAggHasDocumentReferences = null;
		public Aggregate<IfcDocumentReference> HasDocumentReferences {
			get {
				EnsureLoaded();
				return invAggHasDocumentReferences == null ? null : ObjectStore.Get<Aggregate<IfcDocumentReference>>(invAggHasDocumentReferences);
			}
		}
		/// <summary>
		/// IsPointedTo and IsPointer share one element type and differ only in the column they are
		/// loaded from. Swapping the two names would silently reverse the direction.
		/// </summary>
		Aggregate<IfcDocumentInformationRelationship> invAggIsPointedTo = null;
		public Aggregate<IfcDocumentInformationRelationship> IsPointedTo {
			get {
				EnsureLoaded();
				return invAggIsPointedTo == null ? null : ObjectStore.Get<Aggregate<IfcDocumentInformationRelationship>>(invAggIsPointedTo);
			}
		}
		Aggregate<IfcDocumentInformationRelationship> invAggIsPointer = null;
		public Aggregate<IfcDocumentInformationRelationship> IsPointer {
			get {
				EnsureLoaded();
				return invAggIsPointer == null ? null : ObjectStore.Get<Aggregate<IfcDocumentInformationRelationship>>(invAggIsPointer);
			}
		}
		override protected void LoadValues(DataRow row)  {
			// The base class loads from the same row first, so inherited attributes are set before
			// the references here.
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			long? invID;

			// Each reference uses one sequence. invID is reset, read only if the table has the
			// column, and used only when the cell is not DBNull, which Field<long?> maps to null.
			// The reset keeps one column's id from leaking into the next.
			invID = null; if (columns.Contains("DocumentOwner")) invID = row.Field<long?>("DocumentOwner");
			if (invID != null)
				refDocumentOwner = new Unknown(invID.Value);
			invID = null; if (columns.Contains("Editors")) invID = row.Field<long?>("Editors");
			if (invID != null)
				aggEditors = ObjectStore.Get<Aggregate<IfcActorSelect>>(invID.Value);
			invID = null; if (columns.Contains("DocumentInfoForObjects")) invID = row.Field<long?>("DocumentInfoForObjects");
			if (invID != null)
				invAggDocumentInfoForObjects = ObjectStore.Get<Aggregate<IfcRelAssociatesDocument>>(invID.Value);
			invID = null; if (columns.Contains("HasDocumentReferences")) invID = row.Field<long?>("HasDocumentReferences");
			if (invID != null)
				invAggHasDocumentReferences = ObjectStore.Get<Aggregate<IfcDocumentReference>>(invID.Value);
			invID = null; if (columns.Contains("IsPointedTo")) invID = row.Field<long?>("IsPointedTo");
			if (invID != null)
				invAggIsPointedTo = ObjectStore.Get<Aggregate<IfcDocumentInformationRelationship>>(invID.Value);
			invID = null; if (columns.Contains("IsPointer")) invID = row.Field<long?>("IsPointer");
			if (invID != null)
				invAggIsPointer = ObjectStore.Get<Aggregate<IfcDocumentInformationRelationship>>(invID.Value);
		}
	}
	
}
