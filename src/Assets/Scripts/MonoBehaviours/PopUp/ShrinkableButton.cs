/*
 * Re-raises the tk2d item's click as this button's own OnClick, and scales the transform with
 * DOTween between full size and 0.85 on x and y, with z kept at 1. Shrink and GrowBack each kill
 * the transform's running tweens first, so a new scale tween replaces an unfinished one instead of
 * competing with it.
 */
using System;
using UnityEngine;
using DG.Tweening;

// A tab button that shrinks when not selected and grows back when selected; clicks pass while the component is enabled.
[RequireComponent(typeof(tk2dUIItem))]
public class ShrinkableButton : MonoBehaviour
{
    private const float ShrinkScale = 0.85f;
    private const float TweenDuration = 0.15f;

    public Color selectedColor = Color.white;

    public Color unselectedColor = new Color(0.6f, 0.6f, 0.6f, 1f);

    public tk2dTextMesh label;

    private tk2dUIItem uiItem;

    public event Action OnClick;

    private void Awake()
    {
        // Subscribing only while uiItem is unset keeps a repeated Awake from adding the click
        // handler twice.
        if (uiItem == null)
        {
            uiItem = GetComponent<tk2dUIItem>() ?? gameObject.AddComponent<tk2dUIItem>();
            uiItem.OnClick += UIItemClickHandler;
        }
    }

    private void UIItemClickHandler()
    {
        // Disabling the component mutes clicks without unsubscribing from the item.
        if (enabled && OnClick != null)
        {
            OnClick();
        }
    }

    public void GrowBack()
    {
        transform.DOKill();
        transform.DOScale(Vector3.one, TweenDuration);
    }

    public void SetLabelColor(Color color)
    {
        label.color = color;
    }

    public void Shrink()
    {
        transform.DOKill();
        transform.DOScale(new Vector3(ShrinkScale, ShrinkScale, 1f), TweenDuration);
    }
}
