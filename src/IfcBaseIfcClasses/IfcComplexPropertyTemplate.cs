using System;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>
    /// A property set template is used to define a collection of property templates that may then be used as a pre-defined list of properties that may be assigned to a property set. The template may also be used to define a complex value.
    /// </para>
    /// Remarks
    /// <list type="bullet">
    /// <item>
    /// Formal propositions: <para>
    /// WR1 : If the TemplateType is set to P_SINGLEVALUE, P_ENUMERATEDVALUE, P_BOUNDEDVALUE, P_LISTVALUE, P_TABLEVALUE or P_REFERENCEVALUE the property depends on a primary measure value and hence PrimaryMeasureType must be set;
    /// otherwise PrimaryMeasureType must be NIL.
    /// </para>
    /// </item>
    /// </list>
    /// Attributes:
    /// [1:1] TemplateType : the type of complex property template.
    /// [0:?] HasPropertyTemplates : a set of property templates that describe the complex property;
    /// this attribute is only used if the template type is P_COMPLEX.
    /// </summary>
    public class IfcComplexPropertyTemplate : IfcPropertyTemplate
    {
        /// <summary>
        /// A handle to the nested templates, resolved through the store.
        /// </summary>
        private Aggregate<IfcPropertyTemplate> aggHasPropertyTemplates;
        /// <summary>
        ///  >> IfcPropertyTemplate.Name
        ///  >> IfcPropertyTemplate.Description
        ///  >> UsageName
        ///  >> TemplateType
        ///  >> HasPropertyTemplates
        /// </summary>
        public IfcLabel UsageName
        {
            get { return (IfcLabel)((string)Attributes["UsageName"]); }
            set { SetAttribute("UsageName", (string)value); }
        }

        /// <summary>[1:1] TemplateType : the type of complex property template.
        /// </summary>
        /// <value>Attribute Type: IfcComplexPropertyTemplateTypeEnum</value>
        public IfcComplexPropertyTemplateTypeEnum? TemplateType
        {
            get
            {
                // TemplateType is read like the other enums: a stored name or an enum value.
                object e = Attributes["TemplateType"];
                // Empty or unknown text gives null; no default is put in its place.
                if (e is string && !string.IsNullOrEmpty((string)e) && Enum.IsDefined(typeof(IfcComplexPropertyTemplateTypeEnum), e))
                    return (IfcComplexPropertyTemplateTypeEnum)Enum.Parse(typeof(IfcComplexPropertyTemplateTypeEnum),(string)e);
                else if(e is IfcComplexPropertyTemplateTypeEnum)
                    return (IfcComplexPropertyTemplateTypeEnum)e;
                else return null;
            }
            set { SetAttribute("TemplateType", value); }
        }

        /// <summary>[0:?] HasPropertyTemplates : a set of property templates that describe the complex property;
        /// this attribute is only used if the template type is P_COMPLEX.
        /// </summary>
        /// <value>Attribute Type: SET [0:?] OF IfcPropertyTemplate</value>
        public Aggregate<IfcPropertyTemplate> HasPropertyTemplates
        {
            get
            {
                EnsureLoaded();
                if (aggHasPropertyTemplates == null) return null;
                return ObjectStore.Get<Aggregate<IfcPropertyTemplate>>(aggHasPropertyTemplates);
            }
            set
            {
                // Saved whatever TemplateType is; nothing here limits use to P_COMPLEX.
                ObjectStore.SetAggregateAttribute<IfcPropertyTemplate>(this,"HasPropertyTemplates",value);
                aggHasPropertyTemplates = value;
            }
        }

        /// <summary>
        /// Restores the template list handle from the row.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection cols=row.Table.Columns;
            long? HasPropertyTemplates_val=null;
            // A missing column is handled like a null id.
            if(cols.Contains("HasPropertyTemplates")){
                HasPropertyTemplates_val=row.Field<long?>("HasPropertyTemplates");
            }
            if(HasPropertyTemplates_val.HasValue){
                aggHasPropertyTemplates=ObjectStore.Get<Aggregate<IfcPropertyTemplate>>(HasPropertyTemplates_val.Value);
            }
        }
    }

}
