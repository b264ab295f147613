using System;
using System.Collections.Generic;
using Autodesk.DesignScript.Runtime;
using Autodesk.Revit.DB;
using RevitServices.Elements;
using RevitServices.Persistence;
using RevitServices.Transactions;

namespace BIMBookRevitUtilities
{
    /// <summary>
    /// a Class to hold the totality of nested families.  If one is interested in exploring upward (back to the host) and 
    /// downwards(collecting all nested families contained within
    /// </summary>
    public class NestedFamily
    {
        /// <summary>
        /// A leaf keeps _nest null, so Nest is null rather than an empty list when the host has no
        /// family instance sub-components.
        /// </summary>
        private FamilyInstance _host;
        private List<NestedFamily> _nest;
        public FamilyInstance Host  {get =>_host;}
        public List<NestedFamily> Nest {get =>_nest;}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Host"></param>
        public NestedFamily(FamilyInstance Host)
        {
            _host = Host;
        }

        /// <summary>
        /// adds a child and, recursively, all family instances nested within it
        /// </summary>
        /// <param name="Child"></param>
        public void Add(Document RevitDoc,FamilyInstance Child)
        {
            // The list is created on the first child, which keeps leaves at a null _nest.
            if (_nest == null) _nest = new List<NestedFamily>();

            var nestedChild = new NestedFamily(Child);
            _nest.Add(nestedChild);
            if (Child.GetSubComponentIds().Count > 0)
            {
                foreach (ElementId id in Child.GetSubComponentIds())
                {
                    Element subComponent = RevitDoc.GetElement(id);
                    // Only elements whose runtime type is exactly FamilyInstance become children;
                    // any other sub-component is left out of the tree.
                    if (subComponent.GetType() == typeof(FamilyInstance))
                    {
                        nestedChild.Add(RevitDoc,(FamilyInstance)subComponent);
                    }
                }
            }
        }

        /// <summary>
        /// does a nested family contain a family instance anywhere in its tree?
        /// </summary>
        /// <param name="Child"></param>
        /// <returns></returns>
        public bool Contains(FamilyInstance Child)
        {
            int i = 0;
            // The host itself counts as a match, and then the children are searched depth-first.
            bool found = _host == Child;
            // The loop stops at the first subtree that reports a match; a null _nest ends the
            // search at a leaf.
            while (_nest != null && i < _nest.Count && found == false)
            {
                found = _nest[i].Contains(Child);
                i++;
            }

            return found;
        }
    }

}
