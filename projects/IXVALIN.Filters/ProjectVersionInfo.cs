/// <summary>
/// Holds version constants for the assembly and the project; both classes carry identical number
/// and info text.
/// </summary>
internal static class AssemblyVersionInfo
{
    internal const string Number = "19.2.0.1";
    internal const string InfoText = "trunk";
}
internal static class ProjectVersionInfo
{
    internal const string Number = "19.2.0.1";
    internal const string InfoText = "trunk";
}
