/*
 * Holds a prefab name together with its Unity ResourceRequest, instantiated GameObject and loaded
 * asset.
 */
using UnityEngine;

public class UICachedUnit
{
	public string prefab;

	public ResourceRequest resourceRequest;

	public GameObject instanceUI;

	public Object asset;
}
