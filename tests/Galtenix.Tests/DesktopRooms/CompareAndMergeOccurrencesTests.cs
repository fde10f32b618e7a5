using Desktop.Rooms;
using Desktop.Rooms.Services;
using Domain.Services;
using Frontend.Infrastructure.Data;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Ninject;
using Npgsql;
using Xunit;

namespace Galtenix.Tests.DesktopRooms
{
    /// <summary>
    /// Comparing the equipment of two rooms and merging it into the target room, through the
    /// services as DesktopRoomsModule binds them, on the test database.
    /// </summary>
    public class CompareAndMergeOccurrencesTests : IDisposable
    {
        private readonly NpgsqlTestExecuter executer;
        private readonly StandardKernel kernel = new();

        public CompareAndMergeOccurrencesTests()
        {
            // The composite type mapping applies to connections of a connection string first used
            // after it is registered: this test gets its own.
            NpgsqlUtil.RegisterCustomPgTypes();
            var connection = new NpgsqlConnection(TestDatabase.ConnectionString + ";Application Name=rooms-compare");
            connection.Open();
            executer = new NpgsqlTestExecuter(connection);
            kernel.Load(new DesktopRoomsModule());
            kernel.Bind<ISqlExecuter>().ToConstant(executer);
        }

        public void Dispose()
        {
            kernel.Dispose();
            executer.Dispose();
        }

        private int Scalar(string sql) => Convert.ToInt32(executer.ExecuteScalar(sql, null));

        [Fact]
        public void The_source_rooms_equipment_is_merged_into_the_target_room()
        {
            var source = Scalar("INSERT INTO room (name) VALUES ('Lab 1') RETURNING id");
            var target = Scalar("INSERT INTO room (name) VALUES ('Lab 2') RETURNING id");
            var items = Enumerable.Range(0, 4).Select(i => Scalar($"INSERT INTO article (no) VALUES ('M{i}') RETURNING article_id")).ToArray();
            int Occurrence(int item, int room, int quantity) =>
                Scalar($"INSERT INTO occurrence (article_id, room_id, quantity) VALUES ({item}, {room}, {quantity}) RETURNING occurrence_id");
            var onlySource = Occurrence(items[0], source, 2);
            var equalSource = Occurrence(items[1], source, 3);
            var differentSource = Occurrence(items[2], source, 1);
            var equalTarget = Occurrence(items[1], target, 3);
            var differentTarget = Occurrence(items[2], target, 5);
            var onlyTarget = Occurrence(items[3], target, 1);

            var comparison = kernel.Get<ICompareOccurrencesService>().CompareRoomOccurrences(source, target).ToList();
            Assert.Equal(new[]
            {
                (onlySource, (int?)null, OccurrenceComparisonStatus.OnlyInSource),
                (equalSource, equalTarget, OccurrenceComparisonStatus.Equal),
                (differentSource, differentTarget, OccurrenceComparisonStatus.Different),
            }, comparison.Where(c => c.SourceOccurrenceId != null).Select(c => (c.SourceOccurrenceId.Value, c.TargetOccurrenceId, c.Status)));
            Assert.Contains(comparison, c => c.SourceOccurrenceId == null && c.TargetOccurrenceId == onlyTarget && c.Status == OccurrenceComparisonStatus.OnlyInTarget);

            Assert.True(kernel.Get<IMergeOccurrencesService>().MergeOccurrences(source, target));

            var targetEquipment = new List<(int, decimal)>();
            executer.ExecuteToReader($"SELECT article_id, quantity FROM occurrence WHERE room_id = {target} ORDER BY article_id",
                r => { while (r.Read()) targetEquipment.Add((r.GetInt32(0), r.GetDecimal(1))); }, null);
            Assert.Equal(new[] { (items[0], 2m), (items[1], 3m), (items[2], 1m), (items[3], 1m) }, targetEquipment);
            Assert.All(kernel.Get<ICompareOccurrencesService>().CompareRoomOccurrences(source, target),
                c => Assert.Contains(c.Status, new[] { OccurrenceComparisonStatus.Equal, OccurrenceComparisonStatus.OnlyInTarget }));
        }
    }
}
