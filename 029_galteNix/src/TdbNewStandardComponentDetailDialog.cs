using System.Runtime.CompilerServices;
using XSharp;
using XSharp.RDD;
using XSharp.RDD.Enums;
using XSharp.RT;
using VO;

public class TdbNewStandardComponentDetailDialog : TdbStandardComponentDetailWindow{
    /// <summary>
    /// Clears the change flag before closing, so nothing is saved on cancel. The dialog result is 0
    /// for cancel and 1 for OK.
    /// </summary>
    public virtual void Cancel(params __Usual[] args) {
        lHasChanged = false;
        this.EndDialog(0);
    }
    public virtual void OK(params __Usual[] args) {
        Save();
        this.EndDialog(1);
    }
}
