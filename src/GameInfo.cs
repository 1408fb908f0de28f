using UnityEngine;

public class GameInfo : MonoBehaviour {

	/// <summary>
	/// Defaults of 960 by 640; values set on the component override them.
	/// </summary>
	public int height = 960;
	public int width = 640;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
