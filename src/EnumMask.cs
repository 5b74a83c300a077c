/*
 * Marker attribute with no members; it carries no data.
 */
using UnityEngine;

public class EnumMask : PropertyAttribute
{
}
