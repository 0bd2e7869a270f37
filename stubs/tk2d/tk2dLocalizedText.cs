// Stands in for the project's tk2d add-on tk2dLocalizedText: formats the text of its tk2dTextMesh with a value
using UnityEngine;

public class tk2dLocalizedText : MonoBehaviour
{
    public string format = "";

    public void LocalizeTextFormat(object target)
    {
        tk2dTextMesh textMesh = GetComponent<tk2dTextMesh>();
        if (textMesh == null)
        {
            textMesh = gameObject.AddComponent<tk2dTextMesh>();
        }
        if (string.IsNullOrEmpty(format))
        {
            format = textMesh.text != null && textMesh.text.Contains("{0}") ? textMesh.text : "{0}";
        }
        textMesh.text = string.Format(format, target);
    }
}
