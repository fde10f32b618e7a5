using VO;
using XSharp;
using Language = Languages.Language;

/// <summary>
/// A modal message box whose text stands in a multi-line edit (MLControl), so a long list can be
/// read and copied, closed with its OK button (OKControl).
/// </summary>
public class MLBoxOK : DialogWindow
{
    protected MultiLineEdit oMLControl;
    protected PushButton oOKControl;

    public MLBoxOK(object oOwner, string cCaption, string cText)
        : base(oOwner is __Usual uOwner ? __Usual.ToObject(uOwner) : oOwner, "IDD_DEFDLG", true)
    {
        this.Caption = cCaption;
        this.Size = new Dimension(400, 300);
        oMLControl = new MultiLineEdit(this, -1, new Point(10, 50), new Dimension(370, 200));
        oMLControl.TextValue = cText;
        oOKControl = new PushButton(this, 1, new Point(300, 10), new Dimension(80, 24), Language.GetLang("LANG_OK"));
        oOKControl.HyperLabel = new HyperLabel(new __Symbol("OK"), Language.GetLang("LANG_OK"));
    }

    public virtual MultiLineEdit MLControl => oMLControl;

    public virtual PushButton OKControl => oOKControl;

    public virtual void OK(params __Usual[] args)
    {
        this.EndDialog(1);
    }
}
