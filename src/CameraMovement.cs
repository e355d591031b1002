using UnityEngine;

/// <summary>
/// Moves the camera, and the knife rig under it, to the right; the speed rises with the score.
/// The position at the last speed change is the rewind point.
/// </summary>
public class CameraMovement : MonoBehaviour {

    public float startSpeed = 4f, speedPerPoint = 0.1f;

    private float speed;
    private bool stopped;
    private Vector3 rewindPosition;

    void Start() {
        speed = startSpeed;
        rewindPosition = transform.position;
    }

    void Update() {
        if (!stopped) {
            transform.position += new Vector3(speed * Time.deltaTime, 0, 0);
        }
    }

    public void SetSpeed(int score) {
        speed = startSpeed + score * speedPerPoint;
        rewindPosition = transform.position;
    }

    public void StopCamera() {
        stopped = true;
    }

    public void ResumeCamera() {
        stopped = false;
    }

    public void RewindCamera() {
        transform.position = rewindPosition;
    }
}
