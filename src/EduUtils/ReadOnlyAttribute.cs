using UnityEngine;

/// <summary>
/// Marks a field the inspector shows but does not let the designer edit; it changes nothing at run time.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute
{
}
