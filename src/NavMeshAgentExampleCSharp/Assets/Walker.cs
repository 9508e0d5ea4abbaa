using UnityEngine;

/// <summary>
/// Unity calls Start and Update by name, so neither needs an override.
/// </summary>
public class Walker : MonoBehaviour {

    NavMeshAgent agent;

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
