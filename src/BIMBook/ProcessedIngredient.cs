namespace BIMBook
{
    /// <summary>
    /// An ingredient as processed in a version of a model
    /// </summary>
    public class ProcessedIngredient
    {
        private ModelVersion _version;
        private Ingredient _ingredient;
        public ModelVersion Version { get => _version; }
        public Ingredient Ingredient { get => _ingredient; }

        private ProcessedIngredient(ModelVersion Version, Ingredient Ingredient)
        {
            _version = Version;
            _ingredient = Ingredient;
        }

        /// <summary>
        /// The ingredient as processed in that version
        /// </summary>
        /// <param name="Version">The version of the model</param>
        /// <param name="Ingredient">The ingredient</param>
        /// <returns></returns>
        public static ProcessedIngredient ByVersionAndIngredient(ModelVersion Version, Ingredient Ingredient)
        {
            // Makes a new object on every call: nothing finds an existing one for the same version
            // and ingredient.
            return new ProcessedIngredient(Version, Ingredient);
        }
    }
}
