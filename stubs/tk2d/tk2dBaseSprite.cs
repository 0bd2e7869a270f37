// Stands in for 2D Toolkit's tk2dBaseSprite: keeps the sprite (id in its collection, or a name the collection lacks), colour, scale and flips
using System;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public enum Anchor
    {
        LowerLeft,
        LowerCenter,
        LowerRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        UpperLeft,
        UpperCenter,
        UpperRight
    }

    private tk2dSpriteCollectionData collection;
    [SerializeField] private Color _color = Color.white;
    [SerializeField] private Vector3 _scale = new Vector3(1, 1, 1);
    [SerializeField] private int _spriteId;
    private tk2dSpriteDefinition namedSprite;

    public tk2dSpriteCollectionData Collection
    {
        get { return collection; }
        set { collection = value; }
    }

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public Vector3 scale
    {
        get { return _scale; }
        set { _scale = value; }
    }

    public bool FlipX
    {
        get { return _scale.x < 0; }
        set { _scale.x = Math.Abs(_scale.x) * (value ? -1 : 1); }
    }

    public bool FlipY
    {
        get { return _scale.y < 0; }
        set { _scale.y = Math.Abs(_scale.y) * (value ? -1 : 1); }
    }

    public int spriteId
    {
        get { return _spriteId; }
        set
        {
            _spriteId = value;
            namedSprite = null;
        }
    }

    public tk2dSpriteDefinition CurrentSprite
    {
        get
        {
            if (namedSprite == null && collection != null && collection.spriteDefinitions != null && _spriteId >= 0 && _spriteId < collection.spriteDefinitions.Length && collection.spriteDefinitions[_spriteId] != null)
            {
                return collection.spriteDefinitions[_spriteId];
            }
            return namedSprite ?? (namedSprite = new tk2dSpriteDefinition());
        }
    }

    public bool SetSprite(string spriteName)
    {
        int id = collection != null ? collection.GetSpriteIdByName(spriteName, -1) : -1;
        // This stub returns true even for a name the collection lacks and keeps a blank definition
        // holding only that name, which CurrentSprite then returns; 2D Toolkit instead logs an
        // error and returns false.
        if (id >= 0)
        {
            spriteId = id;
        }
        else
        {
            namedSprite = new tk2dSpriteDefinition { name = spriteName };
        }
        return true;
    }

    public void SetSprite(tk2dSpriteCollectionData newCollection, int spriteId)
    {
        collection = newCollection;
        this.spriteId = spriteId;
    }

    public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
    {
        collection = newCollection;
        return SetSprite(spriteName);
    }
}
