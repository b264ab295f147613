using System.Linq;

namespace BIMBook
{
    /// <summary>
    /// A knot as processed in a version of a model, linked to its processed ingredient
    /// </summary>
    public class ProcessedKnot
    {
        private BIKnot _knot;
        private ProcessedIngredient _processedIngredient;
        public BIKnot Knot { get => _knot; }
        public ProcessedIngredient ProcessedIngredient { get => _processedIngredient; }

        /// <summary>
        /// _processedIngredient stays null until Store is called.
        /// </summary>
        private ProcessedKnot(BIKnot Knot)
        {
            _knot = Knot;
        }

        /// <summary>
        /// The processed knot that the version stores for the knot, else a new one not yet stored
        /// </summary>
        /// <param name="Version">The version of the model</param>
        /// <param name="Knot">The knot</param>
        /// <returns></returns>
        public static ProcessedKnot ByVersionAndBIKnot(ModelVersion Version, BIKnot Knot)
        {
            // Matches by reference to the knot object, so an equal but separate BIKnot gets a new,
            // unstored processed knot.
            return Version.ProcessedKnots.FirstOrDefault(p => p.Knot == Knot) ?? new ProcessedKnot(Knot);
        }

        /// <summary>
        /// Links the processed ingredient and stores the processed knot in the version, once
        /// </summary>
        /// <param name="Version">The version of the model</param>
        /// <param name="ProcessedIngredient">The processed ingredient of the knot</param>
        public void Store(ModelVersion Version, ProcessedIngredient ProcessedIngredient)
        {
            _processedIngredient = ProcessedIngredient;
            // Contains compares references, so calling Store again only relinks the ingredient and
            // never adds a second entry.
            if (!Version.ProcessedKnots.Contains(this)) Version.ProcessedKnots.Add(this);
        }
    }
}
