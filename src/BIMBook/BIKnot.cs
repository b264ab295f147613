using System.Collections.Generic;
using System.Linq;

namespace BIMBook
{
    /// <summary>
    /// Ties an ingredient to the model elements whose parameter of a given name holds a given value
    /// </summary>
    public class BIKnot
    {
        /// <summary>
        /// Set only in the constructor. Equality is by reference, so two knots with equal fields
        /// are still different knots.
        /// </summary>
        private Ingredient _ingredient;
        private string _matchingParameterName;
        private string _matchingValue;
        public Ingredient Ingredient { get => _ingredient; }
        public string MatchingParameterName { get => _matchingParameterName; }
        public string MatchingValue { get => _matchingValue; }

        private BIKnot(Ingredient Ingredient, string MatchingParameterName, string MatchingValue)
        {
            _ingredient = Ingredient;
            _matchingParameterName = MatchingParameterName;
            _matchingValue = MatchingValue;
        }

        /// <summary>
        /// A knot tying the ingredient to the elements whose parameter MatchingParameterName holds MatchingValue
        /// </summary>
        /// <param name="Ingredient">The ingredient</param>
        /// <param name="MatchingParameterName">The name of the model parameter</param>
        /// <param name="MatchingValue">The value of the model parameter</param>
        /// <returns></returns>
        public static BIKnot ByIngredientParamAndValue(Ingredient Ingredient, string MatchingParameterName, string MatchingValue)
        {
            // No checks: null or empty arguments are kept as given.
            return new BIKnot(Ingredient, MatchingParameterName, MatchingValue);
        }

        /// <summary>
        /// The knots of the version whose parameter name and value both match
        /// </summary>
        /// <param name="Version">The version of the model</param>
        /// <param name="MatchingParameterName">The name of the model parameter</param>
        /// <param name="MatchingValue">The value of the model parameter</param>
        /// <returns></returns>
        public static List<BIKnot> ByMatchingParamAndValue(ModelVersion Version, string MatchingParameterName, string MatchingValue)
        {
            // Exact, case-sensitive string match; no matching knot gives an empty list. Throws if
            // the version was built with a null list.
            return Version.Knots.Where(k => k.MatchingParameterName == MatchingParameterName && k.MatchingValue == MatchingValue).ToList();
        }
    }
}
