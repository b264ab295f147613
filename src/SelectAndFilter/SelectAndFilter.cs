using System.Collections.Generic;
using System.Linq;
using Autodesk.DesignScript.Runtime;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using RevitServices.Elements;
using RevitServices.Persistence;
using RevitServices.Transactions;


namespace BIMBookRevitUtilities
{
    /// <summary>
    /// Custom node to select or filter family instances dependent on their parameters
    /// </summary>
    public class SelectAndFilter
    {
        /// <summary>
        /// All members are static, so the class is never instantiated.
        /// </summary>
        private SelectAndFilter()
        {
        }
        /// <summary>
        /// Given the name of a parameter, output a list of all nested family instances from all family instances in the current view of the currently loaded Revit model that have that parameter
        /// name associated with them.  
        /// </summary>
        /// <param name="ParameterName">The Parameter Name to search for</param>
        /// <returns></returns>
        public static List<NestedFamily> NestedFamilyInstancesInViewByParameterName(string ParameterName)
        {
            Document _doc = DocumentManager.Instance.CurrentDBDocument;
            FilteredElementCollector fc = new FilteredElementCollector(_doc, _doc.ActiveView.Id).OfClass(typeof(FamilyInstance));
            // Only top-level instances, not nested in another family, become roots; nested
            // instances are reached through the tree instead.
            var _list = fc.Where(
                n => (n.GetParameters(ParameterName)) != null 
                && (((FamilyInstance)n).SuperComponent == null)).Cast<FamilyInstance>().ToList();
            List<NestedFamily> _matchedNestedFamilies = new List<NestedFamily>();
            Dictionary<FamilyInstance, NestedFamily> _match = new Dictionary<FamilyInstance, NestedFamily>();

            foreach (FamilyInstance elem in _list)
            {
                if(elem.GetParameters(ParameterName).Count > 0){
                    // An empty text value leaves the instance out, but a null from a non-text
                    // parameter is still kept, since null is not equal to "".
                    if (elem.GetParameters(ParameterName)[0].AsString() != "")
                    {

                        NestedFamily Family = new NestedFamily(elem);
                        // The root is built here rather than through Add; its direct family
                        // instance sub-components are added, and each of them recurses further.
                        if (elem.GetSubComponentIds().Count > 0)
                        {
                            foreach (ElementId id in elem.GetSubComponentIds())
                            {
                                Element subComponent = _doc.GetElement(id);
                                if (subComponent.GetType() == typeof(FamilyInstance))
                                {
                                    Family.Add(_doc,(FamilyInstance)subComponent);
                                }
                            }
                        }
                        _matchedNestedFamilies.Add(Family);
                    }
                }
            }
            return _matchedNestedFamilies;
        }


        /// <summary>
        /// Given the names of a set of parameters, output a dictionary where the key is the parameter name and the value is a list of all family instances in the current view of the currently 
        /// loaded Revit model that have that parameter
        /// name associated with them.  In the case of nested families, please use the NestedFamilyInstancesInViewByParameterName node
        /// </summary>
        /// <param name="ParameterNames">A list of the Parameter Names to search for</param>
        /// <returns></returns>
        public static Dictionary<string, List<FamilyInstance>> FamilyInstancesInViewByParameterName(List<string> ParameterNames)
        {
            Document _doc = DocumentManager.Instance.CurrentDBDocument;
            Dictionary<string,List<FamilyInstance>> _retList = new Dictionary<string, List<FamilyInstance>>();
            foreach (string _paramName in ParameterNames)
            {
                // One pass over the active view's family instances is made for each parameter
                // name.
                FilteredElementCollector fc = new FilteredElementCollector(_doc, _doc.ActiveView.Id).OfClass(typeof(FamilyInstance));
                var _list = fc.Where(n => (n.GetParameters(_paramName)) != null).Cast<FamilyInstance>().ToList();
                var _matchedFamilyInstances = new List<FamilyInstance>();
                // The key is added before the list is filled, so every requested name has an
                // entry, possibly empty; a name given twice makes Dictionary.Add throw.
                _retList.Add(_paramName, _matchedFamilyInstances);
                foreach (FamilyInstance elem in _list)
                {
                    if (elem.GetParameters(_paramName).Count > 0)
                    {
                        string prm = elem.GetParameters(_paramName)[0].AsString();
                        // Null or empty text falls back to the display string, so non-text
                        // parameters can also match.
                        if (prm == null || prm == "") prm = elem.GetParameters(_paramName)[0].AsValueString();
                        // An instance is kept only if one of the two forms gives a non-empty
                        // value.
                        if (prm != null && prm != "") _matchedFamilyInstances.Add(elem);
                    }
                }
            }
            return _retList;
        }
    }
}
