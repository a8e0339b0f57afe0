/*
 * A door entity that, when killed or opened, frees its child Rigidbody, plays its sound and swings
 * 90 degrees about the y axis; Update eases the rotation toward the open or default angles every
 * frame.
 */
using UnityEngine;

public class Door : Entity {

	bool open;
	bool enter;

	Vector3 defaultRot;
	Vector3 openRot;

	int smooth = 2;
	int DoorOpenAngle = 90;

	// Use this for initialization
	void Start () {
		defaultRot = transform.eulerAngles;
		openRot = new Vector3 (defaultRot.x, defaultRot.y + DoorOpenAngle, defaultRot.z);
	}
	
	// Update is called once per frame
	void Update () {
		if(open){
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(openRot), Time.deltaTime * smooth);
		}
		else{
			transform.eulerAngles = Vector3.Slerp(transform.eulerAngles, defaultRot, Time.deltaTime * smooth);
		}
	}

	public override void Die(){
		Open ();
		base.Die ();
	}

	public void Open(){

		transform.GetComponentInChildren<Rigidbody>().isKinematic = false;
		open = true;
		GetComponent<AudioSource>().Play();
	}
}
