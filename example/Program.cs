// The start: does Dynamo's part for the nodes. It builds a stand-in Revit document, hands it to the nodes
// through DocumentManager, calls them as a Dynamo graph would and prints what they return.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BIMBook;
using BIMBookRevitUtilities;
using RevitServices.Persistence;

// Ids follow the order of Add, starting at 1: the view gets 1, then door 2, handle 3, window 4,
// blank 5 and hidden 6. The printed ids below use these numbers.
var doc = new Document();
var view = doc.Add(new View());
doc.ActiveView = view;
var code = new Definition("BIMBook Code", ParameterType.Text);
var width = new Definition("Width", ParameterType.Length);

// Adds an instance to the document, gives it a "BIMBook Code" text parameter and puts it in the
// view only when shown is true.
FamilyInstance Instance(string value, bool shown)
{
    var instance = doc.Add(new FamilyInstance());
    instance.AddParameter(new Parameter(code, value));
    if (shown) view.Show(instance);
    return instance;
}

var door = Instance("D1", true);
// Widths are held in feet. 900 / 304.8 feet converts back through 0.3048 × 1000 to 900 mm when the
// value string is read.
door.AddParameter(new Parameter(width, 900 / 304.8, DisplayUnitType.DUT_MILLIMETERS));
var handle = Instance("H1", true);
// Sets handle's SuperComponent to door and records handle's id under door. The handle is also
// shown in the view, so it is not a top-level instance.
door.AddSubComponent(handle);
var window = Instance("W1", true);
window.AddParameter(new Parameter(width, 1200 / 304.8, DisplayUnitType.DUT_MILLIMETERS));
// blank has an empty code and hidden is not shown in the view. The tests expect both to be left
// out of the selections.
var blank = Instance("", true);
var hidden = Instance("D1", false);
// Set only after every instance exists and before the first node call, because the nodes read the
// document from here.
DocumentManager.Instance.CurrentDBDocument = doc;

string Ids(IEnumerable<Element> elements) => string.Join(", ", elements.Select(e => e.Id.IntegerValue));

var byName = SelectAndFilter.FamilyInstancesInViewByParameterName(new List<string> { "BIMBook Code" });
foreach (var pair in byName) Console.WriteLine($"FamilyInstancesInViewByParameterName[{pair.Key}]: {Ids(pair.Value)}");

// Recursive: the host's id, followed by its nested trees in parentheses. A null Nest prints just
// the id, so door 2 holding handle 3 prints "2(3)".
string Tree(NestedFamily family) =>
    family.Host.Id.IntegerValue + (family.Nest == null ? "" : "(" + string.Join(", ", family.Nest.Select(Tree)) + ")");
var trees = SelectAndFilter.NestedFamilyInstancesInViewByParameterName("BIMBook Code");
Console.WriteLine($"NestedFamilyInstancesInViewByParameterName: {string.Join(", ", trees.Select(Tree))}");
// Assumes the first tree is the door's. Contains searches below the host as well, so the handle
// counts.
Console.WriteLine($"tree of {door.Id.IntegerValue} contains {handle.Id.IntegerValue}: {trees[0].Contains(handle)}");

var version = ModelVersion.ByKnots(new List<BIKnot>
{
    BIKnot.ByIngredientParamAndValue(Ingredient.ByIndexedRecipeCode("1.1"), "BIMBook Code", "D1"),
    BIKnot.ByIngredientParamAndValue(Ingredient.ByIndexedRecipeCode("1.2"), "BIMBook Code", "W1"),
});
// Both D1 and W1 share this map, so each of them reports its Revit "Width" as Pset_Opening.Width.
var width2BIMBook = new Dictionary<string, RevitParameter> { { "Width", RevitParameter.ByParameterSetAndName("Pset_Opening", "Width") } };
// Keyed by matching parameter name, then matching value, then Revit parameter name, giving the
// BIMBook parameter.
var parameters = new Dictionary<string, Dictionary<string, Dictionary<string, RevitParameter>>>
{
    { "BIMBook Code", new Dictionary<string, Dictionary<string, RevitParameter>> { { "D1", width2BIMBook }, { "W1", width2BIMBook } } },
};
// Casts the two result entries to their lists. A missing key or another list type throws instead
// of printing.
void Print(string node, Dictionary<string, object> processed)
{
    foreach (ProcessedObject o in (List<ProcessedObject>)processed["ProcessedObjects"])
        Console.WriteLine($"{node} ProcessedObject {o.UniqueId}: knots {string.Join(", ", o.ProcessedKnots.Select(k => k.Knot.Ingredient.IndexedRecipeCode))}");
    foreach (ProcessedParameter p in (List<ProcessedParameter>)processed["ProcessedParameters"])
        Console.WriteLine($"{node} ProcessedParameter {p.RevitParameter.ParameterSet}.{p.RevitParameter.Name} of {p.ProcessedObject.UniqueId}: {p.Value} {p.Unit}");
    Console.WriteLine($"{node}: processed knots stored in the version: {version.ProcessedKnots.Count}");
}
Print("Process", ProcessedObjects.Process(version, byName, parameters));
// Runs after Process on the same version, so its stored count still includes what Process stored.
Print("UpdateProcessedObjects", ProcessedObjects.UpdateProcessedObjects(version, byName, parameters));
