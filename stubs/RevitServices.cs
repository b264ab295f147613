// Stand-in for Dynamo for Revit's RevitServices (Dynamo is a host program that is not served here):
// the document that Dynamo hands to the nodes, set here by the host (the example, a test).
using Autodesk.Revit.DB;

namespace RevitServices.Persistence
{
    /// <summary>
    /// Gives the nodes the Revit document that the host has open.
    /// </summary>
    public class DocumentManager
    {
        public static DocumentManager Instance { get; } = new DocumentManager();
        public Document CurrentDBDocument { get; set; }
    }
}

namespace RevitServices.Elements
{
    /// <summary>
    /// Holds the namespace that the library's using names; nothing calls into it.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace RevitServices.Transactions
{
    /// <summary>
    /// Holds the namespace that the library's using names; nothing calls into it.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
