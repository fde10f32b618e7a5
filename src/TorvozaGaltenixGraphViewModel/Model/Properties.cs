// The planner's resources namespace (Torvoza.Galtenix.Graph.Properties), which RoomBehaviour.cs
// imports; nothing of it is used by the first commit's files, so it holds no type.
namespace Torvoza.Galtenix.Graph.Properties
{
}
