namespace Integration.Components.Loading
{
}
