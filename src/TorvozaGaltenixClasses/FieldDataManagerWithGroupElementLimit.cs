/*
 * Lets a manager restrict its loading to one group element. Assigning the limit clears lDataLoaded
 * so that the next Get reloads; the cache itself is emptied by _LoadFromQuery during that reload.
 */
using System.Runtime.CompilerServices;
using XSharp;
using Domain.Services.DynGUI;
using Library_XSharp;
using Torvoza.Galtenix.Library;

namespace Torvoza.Galtenix.Classes {
    public abstract class FieldDataManagerWithGroupElementLimit : FieldDataManager {

    protected Domain.DynGui.GroupElementCache oLimitToElement;

    public FieldDataManagerWithGroupElementLimit(Project oProject) : base(oProject) { }

    public virtual Domain.DynGui.GroupElementCache LimitToGroupElementCache { set {
      lDataLoaded = false;
      oLimitToElement = value;
    } }
  }
}
