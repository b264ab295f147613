// Stand-in for Revit's API (Autodesk.Revit.DB), a host program that is not served here.
// It holds only the members that the library calls, plus the least a host (the example, the tests)
// needs to build a document: adding elements, nesting an instance in another, which elements a view shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The id of an element in its document.
    /// </summary>
    public record ElementId(int IntegerValue);

    /// <summary>
    /// An element of a document, with its parameters.
    /// </summary>
    public class Element
    {
        private readonly List<Parameter> _parameters = new List<Parameter>();
        public ElementId Id { get; internal set; }
        public string UniqueId { get; internal set; }

        /// <summary>
        /// The element's parameters of that name: empty when it has none.
        /// </summary>
        public IList<Parameter> GetParameters(string name) => _parameters.Where(p => p.Definition.Name == name).ToList();

        /// <summary>
        /// Stand-in only: gives the element a parameter.
        /// </summary>
        public void AddParameter(Parameter parameter) => _parameters.Add(parameter);
    }

    /// <summary>
    /// A placed instance of a family; it may hold nested (sub-component) instances.
    /// </summary>
    public class FamilyInstance : Element
    {
        private readonly List<ElementId> _subComponentIds = new List<ElementId>();

        /// <summary>
        /// The instance this one is nested in, or null for a top-level instance.
        /// </summary>
        public Element SuperComponent { get; private set; }

        public ICollection<ElementId> GetSubComponentIds() => _subComponentIds.ToList();

        /// <summary>
        /// Stand-in only: nests an instance of the same document in this one.
        /// </summary>
        public void AddSubComponent(FamilyInstance subComponent)
        {
            subComponent.SuperComponent = this;
            _subComponentIds.Add(subComponent.Id);
        }
    }

    /// <summary>
    /// A view of a document: it shows some of the document's elements.
    /// </summary>
    public class View : Element
    {
        internal readonly HashSet<ElementId> ShownIds = new HashSet<ElementId>();

        /// <summary>
        /// Stand-in only: the view shows that element.
        /// </summary>
        public void Show(Element element) => ShownIds.Add(element.Id);
    }

    /// <summary>
    /// A Revit model: its elements by id and its active view.
    /// </summary>
    public class Document
    {
        private readonly Dictionary<ElementId, Element> _elements = new Dictionary<ElementId, Element>();
        private readonly Guid _episode = Guid.NewGuid();
        public View ActiveView { get; set; }

        public Element GetElement(ElementId id) => _elements.TryGetValue(id, out Element element) ? element : null;

        /// <summary>
        /// Stand-in only: adds an element to the document, giving it its id and unique id.
        /// </summary>
        public T Add<T>(T element) where T : Element
        {
            element.Id = new ElementId(_elements.Count + 1);
            element.UniqueId = $"{_episode}-{element.Id.IntegerValue:x8}";
            _elements.Add(element.Id, element);
            return element;
        }
    }

    /// <summary>
    /// Collects the elements that a view shows, narrowed by the filters applied to it.
    /// </summary>
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private IEnumerable<Element> _elements;

        public FilteredElementCollector(Document document, ElementId viewId)
        {
            var view = (View)document.GetElement(viewId);
            _elements = view.ShownIds.Select(document.GetElement).ToList();
        }

        public FilteredElementCollector OfClass(Type type)
        {
            _elements = _elements.Where(type.IsInstanceOfType).ToList();
            return this;
        }

        public IEnumerator<Element> GetEnumerator() => _elements.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// The kinds of value a parameter holds.
    /// </summary>
    public enum ParameterType
    {
        Text,
        Integer,
        URL,
        Material,
        YesNo,
        NumberOfPoles,
        FixtureUnit,
        FamilyType,
        Image,
        Length,
        Area,
    }

    /// <summary>
    /// The name and kind of a parameter.
    /// </summary>
    public class Definition
    {
        public Definition(string name, ParameterType parameterType)
        {
            Name = name;
            ParameterType = parameterType;
        }

        public string Name { get; }
        public ParameterType ParameterType { get; }
    }

    /// <summary>
    /// A parameter of an element: text, an integer, or a measured value held in Revit's internal units.
    /// </summary>
    public class Parameter
    {
        private readonly object _value;

        public Parameter(Definition definition, string text)
        {
            Definition = definition;
            _value = text;
        }

        public Parameter(Definition definition, int value)
        {
            Definition = definition;
            _value = value;
        }

        public Parameter(Definition definition, double internalValue, DisplayUnitType displayUnitType)
        {
            Definition = definition;
            _value = internalValue;
            DisplayUnitType = displayUnitType;
        }

        public Definition Definition { get; }
        public DisplayUnitType DisplayUnitType { get; } = DisplayUnitType.DUT_UNDEFINED;
        public bool HasValue => _value != null;

        /// <summary>
        /// A text parameter's text; null for other kinds.
        /// </summary>
        public string AsString() => _value as string;

        public double AsDouble() => _value is double d ? d : 0;

        /// <summary>
        /// The value as text, a measured value in its display units.
        /// </summary>
        public string AsValueString() =>
            _value is double d ? UnitUtils.ConvertFromInternalUnits(d, DisplayUnitType).ToString() : _value?.ToString();
    }

    /// <summary>
    /// Conversion of values from Revit's internal units (feet, square and cubic feet, radians).
    /// </summary>
    public static class UnitUtils
    {
        private const double MetersPerFoot = 0.3048;

        /// <summary>
        /// Converts from internal units to a metric or imperial length, area or volume unit, or to decimal degrees;
        /// other values are returned unchanged.
        /// </summary>
        public static double ConvertFromInternalUnits(double value, DisplayUnitType displayUnit)
        {
            switch (displayUnit)
            {
                case DisplayUnitType.DUT_METERS:
                case DisplayUnitType.DUT_METERS_CENTIMETERS:
                    return value * MetersPerFoot;
                case DisplayUnitType.DUT_DECIMETERS:
                    return value * MetersPerFoot * 10;
                case DisplayUnitType.DUT_CENTIMETERS:
                    return value * MetersPerFoot * 100;
                case DisplayUnitType.DUT_MILLIMETERS:
                    return value * MetersPerFoot * 1000;
                case DisplayUnitType.DUT_DECIMAL_INCHES:
                case DisplayUnitType.DUT_FRACTIONAL_INCHES:
                    return value * 12;
                case DisplayUnitType.DUT_SQUARE_METERS:
                    return value * Math.Pow(MetersPerFoot, 2);
                case DisplayUnitType.DUT_SQUARE_CENTIMETERS:
                    return value * Math.Pow(MetersPerFoot * 100, 2);
                case DisplayUnitType.DUT_SQUARE_MILLIMETERS:
                    return value * Math.Pow(MetersPerFoot * 1000, 2);
                case DisplayUnitType.DUT_HECTARES:
                    return value * Math.Pow(MetersPerFoot, 2) / 10000;
                case DisplayUnitType.DUT_SQUARE_INCHES:
                    return value * 144;
                case DisplayUnitType.DUT_ACRES:
                    return value / 43560;
                case DisplayUnitType.DUT_CUBIC_METERS:
                    return value * Math.Pow(MetersPerFoot, 3);
                case DisplayUnitType.DUT_LITERS:
                    return value * Math.Pow(MetersPerFoot * 10, 3);
                case DisplayUnitType.DUT_CUBIC_CENTIMETERS:
                    return value * Math.Pow(MetersPerFoot * 100, 3);
                case DisplayUnitType.DUT_CUBIC_MILLIMETERS:
                    return value * Math.Pow(MetersPerFoot * 1000, 3);
                case DisplayUnitType.DUT_CUBIC_INCHES:
                    return value * 1728;
                case DisplayUnitType.DUT_CUBIC_YARDS:
                    return value / 27;
                case DisplayUnitType.DUT_GALLONS_US:
                    return value * 1728 / 231;
                case DisplayUnitType.DUT_DECIMAL_DEGREES:
                    return value * 180 / Math.PI;
                default:
                    // A unit not listed returns the value unchanged in this stub, whereas Revit
                    // converts it, a temperature for one.
                    return value;
            }
        }
    }
}

namespace Autodesk.Revit.DB.Structure
{
    /// <summary>
    /// Holds the namespace that SelectAndFilter's using names; nothing calls into it.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
