using UnityEngine;
using System.Collections.Generic;

/** 比赛场景: 路面与道具
 * The road segments are laid one after another and moved to the front once left behind; items are kept
 * spawned ahead of the car, one every itemSpace, through Game's object pool.
 */
public class GameScene : MonoBehaviour
{
	public static GameScene Instance;
	// Lanes of the road, left to right; the road's half-width is 7, so a car at its edge passes the outer lanes.
	public static float[] LANES = { -4.5f, 0, 4.5f };
	// Prefab of each item type: coins 0, magnet 1, invisibility 2, life 3, obstacle 4.
	private static string[] ITEM_PATHS = { "Item/Coin", "Item/Magnet", "Item/God", "Item/Life", "Item/Obstacle" };

	public Transform[] grounds;
	public float groundLength = 100;
	public float itemSpace = 20;
	public float itemViewDistance = 200;

	[HideInInspector]
	public List<Item> list_items = new List<Item> ();
	private float nextItemZ;

	void Awake ()
	{
		Instance = this;
	}

	/// <summary>
	/// Runs after GameUI has started, since the race it starts needs the UI and the mediator.
	/// </summary>
	void Start ()
	{
		Game.Instance.FirstStart ();
	}

	public void InitScene ()
	{
		for (int i = 0; i < grounds.Length; i++) {
			grounds [i].position = new Vector3 (0, 0, i * groundLength);
		}
		ClearRoadItem ();
		Car.ClearActiveCars ();
	}

	public void UpdateGround ()
	{
		float cameraZ = Camera.main.transform.position.z;
		foreach (Transform ground in grounds) {
			if (ground.position.z + groundLength < cameraZ) {
				ground.position += new Vector3 (0, 0, groundLength * grounds.Length);
			}
		}
	}

	/// <summary>
	/// Mostly coins; the rest are magnets, invisibility, lives and obstacles, each in a random lane.
	/// </summary>
	public void GenerateAllItems ()
	{
		float carZ = Game.Instance.mycarTrans.position.z;
		nextItemZ = Mathf.Max (nextItemZ, carZ + itemSpace * 3);
		while (nextItemZ < carZ + itemViewDistance) {
			int roll = Random.Range (0, 100);
			int type = roll < 70 ? 0 : roll < 76 ? 1 : roll < 82 ? 2 : roll < 88 ? 3 : 4;
			Transform trans = Game.Instance.getObj (ITEM_PATHS [type]);
			trans.parent = transform;
			trans.position = new Vector3 (LANES [Random.Range (0, LANES.Length)], 0, nextItemZ);
			trans.gameObject.SetActive (true);
			list_items.Add (trans.GetComponent<Item> ());
			nextItemZ += itemSpace;
		}
	}

	public List<Item> GetItem (int type)
	{
		return list_items.FindAll (item => item.Type == type);
	}

	public void UpdateItems ()
	{
		foreach (Item item in list_items) {
			if (item.isMoving) {
				item.UpdateMove ();
			}
		}
	}

	public void ClearRoadItem ()
	{
		foreach (Item item in list_items) {
			item.Dispose ();
		}
		list_items.Clear ();
		nextItemZ = 0;
	}

	/// <summary>
	/// After a crash nothing on the road is picked up; Dispose gives the collider back.
	/// </summary>
	public void RemoveItemCollider ()
	{
		foreach (Item item in list_items) {
			item.GetComponent<Collider> ().enabled = false;
		}
	}

	public void DestroyGameScene ()
	{
		ClearRoadItem ();
	}
}
