/*
 * Holds the pieces of one log query: the SELECT, FROM and WHERE text, plus one parameter array for
 * the select part and one for the from and where parts. The constructor turns the three text parts
 * into empty strings, since they have no initializer. The two parameter arrays stay null until a
 * caller assigns them.
 */
using System;
using XSharp;

namespace Torvoza.Galtenix.Classes
{
    public class GetLogQueryInfo
    {
        string cSelectPart;
        string cFromPart;
        string cWherePart;
        public virtual String SelectPart
        {
            get
            {
                return cSelectPart;
            }
            set
            {
                cSelectPart = value;
            }
        }
        public virtual String FromPart
        {
            get
            {
                return cFromPart;
            }
            set
            {
                cFromPart = value;
            }
        }
        public virtual String WherePart
        {
            get
            {
                return cWherePart;
            }
            set
            {
                cWherePart = value;
            }
        }
        public virtual __Array FromWhereParams
        {
            get;
            set;
        }
        public virtual __Array SelectParams
        {
            get;
            set;
        }
        public GetLogQueryInfo()
        {
            cSelectPart = cSelectPart ?? "";
            cFromPart = cFromPart ?? "";
            cWherePart = cWherePart ?? "";
        }
    }
}
