using UnityEngine;

/// <summary>
/// The scene's background particles, started and stopped through the static instance.
/// </summary>
public class UIParticles : MonoBehaviour {

    public static UIParticles instance = null;

    void Awake() {
        instance = this;
    }

    public void StartUIParticles() {
        GetComponent<ParticleSystem>().Play();
    }

    public void StopUIParticles() {
        GetComponent<ParticleSystem>().Stop();
    }
}
