using System;
using UnityEngine;

// Marks a string field as a path to an asset, picked in the inspector under the preset folder
[AttributeUsage(AttributeTargets.Field)]
public class PathAttribute : PropertyAttribute
{
    public enum PresetPath
    {
        Resources,
    }

    public readonly PresetPath presetPath;

    public PathAttribute(PresetPath presetPath)
    {
        this.presetPath = presetPath;
    }
}
