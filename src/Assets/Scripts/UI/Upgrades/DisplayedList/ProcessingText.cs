/*
 * Animates a localized label followed by a growing row of dots, redrawn every interval seconds by
 * a repeating invoke that Start begins.
 */
using UnityEngine;

public class ProcessingText : MonoBehaviour
{
    public tk2dTextMesh textMesh;
    public LocalizedTextData localizedTextData;
    public LocalizedTextData localizedDotData;
    public int dotsAmount;
    private int dotsCount;
    private string text;
    private string dot;
    public float interval = 0.5f;

    private void Start()
    {
        text = localizedTextData.GetText();
        dot = localizedDotData.GetText();
        // Reserves room for the text plus dotsAmount extra characters and 3 spare ones.
        textMesh.maxChars = text.Length + dotsAmount + 3;
        textMesh.SetText(text, false);
        InvokeRepeating("UpdateTextRepeating", interval, interval);
    }

    private void UpdateTextRepeating()
    {
        string s = string.Empty;
        // dotsCount climbs to dotsAmount and then wraps to 0; with dotsAmount 3 the successive
        // calls show 1, 2, 3, 0, 1 dots.
        if (dotsCount >= dotsAmount)
        {
            dotsCount = 0;
        }
        else
        {
            dotsCount++;
        }
        for (int i = 0; i < dotsCount; i++)
        {
            s += dot;
        }
        textMesh.SetText(text + s, false);
    }
}
