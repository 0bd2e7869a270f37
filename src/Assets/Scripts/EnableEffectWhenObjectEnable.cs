/*
 * Plays the assigned visual effect every time this object is enabled, provided startEffect is set.
 */
using UnityEngine;

public class EnableEffectWhenObjectEnable : MonoBehaviour {

	public VisualEffect visualEffect;
    public bool startEffect = true;

    private void OnEnable()
    {
        gameObject.SetActive(true);
        if (visualEffect != null && startEffect)
        {
            visualEffect.PlayEffect();
        }
    }
}
