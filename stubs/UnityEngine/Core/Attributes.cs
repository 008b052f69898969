// Stand-in for the Unity engine: the inspector attributes the scripts carry (no inspector here; SerializeField
// also marks a private field for Instantiate's copy).
using System;

namespace UnityEngine
{
    public abstract class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public sealed class HideInInspector : Attribute { }

    public sealed class SerializeField : Attribute { }
}
