// Stands in for 2D Toolkit's tk2dSystem: resources load through UnityEngine.Resources, as an object named after the resource
using UnityEngine;

public static class tk2dSystem
{
    public static T LoadResourceByName<T>(string name) where T : Object
    {
        T resource = Resources.Load<T>(name);
        if (resource is tk2dSpriteCollectionData collection && string.IsNullOrEmpty(collection.spriteCollectionName))
        {
            collection.spriteCollectionName = name;
        }
        return resource;
    }
}
