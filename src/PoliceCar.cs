using UnityEngine;

/** 警车
 * The scene's police car, kept chasing behind the player's car with its siren on.
 */
public class PoliceCar
{
	// How far behind the player's car the police car keeps.
	private const float CHASE_DISTANCE = 12;

	public bool soundOff;

	private Transform trans;
	private AudioSource siren;

	public PoliceCar (Transform trans)
	{
		this.trans = trans;
		siren = trans.GetComponent<AudioSource> ();
	}

	public void Active ()
	{
		Vector3 pos = Game.Instance.mycarTrans.position;
		trans.gameObject.SetActive (true);
		trans.position = new Vector3 (pos.x, pos.y, pos.z - CHASE_DISTANCE);
		if (soundOff) {
			siren.Stop ();
		} else if (!siren.isPlaying) {
			siren.Play ();
		}
	}
}
