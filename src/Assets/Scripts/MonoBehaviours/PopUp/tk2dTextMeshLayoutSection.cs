using System;
using UnityEngine;

public class tk2dTextMeshLayoutSection : AutoLayoutSection
{
    public bool isLocalizedText;

    public string localizationId;

    public string localizationSheetName;

    public string text;

    public TextAnchor textAnchor;

    public tk2dTextMesh textMeshPrefab;

    public override float Width { get { throw new NotImplementedException(); } }

    public override float Height { get { throw new NotImplementedException(); } }

    public override float Depth { get { throw new NotImplementedException(); } }

    public override void CreateSection(AutoVerticalLayout parent, Bounds bounds)
    {
        throw new NotImplementedException();
    }
}
