/*
 * Empty ScriptableObject base for skin assets; UISkin stores one, and its subclasses cast it to a
 * concrete data type.
 */
using System;
using UnityEngine;

namespace PeldaTia.Features.UI
{
    [Serializable]
    public class UIData : ScriptableObject
    {
    }
}
