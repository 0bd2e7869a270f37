/*
 * Keeps an icon beside a text mesh. Setting the text rebuilds the mesh, and then the icon's local
 * X is recomputed from the rendered text bounds on the chosen side. The same recompute also runs
 * on Start and on each enable.
 */
using System;
using UnityEngine;

public class IconText : MonoBehaviour
{
	public enum IconPosition
	{
		Left,
		Right
	}

	public Transform icon;

	public tk2dTextMesh textMesh;

	public MeshRenderer textMeshRenderer;

	public IconPosition iconPosition;

	public float spacing;

	private void Start()
	{
		UpdateIconPosition();
	}

	private void OnEnable()
	{
		UpdateIconPosition();
	}

	public void SetText(string text, bool setMaxChars = true, bool forceBuild = false)
	{
		textMesh.SetText(text, setMaxChars);
		if (forceBuild)
		{
			textMesh.ForceBuild();
			textMesh.DoNotUse__CommitInternal();
		}
		else
		{
			textMesh.Commit();
		}
		UpdateIconPosition();
	}

	public void UpdateIconPosition()
	{
		if (!(textMeshRenderer == null))
		{
			Bounds bounds = textMeshRenderer.bounds;
			Vector3 min = bounds.min;
			Vector3 max = bounds.max;
			// Zero-size bounds, such as those from empty text, leave the icon where it is.
			if (!bounds.size.Equals(Vector3.zero))
			{
				switch (iconPosition)
				{
				case IconPosition.Left:
					// Bounds are in world space, so they are mapped into the icon parent's space.
					// For example, a text min local X of -2 with spacing 0.5 puts the icon at
					// -2.5.
					icon.SetLocalPositionX(icon.parent.InverseTransformPoint(min).x - spacing);
					break;
				case IconPosition.Right:
					icon.SetLocalPositionX(icon.parent.InverseTransformPoint(max).x + spacing);
					break;
				}
			}
		}
	}

	public void SetTextColor(Color _color)
	{
		textMesh.color = _color;
	}

	public void ShowIcon()
	{
		if (!icon.gameObject.activeSelf)
		{
			icon.gameObject.SetActive(true);
		}
	}

	public void HideIcon()
	{
		if (icon.gameObject.activeSelf)
		{
			icon.gameObject.SetActive(false);
		}
	}
}
