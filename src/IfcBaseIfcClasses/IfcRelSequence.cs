/*
 * Exposes an ordering relation between two processes, with a sequence kind, an optional
 * user-defined kind and an optional time lag. The two text attributes live in the Attributes
 * collection and are read without EnsureLoaded. The process and lag references are cached fields
 * filled by LoadValues and resolved through ObjectStore after EnsureLoaded. The processes are
 * cached as Unknown id wrappers, and the lag as a typed object fetched by id.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcRelSequence : IfcRelConnects
	{
		private Unknown refRelatingProcess;
        private Unknown refRelatedProcess;
        private IfcLagTime refTimeLag;

        
        public IfcSequenceEnum? SequenceType
        {
            get
            {
                // The stored value may be a string naming an enum member or an enum value already;
                // any other content yields null.
                object a = Attributes["SequenceType"];
                // IsDefined guards Parse, so a string that names no member returns null instead of
                // throwing; both calls match names case-sensitively, so a name differing only in
                // case also gives null.
                if ((a is string) && !string.IsNullOrEmpty((string)a) && System.Enum.IsDefined(typeof(IfcSequenceEnum), a))
                    return (IfcSequenceEnum)System.Enum.Parse(typeof(IfcSequenceEnum), (string)a);
                if (a is IfcSequenceEnum) return (IfcSequenceEnum)a;
                return null;
            }
            set
            {
                // The nullable enum is stored as is, so the getter's enum branch handles it on the
                // next read.
                this.SetAttribute("SequenceType", value);
            }
        }


        public IfcLabel UserDefinedSequenceType
        {
          get
          {
              return (IfcLabel)(string)Attributes["UserDefinedSequenceType"];
          }
          set
          {
              this.SetAttribute("UserDefinedSequenceType", (string)value);
          }
        }

        public IfcProcess RelatingProcess
        {
          get
          {
              EnsureLoaded();
              if (refRelatingProcess == null) return null;
              return ObjectStore.Get<IfcProcess>(refRelatingProcess);
          }
          set
          {
              long id = ObjectStore.SetInstanceAttribute<IfcProcess>(this, "RelatingProcess", value);
              refRelatingProcess = new Unknown(id);
          }
        }   
        
        public IfcProcess RelatedProcess
        {
          get
          {
              EnsureLoaded();
              if (refRelatedProcess == null) return null;
              return ObjectStore.Get<IfcProcess>(refRelatedProcess);
          }
          set
          {
              long id = ObjectStore.SetInstanceAttribute<IfcProcess>(this, "RelatedProcess", value);
              refRelatedProcess = new Unknown(id);
          }
        }   
        
        public IfcLagTime TimeLag
        {
          get
          {
              EnsureLoaded();
              if (refTimeLag == null) return null;
              return ObjectStore.Get<IfcLagTime>(refTimeLag);
          }
          set
          {
              ObjectStore.SetInstanceAttribute<IfcLagTime>(this, "TimeLag", value);
              // The lag object itself is cached, unlike the processes, which keep only the store's
              // id.
              refTimeLag = value;
          }
        }
        

		#region CODE_INJECTION

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);

			DataColumnCollection columns = row.Table.Columns;

			if (columns.Contains("RelatingProcess")) 
			{ 
                var relating = row.Field<long?>("RelatingProcess");
                if ((relating).HasValue)
				{
                    refRelatingProcess = new Unknown((long)relating);
				}
			}
			if (columns.Contains("RelatedProcess")) 
			{ 
                var related = row.Field<long?>("RelatedProcess");
				if ((related).HasValue)
				{
                    refRelatedProcess = new Unknown((long)related);
				}
			}
			if (columns.Contains("TimeLag")) 
			{ 
                var time = row.Field<long?>("TimeLag");
                if ((time).HasValue)
				{
                    refTimeLag = ObjectStore.Get<IfcLagTime>((long)time, false, null);
				}
			}
		}


		#endregion
	}
}
