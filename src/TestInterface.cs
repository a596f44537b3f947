using UnityEngine;

// GameManager switches this on with PTShare once the death screen is up.
public class TestInterface : MonoBehaviour {

}
