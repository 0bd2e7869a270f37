using UnityEngine;

// Marks a pooled copy: ReturnObject gives the copy back to the pool that made it;
// with an autoReturnTime the copy goes back by itself that long after it is shown
public class PooledObject : MonoBehaviour
{
    public float autoReturnTime;

    public ObjectPool Pool { get; set; }
    public GameObject Root { get; set; }

    /// <summary>
    /// Runs on every activation, so each time a pooled copy is shown it gets a fresh timer; zero or
    /// less means it never goes back by itself.
    /// </summary>
    private void OnEnable()
    {
        if (autoReturnTime > 0f)
        {
            Invoke("ReturnObject", autoReturnTime);
        }
    }

    private void OnDisable()
    {
        // A copy hidden before its time drops the pending return, so it can't be returned a second
        // time later on.
        CancelInvoke("ReturnObject");
    }

    public void ReturnObject()
    {
        GameObject target = Root != null ? Root : gameObject;
        if (Pool != null)
        {
            Pool.ReturnObject(target);
        }
        else
        {
            target.SetActive(false);
        }
    }
}
