using Autodesk.Revit.DB;
using RevitServices.Persistence;
using Xunit;

// The nodes read the one document that DocumentManager holds: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BIMBookRevitUtilities.Tests
{
    /// <summary>
    /// A stand-in document, handed to the nodes as Dynamo would, with instances added to it.
    /// </summary>
    internal class Model
    {
        public static readonly Definition Code = new Definition("Code", ParameterType.Text);
        public readonly Document Doc = new Document();

        public Model()
        {
            Doc.ActiveView = Doc.Add(new View());
            // Each new Model replaces the document the nodes read, so every test must build its
            // own before calling a node.
            DocumentManager.Instance.CurrentDBDocument = Doc;
        }

        public FamilyInstance Instance(bool shown, params Parameter[] parameters)
        {
            var instance = Doc.Add(new FamilyInstance());
            foreach (var parameter in parameters) instance.AddParameter(parameter);
            if (shown) Doc.ActiveView.Show(instance);
            return instance;
        }

        /// <summary>
        /// A shown instance whose Code text parameter holds the given value.
        /// </summary>
        public FamilyInstance Instance(string code) => Instance(true, new Parameter(Code, code));
    }
}
