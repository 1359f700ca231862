/*
 * Lazy singleton base for components: instance returns the live T, finding one in the scene or,
 * until the application quits, creating a GameObject that carries T. Init makes the first instance
 * the singleton, keeps it across scene loads when it has no parent, and runs the OnInit hook.
 */
using UnityEngine;

public class Immortal<T> : MonoBehaviour where T : Immortal<T>
{
	static T m_Instance;
	static bool canCreate = true;
	
	public static T instance
    {
		get
        {
			if(m_Instance == null)
            {
				T found = FindObjectOfType (typeof(T)) as T;
				if(found == null)
                {
					if(canCreate)
                    {
						m_Instance = new GameObject (typeof(T).ToString(), typeof(T)).GetComponent<T> ();
					}
					if(m_Instance == null)
                    {
						Debug.LogError ("Immortal Instance Init ERROR - " + typeof(T).ToString());
					}
				}
                else
                {
					found.Init ();
				}
			}
			return m_Instance;
		}
	}
	
	public int InstanceID;
    /// <summary>
    /// These hide Component.transform and gameObject and are filled only for the instance that
    /// becomes the singleton.
    /// </summary>
    public Transform transform { get; private set; }
    public GameObject gameObject { get; private set; }

    public static bool CheckInstance()
    {
		return m_Instance != null;
	}
	
	void Awake()
    {
		Init ();
	}
	
	void Init()
    {
		if(m_Instance == null)
        {
			transform = base.transform;
			gameObject = base.gameObject;
			InstanceID = GetInstanceID ();
			m_Instance = this as T;
			if(transform.parent == null){
				DontDestroyOnLoad (gameObject);
			}

            OnInit();
		}
        else
        {
			if(m_Instance != this)
            {
				DestroyImmediate (gameObject);
			}
		}
	}
	
	void OnApplicationQuit()
    {
		canCreate = false;
	}

    protected virtual void OnInit()
    {

    }

}
