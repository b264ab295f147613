/*
 * Tests the two processing nodes on a fresh model, feeding them the per-name dictionary directly
 * instead of calling the selection node. The shared version has three knots: two on D1 and one on
 * W1. Only D1 has a parameter map. Process must return matching objects and their read values, and
 * store each knot in the version once across runs. UpdateProcessedObjects returns the same kind of
 * result but leaves the version's stored knots empty.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BIMBook;
using Xunit;

namespace BIMBookRevitUtilities.Tests
{
    public class ProcessedObjectsTests
    {
        /// <summary>
        /// Every mapped Revit name points to this one instance, so a test can check identity with
        /// Assert.Same.
        /// </summary>
        private static readonly RevitParameter Width = RevitParameter.ByParameterSetAndName("Pset", "Width");

        /// <summary>
        /// A new version per call keeps the knots stored by one test out of the others.
        /// </summary>
        private static ModelVersion Version() => ModelVersion.ByKnots(new List<BIKnot>
        {
            BIKnot.ByIngredientParamAndValue(Ingredient.ByIndexedRecipeCode("1.1"), "Code", "D1"),
            BIKnot.ByIngredientParamAndValue(Ingredient.ByIndexedRecipeCode("1.2"), "Code", "D1"),
            BIKnot.ByIngredientParamAndValue(Ingredient.ByIndexedRecipeCode("2.1"), "Code", "W1"),
        });

        /// <summary>
        /// Maps each given Revit name to Width, under D1 only. With no names, D1 gets an empty map.
        /// </summary>
        private static Dictionary<string, Dictionary<string, Dictionary<string, RevitParameter>>> Parameters(params string[] revitNames) =>
            new Dictionary<string, Dictionary<string, Dictionary<string, RevitParameter>>>
            {
                { "Code", new Dictionary<string, Dictionary<string, RevitParameter>> { { "D1", revitNames.ToDictionary(n => n, n => Width) } } },
            };

        private static Dictionary<string, List<FamilyInstance>> InView(params FamilyInstance[] instances) =>
            new Dictionary<string, List<FamilyInstance>> { { "Code", instances.ToList() } };

        [Fact]
        public void Process_GivesObjectsAndParametersOfMatchingElementsAndStoresTheirKnots()
        {
            var model = new Model();
            var door = model.Instance(true, new Parameter(Model.Code, "D1"),
                new Parameter(new Definition("Width", ParameterType.Length), 900 / 304.8, DisplayUnitType.DUT_MILLIMETERS));
            var version = Version();

            // W1 matches knot 2.1 but has no entry in the parameter map. The test expects it to be
            // left out of the objects.
            var result = ProcessedObjects.Process(version, InView(door, model.Instance("W1")), Parameters("Width"));

            var processedObject = Assert.Single((List<ProcessedObject>)result["ProcessedObjects"]);
            Assert.Equal(door.UniqueId, processedObject.UniqueId);
            // Expected in the version's knot order.
            Assert.Equal(new[] { "1.1", "1.2" }, processedObject.ProcessedKnots.Select(k => k.ProcessedIngredient.Ingredient.IndexedRecipeCode));
            var parameter = Assert.Single((List<ProcessedParameter>)result["ProcessedParameters"]);
            Assert.Equal(("900", "mm"), (parameter.Value, parameter.Unit));
            Assert.Same(Width, parameter.RevitParameter);
            // The stored knots are the ones on the object, in the same order.
            Assert.Equal(processedObject.ProcessedKnots, version.ProcessedKnots);
        }

        [Fact]
        public void Process_ReadsTextIntegerAndAreaValuesAndSkipsParametersTheElementLacks()
        {
            var model = new Model();
            var door = model.Instance(true, new Parameter(Model.Code, "D1"),
                new Parameter(new Definition("Mark", ParameterType.Text), "M-7"),
                new Parameter(new Definition("Count", ParameterType.Integer), 3),
                new Parameter(new Definition("Area", ParameterType.Area), 100, DisplayUnitType.DUT_SQUARE_MILLIMETERS));

            // The element has no Width parameter, so only Mark, Count and Area are expected, in
            // the map's order.
            var result = ProcessedObjects.Process(Version(), InView(door), Parameters("Mark", "Count", "Width", "Area"));

            var parameters = (List<ProcessedParameter>)result["ProcessedParameters"];
            // 100 square feet × 304.8² (92903.04) gives 9290304 mm². Text and integer values carry
            // an empty unit.
            Assert.Equal(new[] { ("M-7", ""), ("3", ""), ("9290304", "mm2") }, parameters.Select(p => (p.Value, p.Unit)));
        }

        [Fact]
        public void Process_RunTwice_StoresEachKnotOnce()
        {
            var model = new Model();
            var door = model.Instance("D1");
            var version = Version();

            // With an empty map, no parameter is read, but D1's two knots are still stored.
            ProcessedObjects.Process(version, InView(door), Parameters());
            // Copied so that the second run cannot change the snapshot.
            var stored = version.ProcessedKnots.ToList();
            ProcessedObjects.Process(version, InView(door), Parameters());

            Assert.Equal(2, stored.Count);
            Assert.Equal(stored, version.ProcessedKnots);
        }

        [Fact]
        public void UpdateProcessedObjects_GivesObjectsAndParametersWithoutStoringKnots()
        {
            var model = new Model();
            var door = model.Instance(true, new Parameter(Model.Code, "D1"), new Parameter(new Definition("Mark", ParameterType.Text), "M-7"));
            var version = Version();

            var result = ProcessedObjects.UpdateProcessedObjects(version, InView(door, model.Instance("W1")), Parameters("Mark"));

            var processedObject = Assert.Single((List<ProcessedObject>)result["ProcessedObjects"]);
            Assert.Equal(door.UniqueId, processedObject.UniqueId);
            // Reads Knot rather than ProcessedIngredient, which only Store sets.
            Assert.Equal(new[] { "1.1", "1.2" }, processedObject.ProcessedKnots.Select(k => k.Knot.Ingredient.IndexedRecipeCode));
            Assert.Equal("M-7", Assert.Single((List<ProcessedParameter>)result["ProcessedParameters"]).Value);
            Assert.Empty(version.ProcessedKnots);
        }
    }
}
