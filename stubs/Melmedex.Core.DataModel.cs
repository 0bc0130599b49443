// Stand-in for the host library Melmedex.Core (DataSpecs, DataModel): the attributes and the property object
// that the settings classes are built on. Not the maker's code; only what this plug-in calls.
using System;
using System.Reflection;

namespace Melmedex.Core.DataSpecs
{
    public enum ExposureLevel { None, Hide, Simple, Normal, Internal, Public, Application }

    /// <summary>Marks a settings property for the property grid; Label and Group are resource ids.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SpecAttribute : Attribute
    {
        public string Label { get; set; }
        public string Group { get; set; }
        public ExposureLevel Exposure { get; set; }
    }
}

namespace Melmedex.Core.DataModel
{
    using Melmedex.Core.DataSpecs;

    [AttributeUsage(AttributeTargets.Class)]
    public class DataEntityAttribute : Attribute
    {
        public ExposureLevel Exposure { get; set; }
    }
}

namespace Melmedex.Core.DataModel.Filters { internal static class NamespaceMarker { } }
namespace Melmedex.Core.DataModel.Serializers { internal static class NamespaceMarker { } }
namespace Melmedex.Core.DataModel.DataObjectConstraints { internal static class NamespaceMarker { } }

namespace Melmedex.Core.DataModel.DataObjects
{
    /// <summary>An object whose public properties can be read by name.</summary>
    [Serializable]
    public abstract class PropertyObject
    {
        /// <summary>The current value of the public property of that name, boxed with its own type.</summary>
        public object GetProperty(string propertyName)
        {
            PropertyInfo info = GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
            if (info == null)
                throw new ArgumentException("No property " + propertyName + " on " + GetType().Name);
            return info.GetValue(this);
        }
    }

    public class PropertyValueChangedEventArgs : EventArgs
    {
        public PropertyValueChangedEventArgs(string name) { Name = name; }
        public string Name { get; private set; }
    }

    /// <summary>Names a property that has no public accessor (e.g. an internal refresh key).</summary>
    public class MetaProperty
    {
        public MetaProperty(string name) { Name = name; }
        public string Name { get; private set; }
    }
}
