/*
 * Base class giving one instance per type T, reached through Instance. The instance comes from
 * whichever happens first: Awake on a scene object, a FindObjectOfType lookup in Instance, or
 * createInstance building a new GameObject, and each of these calls init on it. Extra copies
 * destroy their GameObject in Awake. The static reference is cleared on quit or when the instance
 * is destroyed.
 */
using UnityEngine;

public abstract class MonoSingleton<T>: MonoBehaviour where T : MonoSingleton<T>
{
	protected static T m_Instance;
    protected bool isInit;

    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // Runs when Instance is read before any Awake has registered an object; it logs an
                // error and returns null if none exists.
                m_Instance = (T)FindObjectOfType(typeof(T));
                if (m_Instance == null)
                {
                    Debug.LogError("Missing MonoSingleton: " + typeof(T));
                }
                else
                {
                    m_Instance.init();
                }
            }

            return m_Instance;
        }
    }

    public static bool isInstanceReady
    {
        get { return m_Instance != null; }
    }

    public static void createInstance()
    {
        m_Instance = new GameObject(typeof(T).ToString(), typeof(T)).GetComponent<T>();
        m_Instance.init();
    }

    protected virtual void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this as T;
            m_Instance.init();
        }
        else if (m_Instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// The isInit guard covers only this base body; overrides such as AudioManager.init do their
    /// own work without it.
    /// </summary>
    protected virtual void init()
    {
        if (isInit)
        {
            return;
        }

        isInit = true;
    }

    protected virtual void OnApplicationQuit()
    {
        m_Instance = null;
    }



    protected virtual void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    public virtual void DestroyInstance()
    {
        Destroy(this);
    }
}
