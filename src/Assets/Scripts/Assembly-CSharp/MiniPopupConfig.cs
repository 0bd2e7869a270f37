/*
 * Holds three colour sets for title, description, number and background, used for active, inactive
 * and boosted-active mini popups.
 */
using System;
using UnityEngine;

public class MiniPopupConfig : MonoBehaviour
{
	[Serializable]
	public class ColorConfig
	{
		public Color titleColor;

		public Color descColor;

		public Color numberColor;

		public Color backgroundColor;
	}

	public ColorConfig activeConfig;

	public ColorConfig inactiveConfig;

	public ColorConfig activeBoostedConfig;
}
