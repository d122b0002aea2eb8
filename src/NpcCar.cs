using UnityEngine;

/** NPC车辆
 */
public class NpcCar : Car
{
	// New cars come at least this far ahead of the player's car, out of sight.
	private const float SPAWN_DISTANCE = 100;

	/// <summary>
	/// Keeps Global.maxNpcCarNum cars on the road, each new one 30 to 60 beyond the farthest, in a random lane.
	/// </summary>
	public static void GenerateNpcCars ()
	{
		float z = Game.Instance.mycarTrans.position.z + SPAWN_DISTANCE;
		foreach (Car car in activeCars) {
			z = Mathf.Max (z, car.transform.position.z);
		}
		while (activeCars.Count < Global.maxNpcCarNum) {
			z += Random.Range (30, 60);
			Transform trans = Game.Instance.getObj ("Car/Npc");
			trans.position = new Vector3 (GameScene.LANES [Random.Range (0, GameScene.LANES.Length)], 0, z);
			trans.gameObject.SetActive (true);
			NpcCar car = trans.GetComponent<NpcCar> ();
			car.passed = false;
			activeCars.Add (car);
		}
	}
}
