/*
 * Exposes a relation recording that two elements interfere, with optional geometry and space for
 * the interference plus two plain attributes. InterferenceType and ImpliedOrder read and write the
 * Attributes collection directly. The four references go through cached fields: LoadValues fills
 * them from id columns, getters call EnsureLoaded and resolve the cache through ObjectStore, and
 * setters write through ObjectStore before updating the cache. Three references are cached as
 * Unknown id wrappers on load, and only InterferenceSpace is fetched as a typed object then.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcRelInterferesElements : IfcRelConnects
	{
        private IInstance refRelatingElement;
        private IInstance refRelatedElement;
        private Unknown refInterferenceGeometry;
        private IfcSpatialZone refInterferenceSpace;


        public IfcIdentifier InterferenceType
        {
          get
          {
              // No EnsureLoaded call here: the value comes from the Attributes entry and is
              // converted through string to IfcIdentifier.
              return (IfcIdentifier)(string)Attributes["InterferenceType"];
          }
          set
          {
              this.SetAttribute("InterferenceType", (string)value);
          }
        }

        public IfcLogical ImpliedOrder
        {
          get
          {
              // The entry is unboxed as bool? before conversion, so a stored value must be a
              // boolean or null for this cast to succeed.
              return (IfcLogical)(bool?)Attributes["ImpliedOrder"];
          }
          set
          {
              this.SetAttribute("ImpliedOrder", (bool?)value);
          }
        }

        public IfcInterferenceSelect RelatingElement
        {
          get
          {
              EnsureLoaded();
              if (refRelatingElement == null) return null;
              // Both element references are held as IInstance, so resolution uses the untyped
              // ObjectStore.Get and casts to the select type.
              return (IfcInterferenceSelect)ObjectStore.Get(refRelatingElement);
          }
          set
          {
              ObjectStore.SetInstanceAttribute(this, "RelatingElement", (Instance)(object)value);
              refRelatingElement = value;
          }
        }   
        
        public IfcInterferenceSelect RelatedElement
        {
          get
          {
              EnsureLoaded();
              if (refRelatedElement == null) return null;
              return (IfcInterferenceSelect)ObjectStore.Get(refRelatedElement);
          }
          set
          {
              ObjectStore.SetInstanceAttribute(this, "RelatedElement", (Instance)(object)value);
              refRelatedElement = value;
          }
        }   
        
        public IfcConnectionGeometry InterferenceGeometry
        {
          get
          {
              EnsureLoaded();
              if (refInterferenceGeometry == null) return null;
              return ObjectStore.Get<IfcConnectionGeometry>(refInterferenceGeometry);
          }
          set
          {
              // Only the returned id is cached, so the geometry object is resolved through
              // ObjectStore again on each read.
              long id = ObjectStore.SetInstanceAttribute<IfcConnectionGeometry>(this, "InterferenceGeometry", value);
              refInterferenceGeometry = new Unknown(id);
          }
        }   
        
        public IfcSpatialZone InterferenceSpace
        {
          get
          {
              EnsureLoaded();
              if (refInterferenceSpace == null) return null;
              return ObjectStore.Get<IfcSpatialZone>(refInterferenceSpace);
          }
          set
          {
              ObjectStore.SetInstanceAttribute<IfcSpatialZone>(this, "InterferenceSpace", value);
              refInterferenceSpace = value;
          }
        }
        

		#region CODE_INJECTION

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);

			DataColumnCollection columns = row.Table.Columns;

			if (columns.Contains("RelatingElement")) 
			{ 
                var relating = row.Field<long?>("RelatingElement");
                if ((relating).HasValue)
				{
                    refRelatingElement = new Unknown((long)relating);
				}
			}
			if (columns.Contains("RelatedElement")) 
			{ 
                var related = row.Field<long?>("RelatedElement");
				if ((related).HasValue)
				{
                    refRelatedElement = new Unknown((long)related);
				}
			}
			if (columns.Contains("InterferenceGeometry")) 
			{ 
                var geometry = row.Field<long?>("InterferenceGeometry");
                if ((geometry).HasValue)
				{
                    refInterferenceGeometry = new Unknown((long)geometry);
				}
			}
			if (columns.Contains("InterferenceSpace")) 
			{ 
                var space = row.Field<long?>("InterferenceSpace");
                if ((space).HasValue)
				{
                    // Unlike the other three references, the space is fetched from ObjectStore
                    // here rather than stored as a bare id.
                    refInterferenceSpace = ObjectStore.Get<IfcSpatialZone>((long)space, false, null);
				}
			}
		}


		#endregion
	}
}
