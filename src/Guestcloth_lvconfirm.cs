using UnityEngine;
using Spine.Unity;

/// <summary>
/// Has no behaviour; both Unity callbacks are empty.
/// </summary>
public class Guestcloth_lvconfirm : MonoBehaviour 
{


	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
	}
}
