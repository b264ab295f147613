using System.Collections.Generic;

namespace BIMBook
{
    /// <summary>
    /// A version of a model: the knots that apply to it, and the processed knots stored for it
    /// </summary>
    public class ModelVersion
    {
        private List<BIKnot> _knots;
        /// <summary>
        /// Starts empty; ProcessedKnot.Store adds each processed knot here at most once.
        /// </summary>
        private List<ProcessedKnot> _processedKnots = new List<ProcessedKnot>();
        public List<BIKnot> Knots { get => _knots; }
        public List<ProcessedKnot> ProcessedKnots { get => _processedKnots; }

        private ModelVersion(List<BIKnot> Knots)
        {
            // The caller's list is kept, not copied, so later changes to it show in Knots.
            _knots = Knots;
        }

        /// <summary>
        /// A new version of a model, with no processed knots stored yet
        /// </summary>
        /// <param name="Knots">The knots that apply to the version</param>
        /// <returns></returns>
        public static ModelVersion ByKnots(List<BIKnot> Knots)
        {
            return new ModelVersion(Knots);
        }
    }
}
