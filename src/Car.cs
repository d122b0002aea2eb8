using UnityEngine;
using System.Collections.Generic;

/** 路上的车辆
 * Active cars drive on at their own speed and are recycled once behind; passing one close beside is a combo.
 */
public class Car : MonoBehaviour
{
	// Passing within this sideways distance counts as brushing past.
	private const float BRUSH_DISTANCE = 4;

	protected static List<Car> activeCars = new List<Car> ();

	public float speed = 30;
	protected bool passed;

	public static void ClearActiveCars ()
	{
		foreach (Car car in activeCars) {
			Game.Instance.recycleObj (car.transform);
		}
		activeCars.Clear ();
	}

	public static bool HitTestWithActiveCars (Collider collider)
	{
		foreach (Car car in activeCars) {
			if (car.GetComponent<Collider> ().bounds.Intersects (collider.bounds)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Cars behind z are recycled; the frame the player's car gets ahead of one, it is checked once for a brush.
	/// </summary>
	public static void UpdateActiveCars (float z)
	{
		Vector3 mycarPos = Game.Instance.mycarTrans.position;
		for (int i = activeCars.Count - 1; i >= 0; i--) {
			Car car = activeCars [i];
			Transform trans = car.transform;
			trans.position += new Vector3 (0, 0, car.speed * Time.deltaTime * 0.6f);
			if (trans.position.z < z) {
				activeCars.RemoveAt (i);
				Game.Instance.recycleObj (trans);
			} else if (!car.passed && mycarPos.z > trans.position.z) {
				car.passed = true;
				if (Mathf.Abs (mycarPos.x - trans.position.x) < BRUSH_DISTANCE) {
					GameUI.Instance.brushPastNpcCar ();
				}
			}
		}
	}
}
