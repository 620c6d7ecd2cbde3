// Stands in for Unity Analytics (UnityEngine.Analytics): a game file imports the namespace but
// uses nothing of it, so this only makes the namespace exist.
namespace UnityEngine.Analytics
{
    internal static class AnalyticsNamespace
    {
    }
}
