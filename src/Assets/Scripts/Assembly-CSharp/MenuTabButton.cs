/*
 * Tab button whose Z and dim overlay follow its enabled state. When enabled, it restores the Z
 * captured in Awake and shows the overlay; when disabled, it moves to frontPositionZ and hides the
 * overlay.
 */
using UnityEngine;

public class MenuTabButton : SpriteButton
{
	public GameObject dimOverlay;

	private Transform thisTransform;

	private float originalZ;

	public float frontPositionZ = -0.1f;

	public override bool IsEnabled
	{
		get
		{
			return base.IsEnabled;
		}
		set
		{
			base.IsEnabled = value;
			// The setter can run before Awake, so calling Awake here captures the transform and
			// original Z first.
			if (thisTransform == null)
			{
				Awake();
			}
			if (value)
			{
				SendToBack();
				dimOverlay.SetActive(true);
			}
			else
			{
				BringToFront();
				dimOverlay.SetActive(false);
			}
		}
	}

	protected override void Awake()
	{
		base.Awake();
		if (thisTransform == null)
		{
			thisTransform = base.transform;
			originalZ = thisTransform.localPosition.z;
		}
	}

	public void BringToFront()
	{
		thisTransform.SetLocalPositionZ(frontPositionZ);
	}

	public void SendToBack()
	{
		thisTransform.SetLocalPositionZ(originalZ);
	}
}
