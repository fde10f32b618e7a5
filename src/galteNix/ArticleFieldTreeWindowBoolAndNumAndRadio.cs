/*
 * Shows the project's article fields from ArticleTypeWindowCache as a tree, keeping only numeric,
 * boolean and radio-selector fields that are not GUI fields. On a double-click it sends
 * ARTICLEFIELDCHOOSEN to its owner, which then reads the selected value back from this tree.
 */
using System;
using Torvoza.Galtenix.Classes;
using Domain.DynGui;
using XSharp;
using VO;
using Infrastructure;
using static XSharp.RT.Functions;

public class ArticleFieldTreeWindowBoolAndNumAndRadio : FieldTreeWindow
{
    private static readonly __Symbol symArticleFieldChoosen = new __Symbol("ARTICLEFIELDCHOOSEN");

    protected DataWindow oOwner;
    public ArticleFieldTreeWindowBoolAndNumAndRadio(
        DataWindow oOwner,
        Project oProject,
        Point oPoint,
        Dimension oDimension)
        : base(oOwner,
                  oProject,
                  oPoint,
                  oDimension,
                  oProject.ArticleTypeWindowCache)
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
        // A text field, for instance, fails this test and is left out of the tree.
        if (!((oFiC.Type == FieldDataType.Numeric || oFiC.Type == FieldDataType.Boolean || oFiC.Type == FieldDataType.Radioselector)))
        {
            return false;
        }
        return true;
    }


    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public override __Usual TreeViewMouseButtonDoubleClick(params __Usual[] aArgs)
    {
        // The message carries no value. The owner's ArticleFieldChoosen gets the selection itself
        // with GetSelectedValue.
        Send(oOwner, symArticleFieldChoosen);
        return __Usual._NIL;
    }
}
