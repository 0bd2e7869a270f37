/*
 * Fills one row of the helper list with the helper's name and level. The thanked mark shows when
 * the thank token is not empty.
 */
using Evmevan;
using UnityEngine;

public class CoopHelperListItem : MonoBehaviour
{
    public tk2dTextMesh nameText;

    public tk2dTextMesh rankText;

    public GameObject thankedObject;

    public void Init(CoopHelpers helper, string thankToken)
    {
        nameText.SetText(helper.PlayerName);
        rankText.SetText(string.Format(Language.Get("ui_textformat_rank", Language.SHEET_GAME), helper.PlayerLevel));
        thankedObject.SetActiveWithCheck(!string.IsNullOrEmpty(thankToken));
    }
}
