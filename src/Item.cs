using UnityEngine;

/** 道具: coins 0, magnet 1, invisibility 2, life 3, obstacle 4
 */
public class Item : MonoBehaviour
{
	public int Type;
	[HideInInspector]
	public bool isMoving;

	private Transform target;

	public bool HitTest (Bounds bounds)
	{
		Collider collider = GetComponent<Collider> ();
		return collider.enabled && collider.bounds.Intersects (bounds);
	}

	/// <summary>
	/// The item flies to target, closing most of the gap each frame, so it catches a moving car.
	/// </summary>
	public void MoveTo (Transform target)
	{
		this.target = target;
		isMoving = true;
	}

	public void UpdateMove ()
	{
		transform.position += (target.position - transform.position) * Mathf.Min (1, Time.deltaTime * 20);
	}

	public void Dispose ()
	{
		isMoving = false;
		target = null;
		GetComponent<Collider> ().enabled = true;
		Game.Instance.recycleObj (transform);
	}
}
