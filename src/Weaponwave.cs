/*
 * Animates a weapon swing or a shield push. act starts the motion that Update applies each frame,
 * a coroutine stops it after a set time, and defalt restores the rest pose.
 */
using UnityEngine;
using System.Collections;

public class Weaponwave : MonoBehaviour {
	float speed;
	bool action;
	public bool left ;
	public bool shield ;
	public Vector3 WeaponPosition ;
	public Vector3 ShieldPosition ;

	void Awake(){
	action =false;
	}

	/// <summary>
	/// Motion lasts 0.2/inputspeed seconds, so the total is independent of speed. At speed 2 a
	/// weapon turns 900 degrees a second for 0.1 s, about 90 degrees, and a shield slides 1 unit.
	/// </summary>
	public void act(float inputspeed){
	speed = inputspeed ;
	action =true ;
	StartCoroutine (timer());
	}
		public void defalt(){
		if (shield ){
			transform .localRotation = Quaternion.identity ;
			transform .localPosition =ShieldPosition ;
			action =false ;
		}
		else{
			transform .localRotation = Quaternion.identity ;
			transform .localPosition =WeaponPosition ;
			 action =false ;}
	}
	void Update(){
		if (action ){
			if (shield ){
				if (left )
					transform .Translate (-5*Time .deltaTime *speed,0,0);
				else
					transform .Translate (5*Time .deltaTime *speed ,0,0);


			}
			else{
			if (left )
				transform .Rotate (0,0,450*Time .deltaTime *speed );
			else  
				transform .Rotate (0,0,-450*Time .deltaTime *speed );

		}
		}

	}

	IEnumerator timer(){
		yield return new WaitForSeconds(0.2F/speed);

			action =false ;

		// Weapons snap to exactly 90 or -90 degrees to remove frame-time drift; shields stay where
		// they stopped until defalt.
		if (shield ){}
		else{ if (left )
				transform .localRotation =Quaternion.Euler (0,0,90);
			else
				transform .localRotation =Quaternion.Euler (0,0,-90);
		}
	}
}
