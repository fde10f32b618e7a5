// Stands in for XPMultiLineEdit, a themed VO multi-line edit control (no registry serves it here):
// the VO MultiLineEdit stand-in, which keeps the text, style and read-only state the code sets.
using VO;

public class XPMultiLineEdit : MultiLineEdit
{
    public XPMultiLineEdit()
    {
    }

    /// <summary>VO control form: (oOwner, xID, oPoint, oDimension, kStyle).</summary>
    public XPMultiLineEdit(object owner, object id = null, object point = null, object dimension = null, object style = null)
        : base(owner, id, point, dimension, style)
    {
    }
}
