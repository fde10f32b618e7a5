namespace Integration.Concepts.Components.Loading
{
}
