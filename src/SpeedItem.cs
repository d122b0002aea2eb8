/*
 * A speed pickup; unlike Item.HitTest, its hit test ignores whether the collider is enabled.
 */
using UnityEngine;

/** 加速道具
 */
public class SpeedItem : MonoBehaviour
{
	public bool hitTest (Bounds bounds)
	{
		return GetComponent<Collider> ().bounds.Intersects (bounds);
	}

	public Transform getTrans ()
	{
		return transform;
	}
}
