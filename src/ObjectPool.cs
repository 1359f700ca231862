/*
 * Stack pool that fills count objects from the factory at construction and adds another count
 * whenever pop finds it empty; push takes objects back without checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPool<T> where T : class
{
	private short count;
    public delegate T Func();
    private Func create_fn;
	private Stack<T> objects;
	
    public ObjectPool(short count, Func fn)
    {
		this.count = count;
		this.create_fn = fn;
		this.objects = new Stack<T>((int)this.count);
		this.allocate();
	}
	
	private void allocate()
    {
		for (int i = 0; i < this.count; i++)
        {
			objects.Push(this.create_fn());
		}
	}
	
	public T pop()
    {
		// With count 0 the refill adds nothing, so Pop throws.
		if (objects.Count <= 0)
        {
			allocate();
		}
		return objects.Pop();
	}

	public void push(T obj)
    {
		objects.Push(obj);
	}
}
