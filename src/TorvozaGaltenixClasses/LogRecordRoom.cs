/*
 * A log entry tied to a room. After the base fields are loaded, a Room is built from the row's
 * room id, reusing the same query row and the flag true.
 */
namespace Torvoza.Galtenix.Classes
{
    public class LogRecordRoom : LogRecordNew
    {
        protected Room oRoom;
        public virtual Room Room
        {
            get
            {
                return oRoom;
            }
        }
        public override bool Load(SQLQuery oQuery)
        {
            base.Load(oQuery);
            oRoom = new Room(
                (int)oQuery.FieldGetByName("room"),
                oProject,
                oQuery, true);
            return true;
        }

        public LogRecordRoom(int nID, Project oProject, string cTableName, string cLogName) : base(nID, oProject, cTableName, cLogName)
        {
        }
    
    }
}
