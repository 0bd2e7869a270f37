using System.Collections.Generic;
using UnityEngine;

// A "new" badge. A leaf badge shows while it is set active; a badge with children shows while it is set active and
// one of its children has an alert. Hide/Show mask it without losing the state.
public class AlertIcon : MonoBehaviour
{
    private readonly List<AlertIcon> children = new List<AlertIcon>();
    private AlertIcon parent;
    private bool isActive = true;
    private bool isHidden;

    private bool HasAlert
    {
        get
        {
            if (!isActive)
            {
                return false;
            }
            if (children.Count == 0)
            {
                return true;
            }
            foreach (AlertIcon child in children)
            {
                if (child.HasAlert)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public void AddChild(AlertIcon alertIcon)
    {
        if (!children.Contains(alertIcon))
        {
            children.Add(alertIcon);
            alertIcon.parent = this;
        }
        Refresh();
    }

    public void Hide()
    {
        isHidden = true;
        Refresh();
    }

    public void Show()
    {
        isHidden = false;
        Refresh();
    }

    public void SetActive(bool active)
    {
        isActive = active;
        Refresh();
    }

    private void Refresh()
    {
        bool visible = !isHidden && HasAlert;
        if (gameObject.activeSelf != visible)
        {
            gameObject.SetActive(visible);
        }
        if (parent != null)
        {
            parent.Refresh();
        }
    }
}
