/*
 * Draws a two-point LineRenderer between startPosition and endPosition, refreshing both ends every
 * frame.
 */
using UnityEngine;

[RequireComponent (typeof (LineRenderer))]
public class Rope : MonoBehaviour {

	public Transform startPosition;
	public Transform endPosition;

	[HideInInspector]
	public  LineRenderer lr;
	private Vector3[] positions;
    public float width = 0.05f;

	// Use this for initialization
	void Start () {
		positions = new Vector3[2] {startPosition.position, endPosition.position};
		lr = GetComponent<LineRenderer> ();
		lr.SetPositions (positions);
        lr.SetWidth(width, width);

    }
	
	// Update is called once per frame
	void Update () {
		positions = new Vector3[2] {startPosition.position, endPosition.position};
		lr.SetPositions (positions);

		// The line is hidden while the ends are more than 5 units apart and shown again once they
		// are closer.
		if(Vector3.Distance(startPosition.position, endPosition.position) > 5f){
			lr.enabled = false;
		}else{
			lr.enabled = true;
		}

	}
}
