/*
 * Animates a pickup in place: it bobs 0.05 units above and below its starting local position on a
 * sine of 3 radians per second, and spins 120 degrees per second while tilted -90 on x.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

	Transform myTransform;
	Vector3 startPos;
	float tVal=0;
	
	float bVal;
	
	void Awake(){
		startPos = transform.localPosition;
		myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		
		tVal += Time.deltaTime;
		
		bVal = Mathf.Sin(tVal*3)*0.05f;
	
		myTransform.localPosition = startPos + new Vector3(0,bVal,0);
		myTransform.localEulerAngles = new Vector3(-90,tVal*120,0);
	}
}
