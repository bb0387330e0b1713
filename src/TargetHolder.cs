using GameSparks.Api.Responses;
using UnityEngine;

public class TargetHolder : MonoBehaviour {


    public static Target target;
    public static int level;
    // Use this for initialization
    void Start () {
        
        // Static fields survive scene loads anyway; this keeps the holder's GameObject alive too.
        DontDestroyOnLoad(this);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
