using System.Linq;
using System;
using Ifc.Base;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// 	Time series are often used to describe time related variations of physical or other           properties, i. e. values occurring over one time cycle. This generalized type is further specified to define the type of values given at        given time stamps.
    ///http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifctimeseries.htm
    /// </summary>
     
	public abstract class IfcTimeSeries : Instance, IfcMetricValueSelect, ISelectClass, IInstance, IfcObjectReferenceSelect, IfcResourceObjectSelect
    {		
		/// <summary>
		/// Unit is a select, so only its label is held; the inverse external references are fetched
		/// at load.
		/// </summary>
		private IInstance refUnit;
		private Aggregate<IfcExternalReferenceRelationship>	invAggHasExternalReference;
		
		/// <summary>
		/// 	Label or name given to the time series. This name is a case sensitive identifier within the time series                     planning environment.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcLabel.
		///</value>
        public IfcLabel Name {
			get { 
					return (IfcLabel)(string)Attributes["Name"];
			}
			set { 
					this.SetAttribute("Name", (string)value);
			}
		}
		
		/// <summary>
		/// 	Description or documentation about the time series, or why it is needed.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcText.
		///</value>
        public IfcText Description {
			get { 
					return (IfcText)(string)Attributes["Description"];
			}
			set { 
					this.SetAttribute("Description", (string)value);
			}
		}
		
		/// <summary>
		/// 	Actual start time being documented for the current time series evaluation. In case of scheduled time series, it can typically be left empty, in case of actual time, it defined the actual start time.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcDateTime.
		///</value>
        public IfcDateTime StartTime {
			// Start and end are kept as plain strings; their order and format are not checked.
			get { 
					return (IfcDateTime)(string)Attributes["StartTime"];
			}
			set { 
					this.SetAttribute("StartTime", (string)value);
			}
		}
		
		/// <summary>
		/// 	Actual end time being documented for the current time series evaluation. In case of scheduled time series, it can typically be left empty, in case of actual time, it defined the actual end time.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcDateTime.
		///</value>
        public IfcDateTime EndTime {
			get { 
					return (IfcDateTime)(string)Attributes["EndTime"];
			}
			set { 
					this.SetAttribute("EndTime", (string)value);
			}
		}
		
		/// <summary>
		/// 	Defines the type of values given for the time series.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcTimeSeriesDataTypeEnum.
		///</value>
        public IfcTimeSeriesDataTypeEnum TimeSeriesDataType {
			// Unset or unknown text reads as CONTINUOUS, so an unset value cannot be told apart
			// from CONTINUOUS.
			get { 
					object value = Attributes["TimeSeriesDataType"];
					if (value is string && !String.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcTimeSeriesDataTypeEnum), value))
						return (IfcTimeSeriesDataTypeEnum) Enum.Parse(typeof(IfcTimeSeriesDataTypeEnum), (string)value);
					else if ( value is IfcTimeSeriesDataTypeEnum)
						return (IfcTimeSeriesDataTypeEnum) value;
					else 
						return (IfcTimeSeriesDataTypeEnum)IfcTimeSeriesDataTypeEnum.CONTINUOUS;
			}
			// The enum value is stored as is; the getter accepts either a stored enum or its name
			// as text.
			set { 
					this.SetAttribute("TimeSeriesDataType", value);
			}
		}
		
		/// <summary>
		/// 	Define the overall origin of the data, whether it is measured from real processes, recalled from historic data and retransmitted, generated on specification, or computed.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcDataOriginEnum.
		///</value>
        public IfcDataOriginEnum DataOrigin {
			// Unset or unknown text reads as MEASURED, so an unset origin cannot be told apart
			// from MEASURED.
			get { 
					object value = Attributes["DataOrigin"];
					if (value is string && !String.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcDataOriginEnum), value))
						return (IfcDataOriginEnum) Enum.Parse(typeof(IfcDataOriginEnum), (string)value);
					else if ( value is IfcDataOriginEnum)
						return (IfcDataOriginEnum) value;
					else 
						return (IfcDataOriginEnum)IfcDataOriginEnum.MEASURED;
			}
			set { 
					this.SetAttribute("DataOrigin", value);
			}
		}
		
		/// <summary>
		/// 	The user defined type name for the origin of the data, in case the attribute PredefinedType has the value USERDEFINED.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcLabel.
		///</value>
        public IfcLabel UserDefinedDataOrigin {
			get { 
					return (IfcLabel)(string)Attributes["UserDefinedDataOrigin"];
			}
			set { 
					this.SetAttribute("UserDefinedDataOrigin", (string)value);
			}
		}
		
		/// <summary>
		/// 	Reference to the unit the time series is based on. This information is required to express for example pressure in bar versus mbar.          NOTE&amp;#160;&amp;#160;In certain cases it is required to use the Unit being used as part of the project setup, in other cases it is required to express values using a well defined unit.
		/// </summary>
        ///
        ///<value>
		/// 	An IfcUnit.
		///</value>
        public IfcUnit Unit {
			// Fetched untyped from the store and cast to IfcUnit; a null label gives null.
			get { 
					EnsureLoaded();
					if (this.refUnit == null) return null;
					return (IfcUnit) ObjectStore.Get(refUnit);
			}

			set {
					ObjectStore.SetInstanceAttribute(this, "Unit", (Instance)value);
					this.refUnit = value;
			}
		}
		
		/// <summary>
		///  INVERSE                          Reference to external sources of information regarding the type. For example, external information might describe, a datasheet with additional information for a specific pump model, extending the information that may be described.
		/// </summary>
        ///
        ///<value>
		/// 	A set of IfcExternalReferenceRelationship.
		///</value>
        public Aggregate<IfcExternalReferenceRelationship> HasExternalReference {
			// Read-only inverse: set only from the row and returned as a whole set, or null when
			// absent.
			get { 
					EnsureLoaded();
					if (this.invAggHasExternalReference == null) return null;
					return ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>(invAggHasExternalReference);
			}
		}
		

		
		
		
		/// <summary>
		/// Derives from Instance and does not call base.LoadValues; only Unit and
		/// HasExternalReference are read here.
		/// </summary>
		protected override void LoadValues(DataRow row)
		{

		    var columns = row.Table.Columns;	
			Nullable<long> refUnitLabel = null;

			if (columns.Contains("Unit")){
			    refUnitLabel = row.Field<Nullable<long>>("Unit");
			}
            if (refUnitLabel != null) {
				refUnit = new Unknown((long) refUnitLabel);
			}
			Nullable<long> invAggHasExternalReferenceLabel = null;

			if (columns.Contains("HasExternalReference")){
			    invAggHasExternalReferenceLabel = row.Field<Nullable<long>>("HasExternalReference");
			}
            if (invAggHasExternalReferenceLabel != null) {
				invAggHasExternalReference = ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>((long) invAggHasExternalReferenceLabel);
			}
		}			
    }
}
