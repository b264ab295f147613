namespace BIMBook
{
    /// <summary>
    /// An ingredient of a BIMBook recipe
    /// </summary>
    public class Ingredient
    {
        private string _indexedRecipeCode;
        public string IndexedRecipeCode { get => _indexedRecipeCode; }

        private Ingredient(string IndexedRecipeCode)
        {
            _indexedRecipeCode = IndexedRecipeCode;
        }

        /// <summary>
        /// The ingredient known by that code in its recipe
        /// </summary>
        /// <param name="IndexedRecipeCode">The code of the ingredient in its recipe</param>
        /// <returns></returns>
        public static Ingredient ByIndexedRecipeCode(string IndexedRecipeCode)
        {
            // Each call makes a new ingredient, even for a code already used; equality is by
            // reference, not by code.
            return new Ingredient(IndexedRecipeCode);
        }
    }
}
