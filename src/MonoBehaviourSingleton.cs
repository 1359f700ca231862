/*
 * Lazy singleton base for components: instance returns the registered T, finding one in the scene
 * or, until quit, creating a GameObject holding T. Init registers the first instance and destroys
 * the GameObject of any later duplicate. OnDestroy frees the slot, and quitting clears it and
 * blocks further creation.
 */
using UnityEngine;

public abstract class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviourSingleton<T>
{
	protected static T m_Instance = null;
	
	public static T instance
	{
		get
		{
			if(m_Instance == null)
			{
				T found = FindObjectOfType (typeof(T)) as T;
                
				if (found == null)
				{
					if(canCreate)
                    {
						// Adding T runs Awake and Init, which already register it, so GetComponent
						// returns that same object.
						m_Instance = new GameObject (typeof(T).ToString (), typeof(T)).GetComponent<T> ();
					}
					if (m_Instance == null)
					{
						Debug.LogError ("MonoBehaviourSingleton Instance Init ERROR - " + typeof(T).ToString());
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
    public Transform transformS { get; private set; }
    public GameObject gameObjectS { get; private set; }

    private static bool canCreate = true;
	
	public virtual void Awake ()
	{
		Init ();
	}
	
	protected virtual void Init ()
	{
		if(m_Instance == null)
		{
			transformS = transform;
			gameObjectS = gameObject;
			InstanceID = GetInstanceID ();
			m_Instance = this as T;
		}
		else
        {
			if(m_Instance != this)
            {
				DestroyImmediate (gameObject);
			}
		}
	}
	
	protected virtual void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}
	
	void OnApplicationQuit()
	{
		canCreate = false;
		m_Instance = null;
	}
	
	public static bool IsInstance()
	{
		if(m_Instance == null)
        {
			return false;
		}
		return true;
	}
}
