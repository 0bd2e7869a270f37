// Stands in for 2D Toolkit's tk2dTextMesh: keeps its text and settings, and estimates the size of a string from its characters
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    private const float CharWidth = 25, LineHeight = 50;

    [SerializeField] private string _text = "";
    [SerializeField] private Color _color = Color.white;
    [SerializeField] private Vector3 _scale = new Vector3(1, 1, 1);
    [SerializeField] private TextAnchor _anchor = TextAnchor.LowerLeft;
    [SerializeField] private int _maxChars = 16;
    [SerializeField] private int _wordWrapWidth;

    public string text
    {
        get { return _text; }
        set { _text = value; }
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

    public TextAnchor anchor
    {
        get { return _anchor; }
        set { _anchor = value; }
    }

    public int maxChars
    {
        get { return _maxChars; }
        set { _maxChars = value; }
    }

    public int wordWrapWidth
    {
        get { return _wordWrapWidth; }
        set { _wordWrapWidth = value; }
    }

    /// <summary>
    /// Does nothing here; tk2d's Commit rebuilds the text mesh after changes.
    /// </summary>
    public void Commit()
    {
    }

    public void ForceBuild()
    {
    }

    public void DoNotUse__CommitInternal()
    {
        Commit();
    }

    public Bounds GetEstimatedMeshBoundsForString(string str)
    {
        string plain = Regex.Replace(str ?? "", @"\^C[0-9A-Fa-f]{8}|\^c[0-9A-Fa-f]{4}|\^\^", m => m.Value == "^^" ? "^" : "");
        int perLine = _wordWrapWidth > 0 ? Math.Max(1, (int)(_wordWrapWidth / CharWidth)) : int.MaxValue;
        List<int> lines = new List<int>();
        foreach (string line in plain.Split('\n'))
        {
            int length = 0;
            foreach (string word in line.Split(' '))
            {
                int needed = length == 0 ? word.Length : length + 1 + word.Length;
                if (needed > perLine && length > 0)
                {
                    lines.Add(length);
                    length = word.Length;
                }
                else
                {
                    length = needed;
                }
            }
            lines.Add(length);
        }
        int widest = 0;
        foreach (int length in lines)
        {
            widest = Math.Max(widest, length);
        }
        float width = widest * CharWidth * Math.Abs(_scale.x), height = lines.Count * LineHeight * Math.Abs(_scale.y);
        int column = (int)_anchor % 3, row = (int)_anchor / 3;
        float x = column == 0 ? width / 2 : column == 1 ? 0 : -width / 2;
        float y = row == 0 ? -height / 2 : row == 1 ? 0 : height / 2;
        return new Bounds(new Vector3(x, y, 0), new Vector3(width, height, 0));
    }
}
