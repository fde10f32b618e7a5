/*
 * A chooser limited to standard components. Both searches and suggestions use the
 * standard-component helpers, and the suggestions are the standard components of the component
 * type given to the constructor.
 */
using XSharp;
using XSharp.Internal;
using Torvoza.Galtenix.Midafen;

   public class TdbChooseStandardComponentDialog : TdbAbstractChooseTypeAndStandardCompDialog
   {
      /// <summary>
      /// TdbChooseStandardComponentDialog(oOwner, oProject, cComponentType): the suggestions are the
      /// standard components of the component type (classification) cComponentType.
      /// </summary>
      public TdbChooseStandardComponentDialog(object oOwner, object oProject, string cComponentType) : base(oOwner, oProject, null)
      {
         // No system is passed to the base constructor. The type is stored afterwards for the
         // helpers to use.
         this.cComponentType = cComponentType;
      }

      [ClipperCallingConvention(new string[] { })]
      public override __Array DoSearch(params __Usual[] args)
      {
         return this._SearchStandardComponents();
      }

      [ClipperCallingConvention(new string[] { })]
      public override __Array DoShowSuggestions(params __Usual[] args)
      {
         return this._GetStandardComponentsForComponentType();
      }
   }
