/*
 * Records the local position, rotation and scale that an idol piece sprite should end up at,
 * exposed read-only after Init.
 */
using UnityEngine;

public class IdolPiecesUI : MonoBehaviour
{
	[Header("Place the object at the target location")]
	public tk2dSprite idolPieceSprite;

	[HideInInspector]
	public tk2dSprite missionSpriteIcon;

	private Vector3 targetPosition;

	private Quaternion targetRotation;

	private Vector3 targetScale;

	public Vector3 TargetPosition
	{
		get
		{
			return targetPosition;
		}
	}

	public Quaternion TargetRotation
	{
		get
		{
			return targetRotation;
		}
	}

	public Vector3 TargetScale
	{
		get
		{
			return targetScale;
		}
	}

	/// <summary>
	/// Call this while the object still sits at its target pose; later moves do not update the
	/// stored values.
	/// </summary>
	public void Init()
	{
		targetPosition = base.transform.localPosition;
		targetRotation = base.transform.localRotation;
		targetScale = base.transform.localScale;
	}
}
