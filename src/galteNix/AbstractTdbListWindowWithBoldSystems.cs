using VO;
using Torvoza.Galtenix.Classes;

   /// <summary>
   /// General helper class for showing the name in bold if the record is a system.
   /// </summary>
   public class AbstractTdbListWindowWithBoldSystems : AbstractTdbListWindow
   {
      /// <summary>
      /// Bold font used to draw names of records that are systems.
      /// </summary>
      protected Font ptrFontBold;

      public AbstractTdbListWindowWithBoldSystems()
      {
      }

      public AbstractTdbListWindowWithBoldSystems(object oOwner, Project oProject) : base(oOwner, oProject)
      {
      }

      public virtual Torvoza.Galtenix.Classes.DBRecord __GetTdbItem(ListViewItem oLVI)
      {
         return GetDBRecord(oLVI);
      }
   }
