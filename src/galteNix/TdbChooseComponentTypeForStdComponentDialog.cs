/*
 * A chooser limited to component types: searches go to the type search, and suggestion requests
 * write a warning to the debug output and return an empty array.
 */
using XSharp;
using XSharp.Internal;
using Torvoza.Galtenix.Midafen;
using static Library_XSharp.Functions;

   public class TdbChooseComponentTypeForStdComponentDialog : TdbAbstractChooseTypeAndStandardCompDialog
   {
      [ClipperCallingConvention(new string[] { })]
      public override __Array DoSearch(params __Usual[] args)
      {
         return this._SearchComponentTypes();
      }

      [ClipperCallingConvention(new string[] { })]
      public override __Array DoShowSuggestions(params __Usual[] args)
      {
         DebugOutput("WARNING: No suggestions for standard components");

         // An empty array leaves the list with no suggestions.
         return new __Array(new object[]{});
      }
   }
