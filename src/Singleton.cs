/*
 * Lazily creates one T with new() on the first instance access and returns it afterwards.
 */
using UnityEngine;

public class Singleton<T> where T : class, new()
{
	private static object _syncobj = new object();
	private static volatile T m_instance = null;

	public static T instance
	{
		get
		{
			if( null == m_instance )
			{
				lock( _syncobj )
				{
					m_instance = new T();
				}
			}
			return m_instance;
		}
	}
}
