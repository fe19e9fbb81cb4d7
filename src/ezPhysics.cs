/*
 * Moves this object's local position with a damped spring, giving it a shake that settles on its
 * own.
 */
using UnityEngine;

public class ezPhysics : MonoBehaviour {
	
	// ばね定数 
	public bool considerTransform = false;
	public float k = 10.0f; 
	public float dump = 0.9f;
	
	public Vector3 spd = Vector3.zero;
	public Vector3 acc = Vector3.zero;
	public Vector3 pos = Vector3.zero;
	
	
	public float pow = 1.0f;
	    
	// considerTransform のばねの基準 (開始時のローカル位置)
	private Vector3 basePos;
	
	void Start () {
		
		if(considerTransform){
			basePos = transform.localPosition;
			pos = basePos;
		}
		
		
	}
	
	
	void Update () {
		
		//ばね定数をつかう場合と、トランスフォームの差分を使うかどうか
		if(considerTransform){
			// Transform mode: pos is pulled back to the local position the object started at. In
			// the other mode it springs back to zero.
			acc += k*Time.deltaTime*(basePos - pos);
			spd += acc;
			spd -= dump*Time.deltaTime * spd;
			pos += spd;
			acc = Vector3.zero;
		}
		else{
			acc -= k*Time.deltaTime*pos;
			spd+= acc;
			spd-= dump*Time.deltaTime * spd;
			pos += spd;
			acc = Vector3.zero;	
		}
		
		// Writing localPosition each frame means this component owns the object's position and
		// overrides other movers.
		transform.localPosition = pos;
	}
	
	public void addShake(){
		// Random.value spans 0 to 1, so each axis gets a kick in the range -pow to +pow. With pow
		// 1, a value of 0.75 gives 0.5.
		Vector3 vec = new Vector3(Random.value, Random.value, Random.value) * pow * 2.0f - (pow * (Vector3.one));
		spd += vec;	
	}
	
	public void addShake(float vol){
		Vector3 vec = new Vector3(Random.value, Random.value, Random.value) * pow * 2.0f - (pow * (Vector3.one));
		spd += vec * vol;	
	}
	
}
