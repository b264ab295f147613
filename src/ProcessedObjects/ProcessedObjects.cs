using System;
using System.Collections.Generic;
using Autodesk.DesignScript.Runtime;
using Autodesk.Revit.DB;
using RevitServices.Elements;
using RevitServices.Persistence;
using RevitServices.Transactions;
using BIMBook;

namespace BIMBookRevitUtilities
{
    /// <summary>
    /// Custom node to select or filter family instances dependent on their parameters
    /// </summary>
    public class ProcessedObjects
    {
        /// <summary>
        /// Given a List of FamilyInstances, and a parameter name and value of the parameter,
        /// for each family instance, look for the relevant parameter and see if it matches.  If it does, collect
        /// that family instance.  
        /// </summary>
        /// <param name="Base">A List of family instances (typically found in the current view of a project</param>
        /// <param name="MatchingParameter">The parameter to match</param>
        /// <param name="MatchingValue">The value within the parameter for the result to be collected.</param>
        /// <returns></returns>
        internal static List<FamilyInstance> FilterObjects(List<FamilyInstance> Base, string MatchingParameter, string MatchingValue)
        {
            var _subset = new List<FamilyInstance>();
            foreach(FamilyInstance Element in Base)
            {
                // Every instance in Base needs at least one parameter named MatchingParameter;
                // only the first one with that name is read.
                var _param = Element.GetParameters(MatchingParameter)[0];
                var _paramValue = _param.AsString();
                // AsString gives null for parameters that are not stored as text, so the display
                // string is compared instead, e.g. a number shown with its unit.
                if (_paramValue == null) _paramValue = _param.AsValueString();
                // The match is an exact, case-sensitive string comparison; a parameter with
                // neither form of value never matches.
                if (_paramValue != null) if (_paramValue == MatchingValue) _subset.Add(Element);
            }
            return _subset;
        }

        /// <summary>
        /// Given a dictionary that contains general "information requests" 
        /// the information requests must be "mapped" in such a way that the 
        /// Revit Family Type contains all necessary information to map to a pset 
        /// and a parameter .
        /// </summary>
        [MultiReturn(new[] { "ProcessedObjects", "ProcessedParameters" })]
        public static Dictionary<string, object> Process(ModelVersion Version, Dictionary<string, List<FamilyInstance>> FamilyInstances, Dictionary<string, Dictionary<string, Dictionary<string, RevitParameter>>> Parameters)
        {
            var POut = new List<ProcessedObject>();
            var ParamOut = new List<ProcessedParameter>();
            //Iterate over all Parameters
            //Key == ParameterName
            //Value == A Dictionary(string, RevitParameter) where Key == Matching Value || int.Parse(RecipeIndexedCode)
            foreach (KeyValuePair<string, Dictionary<string, Dictionary<string, RevitParameter>>> parameter in Parameters)
            {
                // Parameter names with no entry in FamilyInstances are skipped, so they add
                // nothing to either output.
                if (FamilyInstances.ContainsKey(parameter.Key))
                {
                    List<FamilyInstance> lstFamilyInstances = FamilyInstances[parameter.Key];
                    //Inner Dictionary --> Key == Matching Value
                    //                     Value == Dictionary<String,RevitParameter> where 
                    //                           Key == bIMBookParam 
                    //                           Value == RevitParameter
                    foreach (KeyValuePair<string,Dictionary<string,RevitParameter>> param2val in parameter.Value)
                    {
                        //Filter so that RevitObjects only contains those with this Parameter Name and this parameter value
                        List<FamilyInstance> revitObjects = FilterObjects(lstFamilyInstances, parameter.Key, param2val.Key);

                        //The list of knots that match the MatchingParameterName and MatchingValue keys passed on as arguments
                        List<BIKnot> lstKnots = BIKnot.ByMatchingParamAndValue(Version, parameter.Key, param2val.Key);
                        // The list and the ingredient cache are rebuilt for every matching value,
                        // so sharing only happens among knots of the same value.
                        var lstProcessedKnots = new List<ProcessedKnot>();
                        // Keyed by IndexedRecipeCode, so knots sharing an ingredient share one
                        // ProcessedIngredient and ByVersionAndIngredient runs once per code here.
                        var ProcIngredients = new Dictionary<string, ProcessedIngredient>();
                        foreach (BIKnot knot in lstKnots)
                        {
                            ProcessedIngredient pIng = null;
                            var procKnot = ProcessedKnot.ByVersionAndBIKnot(Version, knot);
                            // Knots for which no processed knot is returned are dropped, and no
                            // ingredient is created for them.
                            if (procKnot  != null)
                            {
                                if (ProcIngredients.ContainsKey(knot.Ingredient.IndexedRecipeCode)) pIng = ProcIngredients[knot.Ingredient.IndexedRecipeCode];
                                else
                                {
                                    pIng = ProcessedIngredient.ByVersionAndIngredient(Version, knot.Ingredient);
                                    ProcIngredients.Add(knot.Ingredient.IndexedRecipeCode, pIng);
                                }
                                // The ingredient is stored on the knot before the knot is added,
                                // so every knot in the list carries its ingredient.
                                procKnot.Store(Version, pIng);
                                lstProcessedKnots.Add(procKnot);
                            }
                        }
                        // Every matching element gets its own ProcessedObject, all built from the
                        // same list of processed knots.
                        foreach (FamilyInstance element in revitObjects)
                        {
                            ProcessElement(element, lstProcessedKnots, param2val, POut, ParamOut);
                        }
                    }
                }
            }
            // These keys must stay the same as the names in the MultiReturn attribute.
            return new Dictionary<string, object>() { { "ProcessedObjects", POut }, { "ProcessedParameters", ParamOut } };
        }

        /// <summary>
        /// Adds the processed object of one element, and the processed parameters read off it, to the outputs
        /// </summary>
        private static void ProcessElement(FamilyInstance element, List<ProcessedKnot> lstProcessedKnots, KeyValuePair<string, Dictionary<string, RevitParameter>> param2val, List<ProcessedObject> POut, List<ProcessedParameter> ParamOut)
        {
            // One ProcessedObject is added for each call, keyed by the element's UniqueId; an
            // element reached through several matching values gets several.
            var ProcObject = ProcessedObject.ByProcessedKnot(lstProcessedKnots, element.UniqueId);
            POut.Add(ProcObject);
            foreach (KeyValuePair<string, RevitParameter> rp in param2val.Value)
            {
                var paramCollection = element.GetParameters(rp.Key);
                // An element without this Revit parameter yields no ProcessedParameter for it;
                // otherwise only the first parameter with the name is used.
                if (paramCollection.Count == 0) continue;
                var paramFound = paramCollection[0];
                if (paramFound != null)
                {
                    if (paramFound.HasValue)
                    {
                        string value = "";
                        string unit = "";
                        // Text is read as stored, the listed types are read as their display
                        // string with an empty unit, and every other type is read as a measured
                        // double.
                        switch (paramFound.Definition.ParameterType)
                        {
                            case ParameterType.Text:
                                {
                                    value = paramFound.AsString();
                                    break;
                                }
                            case ParameterType.Integer:
                            case ParameterType.URL:
                            case ParameterType.Material:
                            case ParameterType.YesNo:
                            case ParameterType.NumberOfPoles:
                            case ParameterType.FixtureUnit:
                            case ParameterType.FamilyType:
                            case ParameterType.Image:
                                {

                                    value = paramFound.AsValueString();
                                    break;
                                }
                            default:
                                unit = ConvertDUTUnit.From(paramFound.DisplayUnitType);
                                // Converts from Revit internal units to the display unit, e.g. an
                                // internal length of 1.0 foot shown in millimetres gives 304.8.
                                double d = UnitUtils.ConvertFromInternalUnits(paramFound.AsDouble(), paramFound.DisplayUnitType);
                                // ToString uses the current culture, so the decimal separator can
                                // be a comma.
                                value = d.ToString();
                                break;

                        }
                        // AsString and AsValueString can return null; no ProcessedParameter is
                        // made then.
                        if (value != null)
                        {
                            var processedParam = ProcessedParameter.ByRevitParam(ProcObject, rp.Value, value, unit);
                            ParamOut.Add(processedParam);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Given a dictionary that contains general "information requests" in the specific , the information requests must be "mapped" in such a way that the Revit Family Type contains all
        /// necessary information to map to a Parameter Set and a Parameter .
        /// </summary>
        /// <param name="Version">The version of the model to be acted upon</param>
        /// <param name="FamilyInstances">A dictionary of Family Instances in the Model View by Parameter Name</param>
        /// <param name="Parameters">Dictionary of Parameter Name with value being a dictionary of key, value pairs where key == parameter value and value is a dictionary where key == BIMBOok Parameter and value == Revit Parameter</param>
        /// <returns></returns>
        public static Dictionary<string, object> UpdateProcessedObjects(ModelVersion Version, Dictionary<string, List<FamilyInstance>> FamilyInstances, Dictionary<string, Dictionary<string, Dictionary<string, RevitParameter>>> Parameters)
        {
            var POut = new List<ProcessedObject>();
            var ParamOut = new List<ProcessedParameter>();
            //Iterate over all Parameters
            //Key == ParameterName
            //Value == A Dictionary(string, RevitParameter) where Key == Matching Value || int.Parse(RecipeIndexedCode)
            foreach (KeyValuePair<string, Dictionary<string, Dictionary<string, RevitParameter>>> parameter in Parameters)
            {
                if (FamilyInstances.ContainsKey(parameter.Key))
                {
                    List<FamilyInstance> lstFamilyInstances = FamilyInstances[parameter.Key];
                    //Inner Dictionary --> Key == Matching Value
                    //                     Value == Dictionary<String,RevitParameter> where 
                    //                           Key == bIMBookParam 
                    //                           Value == RevitParameter
                    foreach (KeyValuePair<string, Dictionary<string, RevitParameter>> param2val in parameter.Value)
                    {
                        //Filter so that RevitObjects only contains those with this Parameter Name and this parameter value
                        List<FamilyInstance> revitObjects = FilterObjects(lstFamilyInstances, parameter.Key, param2val.Key);

                        //The list of knots that match the MatchingParameterName and MatchingValue keys passed on as arguments
                        List<BIKnot> lstKnots = BIKnot.ByMatchingParamAndValue(Version, parameter.Key, param2val.Key);
                        // Knots are split by whether a processed knot is returned for them, and
                        // each group keeps its own list and ingredient cache.
                        var lstProcessedKnotsIn = new List<ProcessedKnot>();
                        var lstProcessedKnotsOut = new List<ProcessedKnot>();
                        var ProcIngredientsIn = new Dictionary<string, ProcessedIngredient>();
                        // Both caches are keyed by IndexedRecipeCode and are rebuilt for every
                        // matching value.
                        var ProcIngredientsOut = new Dictionary<string, ProcessedIngredient>();

                        foreach (BIKnot knot in lstKnots)
                        {
                            ProcessedIngredient pIng = null;
                            var procKnot = ProcessedKnot.ByVersionAndBIKnot(Version, knot);
                            if (procKnot!= null)
                            {
                                if (ProcIngredientsIn.ContainsKey(knot.Ingredient.IndexedRecipeCode)) pIng = ProcIngredientsIn[knot.Ingredient.IndexedRecipeCode];
                                else
                                {
                                    pIng = ProcessedIngredient.ByVersionAndIngredient(Version, knot.Ingredient);
                                    ProcIngredientsIn.Add(knot.Ingredient.IndexedRecipeCode, pIng);
                                }
                                // Unlike Process, knots in this group are added without storing
                                // the ingredient on them.
                                lstProcessedKnotsIn.Add(procKnot);
                            }
                            else
                            {
                                if (ProcIngredientsOut.ContainsKey(knot.Ingredient.IndexedRecipeCode)) pIng = ProcIngredientsOut[knot.Ingredient.IndexedRecipeCode];
                                else
                                {
                                    pIng = ProcessedIngredient.ByVersionAndIngredient(Version, knot.Ingredient);
                                    ProcIngredientsOut.Add(knot.Ingredient.IndexedRecipeCode, pIng);
                                }
                                procKnot.Store(Version,pIng);
                                lstProcessedKnotsOut.Add(procKnot);
                            }
                        }
                        foreach (FamilyInstance element in revitObjects)
                        {
                            // Only the knots that already have a processed knot feed the processed
                            // objects.
                            ProcessElement(element, lstProcessedKnotsIn, param2val, POut, ParamOut);
                        }
                    }
                }
            }
            return new Dictionary<string, object>() { { "ProcessedObjects", POut }, { "ProcessedParameters", ParamOut } };
        }
    }
}
