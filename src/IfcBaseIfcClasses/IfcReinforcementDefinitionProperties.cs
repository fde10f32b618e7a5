/*
 * Adds a definition-type label and a list of section reinforcement properties to a predefined
 * property set. The label lives in the inherited attribute map. The list is an aggregate that
 * LoadValues caches from a row id, after the base class loads, and that the property resolves
 * through ObjectStore on each read.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcReinforcementDefinitionProperties : IfcPreDefinedPropertySet
    {
        private Aggregate<IfcSectionReinforcementProperties> aggReinforcementSectionDefinitions;

        public IfcLabel DefinitionType {
            get
            {
                // The value must be stored as a string or null for the cast to succeed.
                return (IfcLabel)(string)Attributes["DefinitionType"];
            }
            set
            {
                this.SetAttribute<string>("DefinitionType", (string)value);
            }
        }

        public Aggregate<IfcSectionReinforcementProperties> ReinforcementSectionDefinitions
        {
            get
            {
              EnsureLoaded();
              if(this.aggReinforcementSectionDefinitions == null) return null;
              return ObjectStore.Get<Aggregate<IfcSectionReinforcementProperties>>(this.aggReinforcementSectionDefinitions);
            }
            set
            {
                // SetAggregateAttribute runs before the field is assigned, so a failing store call
                // leaves the cached aggregate as it was.
                ObjectStore.SetAggregateAttribute<IfcSectionReinforcementProperties>(this, "ReinforcementSectionDefinitions", value);
                this.aggReinforcementSectionDefinitions = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection attrs = (DataColumnCollection)row.Table.Columns;
            long? ReinforcementSectionDefinitions = null;
            // An absent column or a null cell leaves the field unchanged. For example, an id of 12
            // caches ObjectStore.Get<Aggregate<IfcSectionReinforcementProperties>>(12, false).
            if (attrs.Contains("ReinforcementSectionDefinitions")) ReinforcementSectionDefinitions = row.Field<long?>("ReinforcementSectionDefinitions");
            if (ReinforcementSectionDefinitions.HasValue) this.aggReinforcementSectionDefinitions = ObjectStore.Get<Aggregate<IfcSectionReinforcementProperties>>((long)ReinforcementSectionDefinitions, false);
         }
    }
}
