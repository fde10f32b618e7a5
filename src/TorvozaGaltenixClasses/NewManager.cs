/*
 * A manager whose search, import, column and export attribute lists all come from the
 * AttributeBuilder given to its constructor. Each override forwards its arguments unchanged and
 * returns the builder's array. The builder is exposed read-only and never replaced, so a different
 * builder needs a new manager.
 */
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    public class NewManager : Manager
    {
        protected AttributeBuilder oAttributeBuilder;
        public AttributeBuilder AttributeBuilder
        {
            get
            {
                return oAttributeBuilder;
            }
        }
        public NewManager(Project oProject, AttributeBuilder oAttributeBuilder) : base(oProject)
        {
            this.oAttributeBuilder = oAttributeBuilder;
        }
        public override __Array SearchAttribs()
        {
            return oAttributeBuilder.SearchAttribs();
        }
        public override __Array ImportAttribs()
        {
            return oAttributeBuilder.ImportAttribs();
        }
        public override __Array DbRecordColumns(__Array aDontIncludeSyms)
        {
            return oAttributeBuilder.DbRecordColumns(aDontIncludeSyms);
        }
        public override __Array DbRecordColumnsVAR(__Array aDontIncludeSyms, __Array aDefaultOnSyms)
        {
            return oAttributeBuilder.DbRecordColumnsVAR(aDontIncludeSyms, aDefaultOnSyms);
        }
        public override __Array ExportAttributes()
        {
            return oAttributeBuilder.ExportAttributes();
        }
    }
}
