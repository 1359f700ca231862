/*
 * Thin wrapper over a Dictionary: Add overwrites an existing key, Remove ignores missing keys,
 * Find returns null for them, and RefineNull removes dead entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPoolDictionary<T,K> where K : class
{
	protected Dictionary<T,K> dictObject = new Dictionary<T,K> ();
	public int Count{ get{ return dictObject.Count; }}
	public Dictionary<T,K>.ValueCollection Values{ get{ return dictObject.Values; }}
	
	public void Add(T _key,K _object)
    {
		dictObject [_key] = _object;
	}
	
	public void Remove(T _key)
    {
		if (dictObject.ContainsKey (_key))
        {
			dictObject.Remove(_key);
		}
	}
	
	public K Find(T _key)
    {
		K _object = null;
		if (dictObject.TryGetValue (_key, out _object))
        {
			return _object;
		}
		return null;
	}
	
	public bool Contains(T _key)
    {
		return dictObject.ContainsKey (_key);
	}
	
	public bool ContainsObject(K _object)
    {
		return dictObject.ContainsValue (_object);
	}
	
	public void RefineNull()
    {
		List<T> keyRemoveList = new List<T> ();
		foreach (T key in dictObject.Keys)
		{
			// The second test uses Unity's overloaded equality, which treats destroyed engine
			// objects as null.
			if (dictObject [key] == null || (dictObject [key] is Object engineObject && engineObject == null))
			{
				keyRemoveList.Add(key);
			}
		}
		// Keys are gathered first and removed afterwards, because changing the dictionary while
		// enumerating its keys throws.
		for(int i = 0; i < keyRemoveList.Count; ++i)
		{
			dictObject.Remove (keyRemoveList [i]);
		}
	}
}
