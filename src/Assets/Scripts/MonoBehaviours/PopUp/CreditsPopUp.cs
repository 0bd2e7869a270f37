/*
 * Builds the credits content once in Start by queuing sections on an auto vertical layout, from
 * top to bottom. The order is a logo loaded from Resources, a plain text line, the game version
 * string, a localized title and its names for each credit entry, and then a closing logo. Sections
 * are only appended here. Nothing is built until CreateSections runs at the end, so every section
 * must be added before that call.
 */
using UnityEngine;
using System;
using Evmevan;
using DG.Tweening;

public class CreditsPopUp : PopUp
{
	public AutoVerticalLayout autoLayout;

    [Path(PathAttribute.PresetPath.Resources)]
    public string logoPrefabPath;

	public tk2dTextMesh creditsTitleTextMeshPrefab;
	public tk2dTextMesh creditsNameTextMeshPrefab;

	public CreditData[] creditData;

	public string endLogoPrefabPath;

	[Serializable]
	public class CreditData
	{
		public string   titleLocalizedId;
        public string[] names;
	}
	// Use this for initialization
	protected override void Start ()
	{
		// The logo goes straight into the sections list with a fixed 593x148 size instead of
		// through AppendSection.
		autoLayout.sections.Add(new GameObjectLayoutSection()
		{
			gameObjectPrefab = Resources.Load(logoPrefabPath) as GameObject,
			height = 148f,
			width = 593f,
		});

		autoLayout.AppendSpace(10f);

		autoLayout.AppendSection(new tk2dTextMeshLayoutSection()
		{
			textMeshPrefab = creditsNameTextMeshPrefab,
			textAnchor = TextAnchor.MiddleCenter,
			isLocalizedText = false,
			text = "www.evmevan.example",
		});

		autoLayout.AppendSpace(10f);

		autoLayout.AppendSection(new tk2dTextMeshLayoutSection()
		{
			textMeshPrefab = creditsTitleTextMeshPrefab,
			textAnchor = TextAnchor.MiddleCenter,
			isLocalizedText = false,
			text = GameVersion.Instance.GetVersionString(),
		});

		autoLayout.AppendSpace(50);

		// Each entry adds its title, an 18 gap, its names with 8 gaps between them, then a 50 gap.
		// For example, three names give name, 8, name, 8, name.
		for (int i = 0; i < creditData.Length; i++)
		{
			autoLayout.AppendSection(new tk2dTextMeshLayoutSection()
			{
				textMeshPrefab = creditsTitleTextMeshPrefab,
				textAnchor = TextAnchor.MiddleCenter,
				isLocalizedText = true,
				localizationId = creditData[i].titleLocalizedId,
				localizationSheetName = Language.SHEET_GAME,
			});

			autoLayout.AppendSpace(18);

			for (int j = 0; j < creditData[i].names.Length; j++)
			{
				autoLayout.AppendSection(new tk2dTextMeshLayoutSection()
				{
					textMeshPrefab = creditsNameTextMeshPrefab,
					textAnchor = TextAnchor.MiddleCenter,
					isLocalizedText = false,
					text = creditData[i].names[j],
				});

				// The last name gets no 8 gap, so the 50 gap alone separates entries. An entry
				// with zero names gives title, 18, 50.
				if (j != creditData[i].names.Length - 1)
				{
					autoLayout.AppendSpace(8);
				}
			}

			autoLayout.AppendSpace(50);
		}


		// Added to the 50 after the final entry, this leaves a gap of 100 before the end logo.
		autoLayout.AppendSpace(50);

		autoLayout.sections.Add(new GameObjectLayoutSection()
		{
			gameObjectPrefab = Resources.Load(endLogoPrefabPath) as GameObject,
			height = 190f,
			width = 480f,
		});

		autoLayout.AppendSpace(20f);

		autoLayout.CreateSections();
	}
	
}
