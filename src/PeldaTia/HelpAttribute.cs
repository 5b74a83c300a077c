/*
 * A property attribute, allowed once on any target, that exposes a readonly Help string field.
 */
using System;
using UnityEngine;

namespace PeldaTia
{
    [AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = false)]
    public sealed class HelpAttribute : PropertyAttribute
    {
        public readonly string Help;

        public HelpAttribute()
        {
        }
    }
}
