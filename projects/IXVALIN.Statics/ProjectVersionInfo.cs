/*
 * Version constants fed into the assembly attributes; the informational version joins the number
 * and the info text with a space.
 */
using System.Reflection;

[assembly: AssemblyVersion(ProjectVersionInfo.Number)]
[assembly: AssemblyInformationalVersion(ProjectVersionInfo.Number + " " + ProjectVersionInfo.InfoText)]


internal static class ProjectVersionInfo
{
    internal const string Number = "20.1.0.1";
    internal const string InfoText = "trunk";
}
