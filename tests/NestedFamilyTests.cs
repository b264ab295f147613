/*
 * Tests NestedFamily. A new family on a host has a null Nest, Add puts a child node under that
 * host, and Contains looks through the whole tree, host included, but not at instances outside it.
 */
using Xunit;

namespace BIMBookRevitUtilities.Tests
{
    public class NestedFamilyTests
    {
        [Fact]
        public void Add_BuildsTheTreeUnderTheHost()
        {
            var model = new Model();
            var host = model.Instance("D1");
            var child = model.Instance("H1");
            var family = new NestedFamily(host);
            // Before any Add, Nest is null rather than an empty list.
            Assert.Null(family.Nest);

            family.Add(model.Doc, child);

            Assert.Same(host, family.Host);
            Assert.Same(child, Assert.Single(family.Nest).Host);
        }

        [Fact]
        public void Contains_FindsInstancesAnywhereInTheTreeAndNoOthers()
        {
            var model = new Model();
            var host = model.Instance("D1");
            var child = model.Instance("H1");
            var grandchild = model.Instance("S1");
            // grandchild is linked to child only through AddSubComponent and is never passed to
            // Add.
            child.AddSubComponent(grandchild);
            var family = new NestedFamily(host);
            family.Add(model.Doc, child);

            Assert.True(family.Contains(host));
            Assert.True(family.Contains(grandchild));
            // W1 is in the same document but is not nested, so it must not be found.
            Assert.False(family.Contains(model.Instance("W1")));
        }
    }
}
