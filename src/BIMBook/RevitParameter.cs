namespace BIMBook
{
    /// <summary>
    /// The BIMBook parameter (its parameter set and its name) that a Revit parameter maps to
    /// </summary>
    public class RevitParameter
    {
        private string _parameterSet;
        private string _name;
        public string ParameterSet { get => _parameterSet; }
        public string Name { get => _name; }

        private RevitParameter(string ParameterSet, string Name)
        {
            _parameterSet = ParameterSet;
            _name = Name;
        }

        /// <summary>
        /// The BIMBook parameter of that name in that parameter set
        /// </summary>
        /// <param name="ParameterSet">The parameter set</param>
        /// <param name="Name">The parameter's name</param>
        /// <returns></returns>
        public static RevitParameter ByParameterSetAndName(string ParameterSet, string Name)
        {
            // Makes a new object on every call; two parameters with the same set and name are not
            // equal, as equality is by reference.
            return new RevitParameter(ParameterSet, Name);
        }
    }
}
