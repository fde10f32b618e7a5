/*
 * Combines five string attributes kept in the Attributes table, a publisher reference, and two
 * inverse aggregates of relationships and references that point at this instance. The class can be
 * used wherever IfcLibrarySelect is expected. Backing fields are filled by LoadValues after the
 * base loader runs, and getters resolve them through ObjectStore after EnsureLoaded. The inverse
 * aggregates have no setters, so LoadValues is their only source.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcLibraryInformation : IfcExternalInformation, IfcLibrarySelect
	{
		 /// <summary>
		 /// Holds either an instance from the setter or an Unknown wrapping a loaded key. The
		 /// getter resolves either one through the untyped ObjectStore.Get and casts the result to
		 /// IfcActorSelect.
		 /// </summary>
		 private IInstance refPublisher;
		 private Aggregate<IfcRelAssociatesLibrary> invAggLibraryInfoForObjects;
		 private Aggregate<IfcLibraryReference> invAggHasLibraryReferences;
		#region Explicit attribute properties
		public IfcLabel /*IfcLabel*/ Name
		{
		  // Each string getter casts the stored object to string first, so a non-string value
		  // throws InvalidCastException.
		  get { return (IfcLabel)(string)Attributes["Name"]; }
		  set { this.SetAttribute<string>(/*IfcLabel*/"Name", (string)value); }
		}
		public IfcLabel /*IfcLabel*/ Version
		{
		  get { return (IfcLabel)(string)Attributes["Version"]; }
		  set { this.SetAttribute<string>(/*IfcLabel*/"Version", (string)value); }
		}
		public IfcDateTime /*IfcDateTime*/ VersionDate
		{
		  get { return (IfcDateTime)(string)Attributes["VersionDate"]; }
		  set { this.SetAttribute<string>(/*IfcDateTime*/"VersionDate", (string)value); }
		}
		public IfcURIReference /*IfcURIReference*/ Location
		{
		  get { return (IfcURIReference)(string)Attributes["Location"]; }
		  set { this.SetAttribute<string>(/*IfcURIReference*/"Location", (string)value); }
		}
		public IfcText /*IfcText*/ Description
		{
		  get { return (IfcText)(string)Attributes["Description"]; }
		  set { this.SetAttribute<string>(/*IfcText*/"Description", (string)value); }
		}
		public IfcActorSelect /*IfcActorSelect as MaxLib control*/ Publisher
		{
		  get { EnsureLoaded();  if (refPublisher == null) return null; else return (IfcActorSelect)(IInstance)ObjectStore.Get(refPublisher); }
		  set { ObjectStore.SetInstanceAttribute(this, "Publisher", (Instance)value); refPublisher = value; }
		}
		#endregion
		#region Derived/Inverse attribute properties
		public Aggregate<IfcRelAssociatesLibrary> /*IfcMaxLibControls.IfcRelAssociatesLibrary : RelatingLibrary*/ LibraryInfoForObjects
		{
		  get { EnsureLoaded();  if (invAggLibraryInfoForObjects == null) return null; else return ObjectStore.Get<Aggregate<IfcRelAssociatesLibrary>>(invAggLibraryInfoForObjects); }
		}
		public Aggregate<IfcLibraryReference> /*SET[0:?] IfcMaxLibControls.IfcLibraryReference : ReferenceIntoLibrary*/ HasLibraryReferences
		{
		  get { EnsureLoaded();  if (invAggHasLibraryReferences == null) return null; else return ObjectStore.Get<Aggregate<IfcLibraryReference>>(invAggHasLibraryReferences); }
		}
		#endregion
		#region Methods
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			{
				DataColumnCollection cols = row.Table.Columns;
				{
				  long? valueOfKey = null;
				  if (cols.Contains("Publisher"))
					valueOfKey = row.Field<long?>("Publisher");
				  // Only the key is kept here, and the publisher is fetched on read. The two
				  // aggregates below are instead resolved while loading.
				  if (valueOfKey != null)
					refPublisher = new Unknown(valueOfKey.Value);
				}
				{
				  long? valueOfKey = null;
				  // A missing column leaves the field as it was, so the getter returns null for
				  // rows that never carried this key.
				  if (cols.Contains("LibraryInfoForObjects"))
					valueOfKey = row.Field<long?>("LibraryInfoForObjects");
				  if (valueOfKey != null)
					invAggLibraryInfoForObjects = ObjectStore.Get<Aggregate<IfcRelAssociatesLibrary>>(valueOfKey.Value, false, null);
				}
				{
				  long? valueOfKey = null;
				  if (cols.Contains("HasLibraryReferences"))
					valueOfKey = row.Field<long?>("HasLibraryReferences");
				  if (valueOfKey != null)
					invAggHasLibraryReferences = ObjectStore.Get<Aggregate<IfcLibraryReference>>(valueOfKey.Value, false, null);
				}
			}
		}
		#endregion
	}
}
