using System;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>
    /// A set of profile definition which do not intersect, combined to form a profile definition which does not necessitate to be a set of connected profiles (can have gaps in between).
    /// </para>
    /// <para> Example: xyz
    /// </para>
    /// <para>
    /// The IfcCompositeProfileDef describes a collection of parameterized profiles that do not intersect and which respective placement - location and orientation in 2D space - may differ.
    /// </para>
    /// Attribute definitions
    /// <dl>
    /// <dt>Label</dt>
    /// <dd>
    /// <p>
    /// A label that may be applied to the profile definitions of the list. If no label is provided it may be assumed that all profile definitions held are not linked or linkable to the description through qualifiers.
    /// </p>
    /// </dd>
    /// <dt>Profiles</dt>
    /// <dd>
    /// <p>
    /// The collection of parameterized profiles.
    /// </p>
    /// </dd>
    /// </dl>
    /// </summary>
    public class IfcCompositeProfileDef : IfcProfileDef
    {
        /// <summary>
        /// A handle to the profile list, resolved through the store.
        /// </summary>
        private Aggregate<IfcProfileDef> aggProfiles;
        /// <summary>
        /// >> IfcProfileDef.ProfileType
        ///  >> IfcProfileDef.ProfileName
        ///  >> Label
        ///  >> Profiles
        /// </summary>
        public IfcLabel Label
        {
            get { return (IfcLabel)((string)Attributes["Label"]); }
            set { SetAttribute("Label", (string)value); }
        }

        /// <summary>The collection of parameterized profiles.
        /// </summary>
        /// <value>Attribute Type: LIST [1:?] OF IfcProfileDef</value>
        /// <remarks>
        /// <list type="bullet">
        /// <item><term><c>WR31</c>:</term><description>
        /// Recursive definitions of composite profile definitions are not allowed.</description></item>
        /// </list>
        /// </remarks>
        public Aggregate<IfcProfileDef> Profiles
        {
            get
            {
                // Loads before the null check.
                EnsureLoaded();
                if (aggProfiles == null) return null;
                return ObjectStore.Get<Aggregate<IfcProfileDef>>(aggProfiles);
            }
            set
            {
                // Nothing here stops a composite profile from containing itself.
                ObjectStore.SetAggregateAttribute<IfcProfileDef>(this,"Profiles",value);
                aggProfiles = value;
            }
        }

        /// <summary>
        /// Restores the profile list handle from the row.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection cols=row.Table.Columns;
            long? Profiles_val=null;
            // A missing column is treated as no list.
            if(cols.Contains("Profiles")){
                Profiles_val=row.Field<long?>("Profiles");
            }
            if(Profiles_val.HasValue){
                aggProfiles=ObjectStore.Get<Aggregate<IfcProfileDef>>(Profiles_val.Value);
            }
        }
    }

}
