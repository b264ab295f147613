// Stand-in for Dynamo's Autodesk.DesignScript.Runtime (Dynamo is a host program that is not served here).
using System;

namespace Autodesk.DesignScript.Runtime
{
    /// <summary>
    /// Marks a node that returns a dictionary: Dynamo shows one output port per key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MultiReturnAttribute : Attribute
    {
        public MultiReturnAttribute(string[] keys)
        {
            Keys = keys;
        }

        public string[] Keys { get; }
    }
}
