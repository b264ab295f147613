/*
 * Tests the selection nodes against the model's active view. Instances the view does not show are
 * excluded, and empty values are skipped. An integer parameter still counts through its value
 * string. The nested query returns top-level instances with their trees.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;

namespace BIMBookRevitUtilities.Tests
{
    public class SelectAndFilterTests
    {
        [Fact]
        public void FamilyInstancesInViewByParameterName_ListsTheShownInstancesPerName()
        {
            var model = new Model();
            var shown = model.Instance("D1");
            // Not shown in the view, so it must not be listed.
            model.Instance(false, new Parameter(Model.Code, "D1"));
            model.Instance(true, new Parameter(new Definition("Other", ParameterType.Text), "x"));

            var result = SelectAndFilter.FamilyInstancesInViewByParameterName(new List<string> { "Code", "Other" });

            Assert.Equal(new[] { shown }, result["Code"]);
            // Listed under "Other" even though it has no "Code" parameter.
            Assert.Single(result["Other"]);
        }

        [Fact]
        public void FamilyInstancesInViewByParameterName_SkipsEmptyValuesAndFallsBackToTheValueString()
        {
            var model = new Model();
            model.Instance("");
            // AsString gives null for an integer parameter, so the match depends on its value
            // string "7".
            var integer = model.Instance(true, new Parameter(new Definition("Code", ParameterType.Integer), 7));

            var result = SelectAndFilter.FamilyInstancesInViewByParameterName(new List<string> { "Code" });

            Assert.Equal(new[] { integer }, result["Code"]);
        }

        [Fact]
        public void NestedFamilyInstancesInViewByParameterName_ListsTopLevelInstancesWithTheirTrees()
        {
            var model = new Model();
            var host = model.Instance("D1");
            var child = model.Instance("H1");
            var grandchild = model.Instance("S1");
            host.AddSubComponent(child);
            child.AddSubComponent(grandchild);
            var single = model.Instance("W1");
            // An empty code, which the test expects to be left out of the result.
            model.Instance("");

            var result = SelectAndFilter.NestedFamilyInstancesInViewByParameterName("Code");

            // child and grandchild are nested, so only host and single appear, in the order they
            // were added.
            Assert.Equal(new[] { host, single }, result.Select(f => f.Host));
            Assert.Same(grandchild, result[0].Nest.Single().Nest.Single().Host);
            // single has no sub-components, so its Nest is null.
            Assert.Null(result[1].Nest);
        }
    }
}
