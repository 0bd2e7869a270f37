/*
 * Full-width caption box. Awake sizes the background to the UI camera's viewport width plus a
 * margin on each side and wraps text to the width minus both margins. The box therefore overhangs
 * the screen edges while the text stays inside. SetText measures each string before assigning it
 * and fits the background height to it.
 */
using UnityEngine;

public class CinematicText : MonoBehaviour {
	public Camera uiCamera;
	public tk2dSlicedSprite background;
	public tk2dTextMesh textmesh;
	public float margin = 30f;

	private Transform thisTransform;

	private void Awake() {
		thisTransform = transform;
		Vector2 viewportSize = uiCamera.GetViewportSize();
		// For example, a 1000-wide viewport with margin 30 gives a 1060-wide background and a 940
		// wrap width.
		background.SetDimensionX(viewportSize.x + 2 * margin);

		textmesh.wordWrapWidth = Mathf.CeilToInt(viewportSize.x - 2 * margin);
		textmesh.Commit();
	}

	public Transform GetTransform() {
		return thisTransform;
	}

	public void SetText(string text) {
		// Measured before the text is set, so the background matches the new string rather than
		// the old one.
		float textHeight = textmesh.GetEstimatedMeshBoundsForString(text).size.y;
		background.SetDimensionY(textHeight + 2 * margin);
		textmesh.SetText(text, true);
	}

	public void SetTextAlpha(float alpha) {
		textmesh.SetAlpha(alpha);
	}

	public void SetBackgroundAlpha(float alpha) {
		background.SetAlpha(alpha);
	}

	public DG.Tweening.Tweener GetTextAlphaTween(float endValue, float duration) {
		return textmesh.DOToAlpha(endValue, duration);
	}

	public DG.Tweening.Tweener GetBackgroundAlphaTween(float endValue, float duration) {
		return background.DOToAlpha(endValue, duration);
	}
}
