/*
 * Base factory for tree items. It holds the project and query options for subclasses to use: extra
 * parameters, limit-item parameters and their order, an extra WHERE text, and whether a project ID
 * parameter is used. Here Query is empty and Create, CreateChild and GetAll return null, so a
 * subclass has to override them to produce items.
 */
using System;
using System.Linq;
using XSharp;
using XSharp.RT;

namespace Torvoza.Galtenix.Classes
{
    public class LevelItemFactory
    {
        protected XSharp.__Array aExtraParams;
        private XSharp.__Array aLimitItemParams;
        /// <summary>
        /// Tells whether LimitItemParams go before ExtraParams; false unless set.
        /// </summary>
        private bool lLimitItemParamsBeforeExtraParams;
        protected Project oProject;
        protected String cExtraWhere;
        public bool lProjectIDParam;

        public bool LimitItemParamsBeforeExtraParams
        {
            get
            {
                return this.lLimitItemParamsBeforeExtraParams;
            }

            set
            {
                this.lLimitItemParamsBeforeExtraParams = value;
            }
        }

        public XSharp.__Array LimitItemParams
        {
            get
            {
                return this.aLimitItemParams;
            }

            // Stores the given array itself, so later changes made by the caller show here.
            set
            {
                XSharp.__Array aValue = value;
                this.aLimitItemParams = aValue;
            }
        }

        public XSharp.__Array ExtraParams
        {
            get
            {
                return this.aExtraParams;
            }

            set
            {
                this.aExtraParams = value;
            }
        }

        public virtual String ExtraWhere
        {
            get
            {
                return this.cExtraWhere;
            }

            set
            {
                this.cExtraWhere = value;
            }
        }

        public virtual Project Project
        {
            get
            {
                return this.oProject;
            }

            set
            {
                this.oProject = value;
            }
        }
        public virtual String Query { get { return ""; } }

        public virtual LevelItem Create(SQLQuery oQuery, Project oProject)
        {
            return null;
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { "oParent", "oProject", "nType" })]
        public virtual LevelItem CreateChild(params __Usual[] args)
        {
            // Clipper-style arguments in the order oParent, oProject, nType; missing positions
            // become NIL.
            int argCount = (args == null) ? 0 : args.Length;
            __Usual oParent = (argCount < 1) ? __Usual._NIL : args[0];
            __Usual oProject = (argCount < 2) ? __Usual._NIL : args[1];
            __Usual nType = (argCount < 3) ? __Usual._NIL : args[2];
            return null;
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public virtual LevelItem GetAll(params __Usual[] args)
        {
            return null;
        }


        public LevelItemFactory()
        {
            // Both constructors set the same defaults: empty arrays, an empty WHERE text (Concat
            // turns the null field into ""), and lProjectIDParam true.
            this.aExtraParams = new XSharp.__Array(new __Usual[] { });
            this.aLimitItemParams = new XSharp.__Array(new __Usual[] { });
            this.cExtraWhere = string.Concat(this.cExtraWhere);
            this.lProjectIDParam = true;
        }

        public LevelItemFactory(Project oProject)
        {
            this.aExtraParams = new XSharp.__Array(new __Usual[] { });
            this.aLimitItemParams = new XSharp.__Array(new __Usual[] { });
            this.cExtraWhere = string.Concat(this.cExtraWhere);
            this.lProjectIDParam = true;
            // The only difference from the parameterless constructor is that the project is
            // stored.
            this.oProject = oProject;
        }
    }
}
