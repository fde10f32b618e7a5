/*
 * Creates, saves and deletes room groups and room group types, and reports how the rooms of the
 * current project are spread over the groups of one type. The Create methods only build objects in
 * memory, so callers must pass them to Save to store them. Saving and deleting use a persister
 * fetched from the factory on each call.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Infrastructure.ORM.Property.Mapper;

namespace Domain.Services.Rooms
{
    internal class RoomGroupService : IRoomGroupService
    {
        private readonly ISqlExecuter executer;
        private readonly IProject project;
        private readonly IDbItemBuilder<Room> roomBuilder;
        private readonly IDbItemPersisterFactory persisterFactory;
        private readonly IItemPropertyMapper<Room> propertyMapper;

        /// <summary>
        /// Returned as the same array instance on every call to GetIfcClassications.
        /// </summary>
        private static readonly string[] IfcChoices = { "Space Category (BOMA)", "Space Category (Owner)",
                                    "Space Occupant Organization Billing ID", "Space Occupant Organization ID",
                                    "Space Occupant Sub-Organization ID", "Space Type (Owner)" };

        public RoomGroupService( ISqlExecuter executer, IProject project,
            IDbItemBuilder<Room> roomBuilder, IDbItemPersisterFactory persisterFactory, IItemPropertyMapper<Room> propertyMapper )
        {
            this.executer = executer;
            this.project = project;
            this.roomBuilder = roomBuilder;
            this.persisterFactory = persisterFactory;
            this.propertyMapper = propertyMapper;
        }
        /// <summary>
        /// The group is not stored here; it starts with a planned gross-net factor of 1 and no
        /// colour set, so Save can assign one.
        /// </summary>
        public RoomGroup Create( string name, RoomGroupType roomGroupParent )
        {
            var roomGroup = new RoomGroup
            {
                GroupType = roomGroupParent,
                Name = name,
                PlannedGrossNetFactor = 1
            };
            return roomGroup;
        }

        public bool Save( RoomGroup roomGroup )
        {
            // A null or empty name throws ArgumentException before anything is written, and the
            // colour below is derived from the name.
            if (string.IsNullOrEmpty( roomGroup.Name ))
            {
                throw new ArgumentException( "RoomGroup need name" );
            }
            // Only a new group without a colour gets one; an existing group with an empty colour
            // is saved as it is.
            if (string.IsNullOrEmpty( roomGroup.Color ) && roomGroup.IsNew)
            {
                roomGroup.Color = GenerateRandomStringColor( roomGroup.Name );
            }

            IDbItemPersister<RoomGroup> persister = persisterFactory.Get<RoomGroup>();
            return persister.Save( roomGroup );
        }

        public bool Delete( RoomGroup roomGroup )
        {
            IDbItemPersister<RoomGroup> persister = persisterFactory.Get<RoomGroup>();
            return persister.Delete( roomGroup );
        }

        public RoomGroupType CreateGroupType( string name )
        {
            return new RoomGroupType { Name = name };
        }

        public bool Save( RoomGroupType roomGroupType )
        {
            IDbItemPersister<RoomGroupType> persister = persisterFactory.Get<RoomGroupType>();
            return persister.Save( roomGroupType );
        }

        public bool Delete( RoomGroupType roomGroupType )
        {
            IDbItemPersister<RoomGroupType> persister = persisterFactory.Get<RoomGroupType>();
            return persister.Delete( roomGroupType );
        }

        public IEnumerable<string> GetIfcClassications()
        {
            return IfcChoices;
        }

        public IEnumerable<RoomGroupAreas> GetRoomGroupAreas( int roomGroupTypeId )
        {
            // Parameters are bound by name and the project id comes from the injected project, so
            // the totals cover only the current project; rows come back ordered by the first
            // column.
            var query = @"SELECT * FROM zone_type_sums_by_id(:room_group_type_id, :project_id) ORDER BY 1;";

            var parameters = new ParamDictionary {
                {"room_group_type_id", roomGroupTypeId},
                {"project_id", project.Id}
            };

            ISqlEnumerableResult result = this.executer.ExecuteQuery( query, parameters );
            // A failed query and an empty result both give an empty sequence, so callers cannot
            // tell them apart.
            if (!result.Success || result.EOF)
            {
                return Enumerable.Empty<RoomGroupAreas>();
            }

            var areas = new List<RoomGroupAreas>();
            while (!result.EOF)
            {
                var rooms = new RoomGroupAreas
                {
                    RoomGroupId = result.FieldGetIntByName( "id" ),
                    RoomCount = result.FieldGetIntByName( "no_rooms" ),
                    RoomTemplateCount = result.FieldGetIntByName( "no_std_rooms" ),
                    SumProgrammedNetArea = Convert.ToDecimal( result.FieldGetObjectByName( "sum_programmed" ) ),
                    SumProgrammedGrossArea = Convert.ToDecimal( result.FieldGetObjectByName( "sum_programmed_gross" ) ),
                    SumDesignedNetArea = Convert.ToDecimal( result.FieldGetObjectByName( "sum_aqtual" ) )
                };

                areas.Add( rooms );

                // Skip(1) moves on to the next row; without it the loop would never reach EOF.
                result.Skip(1);
            }

            return areas;
        }

        public IEnumerable<RoomsInRoomGroup> GetRoomsInRoomGroups( RoomGroupType roomGroupType )
        {
            // The room group is an extra attribute tied to the group type id, so it must be
            // requested with WithAttribute before GetValue can read it below.
            var roomGroupProperty = this.propertyMapper.GetExtraRelatedPropertyDefinition<RoomGroup>( roomGroupType.Id );

            IEnumerable<Room> rooms = this.roomBuilder.Filter( RoomFilters.FilterByRoomGroupType( this.project.Id, roomGroupType.Id ) )
                .WithAttribute( roomGroupProperty )
                .Get();

            if (!rooms.Any())
            {
                return Enumerable.Empty<RoomsInRoomGroup>();
            }

            var roomsInRoomGroups = new Dictionary<int, RoomsInRoomGroup>();
            var result = new List<RoomsInRoomGroup>();

            foreach (Room room in rooms)
            {
                var roomGroup = room.GetValue( roomGroupProperty ) as RoomGroup;

                // Every room that the filter matches must carry a group; a room without one stops
                // the whole call with an OrmException.
                if (roomGroup == null)
                {
                    throw new OrmException( "Could not find room group for room " + room.RoomFunctionNumber + " in room group type " + roomGroupType.Name );
                }

                // The dictionary finds a group by id, and the list keeps groups in the order their
                // first room appears. For example, rooms A(g2), B(g1), C(g2) give g2 holding A and
                // C, then g1 holding B.
                if (!roomsInRoomGroups.ContainsKey( roomGroup.Id ))
                {
                    var newGroup = new RoomsInRoomGroup( roomGroup.Id );
                    roomsInRoomGroups.Add( newGroup.RoomGroupId, newGroup );
                    result.Add( newGroup );
                }

                var roomsInRoomGroup = roomsInRoomGroups[roomGroup.Id];
                roomsInRoomGroup.AddRoom( room );
            }
            return result;
        }

        private static string GenerateRandomStringColor( string baseName )
        {
            // Seeded by the name's hash, so the same name with the same hash always gives the same
            // colour.
            var random = new Random( baseName.GetHashCode() );
            var randomInteger = random.Next( 0, 0xffffff );
            // Next's upper bound is exclusive, so the value stays below 0xFFFFFF; it prints as six
            // uppercase hex digits after #FF, so for example 255 gives #FF0000FF.
            return string.Format( "#FF{0:X6}", randomInteger );
        }
    }
}
