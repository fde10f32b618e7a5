/*
 * Describes a group of analysis results: an enum theory kind and a nullable flag from Attributes,
 * plus a reference to a load group and a read-only list of analysis models. LoadValues keeps the
 * reference as a key wrapped in Unknown and resolves the list at load time. The getters resolve
 * both through ObjectStore on every call.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    using Ifc.Base;
    /*
        IfcStructuralResultGroup exposes the following attributes:
        TheoryType		 - 	IfcAnalysisTheoryTypeEnum (System.Int32)
        IsLinear		  - 	System.Nullable<bool>
        ResultForLoadGroup 	- 	Unknown
        ResultGroupFor 		- 	Aggregate of IfcStructuralAnalysisModel
    */
    public partial class IfcStructuralResultGroup: IfcGroup
    {
        public IfcAnalysisTheoryTypeEnum TheoryType
        {
            get {
                object val = Attributes["TheoryType"];
                // A stored name is parsed only when it exactly matches a defined member, because
                // Enum.IsDefined is case-sensitive. An already typed enum value is returned as is.
                // Anything else, such as null, an empty string or an unmatched name, gives
                // FIRST_ORDER_THEORY.
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcAnalysisTheoryTypeEnum), val)) return (IfcAnalysisTheoryTypeEnum)Enum.Parse(typeof(IfcAnalysisTheoryTypeEnum), (string)val);
                if (val is IfcAnalysisTheoryTypeEnum) return (IfcAnalysisTheoryTypeEnum)val;
                else return IfcAnalysisTheoryTypeEnum.FIRST_ORDER_THEORY;
            }
            set { SetAttribute("TheoryType", value); }
        }
        public IfcBoolean IsLinear
        {
            get { return (IfcBoolean)(bool?)Attributes["IsLinear"];  }
            set { SetAttribute("IsLinear", (bool?)value );	}
        }
        Unknown refResultForLoadGroup;
        public IfcStructuralLoadGroup ResultForLoadGroup
        {
            get 
			{
				EnsureLoaded(); 
				return refResultForLoadGroup == null ? null : ObjectStore.Get< IfcStructuralLoadGroup>(refResultForLoadGroup); 
			}
			set 
			{
				// SetInstanceAttribute returns the store's key for the referenced group. Only that
				// key is kept, wrapped in Unknown, so each later get looks the object up again.
				long key = ObjectStore.SetInstanceAttribute(this, "ResultForLoadGroup",value);
				refResultForLoadGroup = new Unknown(key); 
			}
        }
        Aggregate< IfcStructuralAnalysisModel> invAggResultGroupFor;
        public Aggregate< IfcStructuralAnalysisModel> ResultGroupFor
        {
            get 
			{ 
				EnsureLoaded(); 
				return invAggResultGroupFor == null ? null : ObjectStore.Get< Aggregate<IfcStructuralAnalysisModel> >(invAggResultGroupFor); 
			}
        }
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;
            long? refKey_0 = null;
            if (cols.Contains("ResultForLoadGroup")) refKey_0 = row.Field<long?>("ResultForLoadGroup");
            if (refKey_0  != null) refResultForLoadGroup = new Unknown(refKey_0.Value);
            long? invKey_1 = null;
            if (cols.Contains("ResultGroupFor")) invKey_1 = row.Field<long?>("ResultGroupFor");
            if (invKey_1  != null) invAggResultGroupFor = ObjectStore.Get< Aggregate< IfcStructuralAnalysisModel> >(invKey_1.Value, false);
        }
    }
}
