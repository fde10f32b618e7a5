/*
 * Column definition with identifier, name and description strings plus two references, a unit and
 * a reference path. LoadValues stores Unit only as an Unknown placeholder that carries the id. The
 * placeholder is resolved through the non-generic ObjectStore.Get and cast to IfcUnit on each
 * read. ReferencePath, by contrast, is fetched as an IfcReference during loading itself.
 */
using System;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcTableColumn : Instance
    {
        public IfcIdentifier Identifier
        {
            get { return (IfcIdentifier)(string)Attributes["Identifier"]; }
            set { this.SetAttribute<string>("Identifier", (string)value); }
        }

        public IfcLabel Name
        {
            get { return (IfcLabel)(string)Attributes["Name"]; }
            set { this.SetAttribute<string>("Name", (string)value); }
        }

        public IfcText Description
        {
            get { return (IfcText)(string)Attributes["Description"]; }
            set { this.SetAttribute<string>("Description", (string)value); }
        }


        private IInstance refUnit;
        public IfcUnit Unit
        {
            get
            {
                this.EnsureLoaded();
                if (refUnit == null)
                    return null;
                else
                    return (IfcUnit)ObjectStore.Get(refUnit);
            }
            set
            {
                // The value is cast through object to Instance, so a non-null IfcUnit that is not
                // an Instance throws InvalidCastException before anything is stored.
                ObjectStore.SetInstanceAttribute(this, "Unit", (Instance)(object)value);
                this.refUnit = value;
            }
        }

        private IfcReference refReferencePath = null;
        public IfcReference ReferencePath
        {
            get
            {
                this.EnsureLoaded();
                if (refReferencePath == null)
                    return null;
                else
                    return ObjectStore.Get<IfcReference>(refReferencePath);
            }
            set
            {
                ObjectStore.SetInstanceAttribute(this, "ReferencePath", value);
                this.refReferencePath = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            var cols = row.Table.Columns;

            var id = (cols.Contains("Unit")) ? row.Field<Int64?>("Unit") : null;
            if (id != null)
                this.refUnit = new Unknown((long)id);

            id = (cols.Contains("ReferencePath")) ? row.Field<Int64?>("ReferencePath") : null;
            if (id != null)
                this.refReferencePath = ObjectStore.Get<IfcReference>((long)id);
        }
    }
}
