using UnityEngine;

/// <summary>
/// The walls object, reached through the static instance to let the walls fall at the end of a round.
/// </summary>
public class Walls : MonoBehaviour {

    public static Walls instance = null;

    void Awake() {
        instance = this;
    }
}
