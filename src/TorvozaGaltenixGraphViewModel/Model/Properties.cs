// The planner's resources namespace (Torvoza.Galtenix.Graph.Properties), which RoomBehaviour.cs
// imports; nothing of it is used, so it holds no type.
namespace Torvoza.Galtenix.Graph.Properties
{
}
