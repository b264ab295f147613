namespace BIMBook
{
    /// <summary>
    /// One value read off a processed object for a BIMBook parameter, with its unit symbol
    /// </summary>
    public class ProcessedParameter
    {
        private ProcessedObject _processedObject;
        private RevitParameter _revitParameter;
        private string _value;
        private string _unit;
        public ProcessedObject ProcessedObject { get => _processedObject; }
        public RevitParameter RevitParameter { get => _revitParameter; }
        public string Value { get => _value; }
        public string Unit { get => _unit; }

        /// <summary>
        /// Value is text in display units and Unit the symbol or empty: a width of 900 / 304.8 ft
        /// shown in millimeters gives "900" and "mm"; text and integer values give an empty unit.
        /// </summary>
        private ProcessedParameter(ProcessedObject ProcessedObject, RevitParameter RevitParameter, string Value, string Unit)
        {
            _processedObject = ProcessedObject;
            _revitParameter = RevitParameter;
            _value = Value;
            _unit = Unit;
        }

        /// <summary>
        /// The value of the BIMBook parameter that a Revit parameter maps to, read off the processed object
        /// </summary>
        /// <param name="ProcessedObject">The processed object the value was read off</param>
        /// <param name="RevitParameter">The BIMBook parameter</param>
        /// <param name="Value">The value, in display units</param>
        /// <param name="Unit">The unit symbol, empty for none</param>
        /// <returns></returns>
        public static ProcessedParameter ByRevitParam(ProcessedObject ProcessedObject, RevitParameter RevitParameter, string Value, string Unit)
        {
            return new ProcessedParameter(ProcessedObject, RevitParameter, Value, Unit);
        }
    }
}
