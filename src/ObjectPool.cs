/*
 * Keeps a list of pooled components, seeded with a sample, and passes fetching and returning to
 * UIHelper pool helpers.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool<T> where T : Component {
	private List<T> poolObjects;
    private T sampleObject;

	public ObjectPool(T sample)
    {
        sampleObject = sample;
        poolObjects = new List<T>();
		// The sample itself is the pool's first member.
		poolObjects.Add(sample);
    }

	public T Get()
	{
		return UIHelper.GetFromPool<T>(sampleObject, poolObjects);
	}

	public void Store(T obj)
	{
		UIHelper.StoreToPool<T>(obj, poolObjects);
	}
}
