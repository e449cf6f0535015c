using UnityEngine;
using UnityEngine.SceneManagement;

public class manager : MonoBehaviour 
{
	
	public int levelseconds;
	public int secondsleft;
	public int thislevel = 1;
	public float time;
	public float duetime;
	// Use this for initialization
	void Awake()
	{
		if (GameObject.Find ("musicmanager") != null)
			GameObject.Find ("musicmanager").GetComponent<musicsync>().onsceneload();
	}
	void Start () 
	{
		// The budget starts at the level total. keytimer deducts each send from secondsleft.
		secondsleft=levelseconds;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Scaled seconds since this object began updating.
		time+=Time.deltaTime;
	}
}
