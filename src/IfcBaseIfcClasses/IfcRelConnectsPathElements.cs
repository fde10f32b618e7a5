/*
 * Extends the element connection with two connection-type enum values and two aggregates of
 * integers. The enum values live in the inherited Attributes collection. There they may be held
 * either as a name string or as an enum value, and the getters accept both. Unlike the single
 * references, the aggregates are resolved to Aggregate objects as soon as LoadValues reads their
 * ids. Their setters keep the passed aggregate itself after registering it with ObjectStore.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses
{
public class IfcRelConnectsPathElements : IfcRelConnectsElements
{
    // [0:?] [Aggregate of IfcInteger]
    private Aggregate<IfcInteger> aggRelatingPriorities;
    // [0:?] [Aggregate of IfcInteger]
    private Aggregate<IfcInteger> aggRelatedPriorities;

    public IfcConnectionTypeEnum RelatedConnectionType
    {
        get 
        {
            object val = Attributes["RelatedConnectionType"];
            // A string is parsed only if it is non-empty and exactly matches a member name. For
            // example, "ATEND" gives ATEND, while a misspelt or differently cased name fails
            // IsDefined and drops to the default below.
            if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcConnectionTypeEnum), val))
            {
                return (IfcConnectionTypeEnum)Enum.Parse(typeof(IfcConnectionTypeEnum), (string)val);
            }
            // Values written by the setter arrive as the enum itself, not a string, and are
            // returned unchanged.
            if (val is IfcConnectionTypeEnum)
            {
                return (IfcConnectionTypeEnum)val;
            }
            // Null, empty, unknown names and any other type all yield ATEND, so a missing
            // attribute cannot be told apart from an explicit ATEND.
            return IfcConnectionTypeEnum.ATEND;
        }
        set 
        {
            SetAttribute("RelatedConnectionType", value);
        }
    }

    public IfcConnectionTypeEnum RelatingConnectionType
    {
        get 
        {
            // Same parsing rules as RelatedConnectionType: an exact name string or an enum value,
            // otherwise ATEND.
            object val = Attributes["RelatingConnectionType"];
            if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcConnectionTypeEnum), val))
            {
                return (IfcConnectionTypeEnum)Enum.Parse(typeof(IfcConnectionTypeEnum), (string)val);
            }
            if (val is IfcConnectionTypeEnum)
            {
                return (IfcConnectionTypeEnum)val;
            }
            return IfcConnectionTypeEnum.ATEND;
        }
        set 
        {
            SetAttribute("RelatingConnectionType", value);
        }
    }

    public Aggregate<IfcInteger> RelatingPriorities
    {
        get
        {
            EnsureLoaded();
            if (aggRelatingPriorities == null)
            {
                return null;
            }
            // The cached field is already an Aggregate object, and it is handed back to
            // ObjectStore.Get to obtain the instance returned.
            return ObjectStore.Get<Aggregate<IfcInteger>>(aggRelatingPriorities);
        }
        set 
        {
            ObjectStore.SetAggregateAttribute<IfcInteger>(this, "RelatingPriorities", value);
            // Unlike the single references, the field holds the passed aggregate object rather
            // than an id wrapper.
            aggRelatingPriorities = value;
        }
    }

    public Aggregate<IfcInteger> RelatedPriorities
    {
        get
        {
            EnsureLoaded();
            if (aggRelatedPriorities == null)
            {
                return null;
            }
            return ObjectStore.Get<Aggregate<IfcInteger>>(aggRelatedPriorities);
        }
        set 
        {
            ObjectStore.SetAggregateAttribute<IfcInteger>(this, "RelatedPriorities", value);
            aggRelatedPriorities = value;
        }
    }

    protected override void LoadValues(DataRow row)
    {
      base.LoadValues(row);
      DataColumnCollection cols = row.Table.Columns;
      {
      long? val = null;
      if (cols.Contains("RelatingPriorities"))
      {
        val = row.Field<long?>("RelatingPriorities");
      }
      // Here the id is resolved at load time into an Aggregate, whereas the single references are
      // wrapped in Unknown and resolved only when read.
      if (val != null)
        aggRelatingPriorities = ObjectStore.Get<Aggregate<IfcInteger>>(val.Value);
      }
      {
      long? val = null;
      if (cols.Contains("RelatedPriorities"))
      {
        val = row.Field<long?>("RelatedPriorities");
      }
      if (val != null)
        aggRelatedPriorities = ObjectStore.Get<Aggregate<IfcInteger>>(val.Value);
      }
    }
}
}
