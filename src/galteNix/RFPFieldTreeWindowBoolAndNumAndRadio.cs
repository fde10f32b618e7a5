/*
 * Shows the project's RFP fields from RFPWindowCache as a tree. It applies the same filter as the
 * article tree: only numeric, boolean or radio-selector fields that are not GUI fields. A
 * double-click sends RFPFIELDCHOOSEN to the owner, which then reads the selection back from this
 * tree.
 */
using System;
using Torvoza.Galtenix.Classes;
using Domain.DynGui;
using XSharp;
using VO;
using Infrastructure;
using static XSharp.RT.Functions;

public class RFPFieldTreeWindowBoolAndNumAndRadio : FieldTreeWindow
{
    private static readonly __Symbol symRFPFieldChoosen = new __Symbol("RFPFIELDCHOOSEN");

    protected DataWindow oOwner;
    public RFPFieldTreeWindowBoolAndNumAndRadio(
        DataWindow oOwner,
        Project oProject,
        Point oPoint,
        Dimension oDimension)
        : base(oOwner,
                  oProject,
                  oPoint,
                  oDimension,
                  oProject.RFPWindowCache)
    {
        this.oOwner = oOwner;
        this.oProject = oProject;
        BuildTreeView();
    }

    public override bool IncludeThisField(FieldCache oFiC)
    {
        if (oFiC.IsGui)
        {
            return false;
        }
        // A text field, for instance, returns false here and never appears.
        if (!((oFiC.Type == FieldDataType.Numeric || oFiC.Type == FieldDataType.Boolean || oFiC.Type == FieldDataType.Radioselector)))
        {
            return false;
        }
        return true;
    }


    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public override __Usual TreeViewMouseButtonDoubleClick(params __Usual[] aArgs)
    {
        // No value travels with the message. The owner's RFPFieldChoosen calls GetSelectedValue
        // itself.
        Send(oOwner, symRFPFieldChoosen);
        return __Usual._NIL;
    }
}
