/*
 * Measures and builds one line of text for the vertical layout. Width and Height take the prefab's
 * estimated bounds for the current text. CreateSection instantiates the prefab, anchors it, sets
 * the text and places it inside the given bounds. When isLocalizedText is set, the text is looked
 * up again each time it is read.
 */
using System;
using UnityEngine;

// A section holding one line of text (plain or localized), made from a text mesh prefab.
[Serializable]
public class tk2dTextMeshLayoutSection : AutoLayoutSection
{
    public bool isLocalizedText;

    public string localizationId;

    public string localizationSheetName;

    public string text;

    public TextAnchor textAnchor;

    public tk2dTextMesh textMeshPrefab;

    private string Text
    {
        get { return isLocalizedText ? Evmevan.Language.Get(localizationId, localizationSheetName) : text; }
    }

    public override float Width
    {
        get { return textMeshPrefab.GetEstimatedMeshBoundsForString(Text).size.x; }
    }

    public override float Height
    {
        get { return textMeshPrefab.GetEstimatedMeshBoundsForString(Text).size.y; }
    }

    public override float Depth
    {
        get { return 0f; }
    }

    public override void CreateSection(AutoVerticalLayout parent, Bounds bounds)
    {
        tk2dTextMesh textMesh = UnityEngine.Object.Instantiate(textMeshPrefab, parent.transform);
        // Activating the copy makes it show even if the prefab was saved inactive.
        textMesh.gameObject.SetActive(true);
        textMesh.anchor = textAnchor;
        textMesh.SetText(Text);
        // TextAnchor lists rows of left, center, right, so the value mod 3 is the column;
        // MiddleRight (5) gives 2, putting x at bounds.max.x so right-anchored text ends at the
        // section's right edge, while y is always the centre.
        int column = (int)textAnchor % 3;
        float x = column == 0 ? bounds.min.x : column == 1 ? bounds.center.x : bounds.max.x;
        textMesh.transform.localPosition = new Vector3(x, bounds.center.y, bounds.center.z);
    }
}
