using System.Collections.Generic;

namespace BIMBook
{
    /// <summary>
    /// A model element, by its Revit UniqueId, with the processed knots that apply to it
    /// </summary>
    public class ProcessedObject
    {
        private List<ProcessedKnot> _processedKnots;
        private string _uniqueId;
        public List<ProcessedKnot> ProcessedKnots { get => _processedKnots; }
        public string UniqueId { get => _uniqueId; }

        private ProcessedObject(List<ProcessedKnot> ProcessedKnots, string UniqueId)
        {
            // The list is kept as given, not copied.
            _processedKnots = ProcessedKnots;
            _uniqueId = UniqueId;
        }

        /// <summary>
        /// The element with that UniqueId, processed by those knots
        /// </summary>
        /// <param name="ProcessedKnots">The processed knots that apply to the element</param>
        /// <param name="UniqueId">The Revit UniqueId of the element</param>
        /// <returns></returns>
        public static ProcessedObject ByProcessedKnot(List<ProcessedKnot> ProcessedKnots, string UniqueId)
        {
            // Nothing checks that the UniqueId is unique: two calls with the same id give two
            // separate objects.
            return new ProcessedObject(ProcessedKnots, UniqueId);
        }
    }
}
