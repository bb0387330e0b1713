// Stand-in for Unity's [HideInInspector] attribute (plain engine stand-in: no inspector here).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class HideInInspector : Attribute
    {
    }
}
