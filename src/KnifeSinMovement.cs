using UnityEngine;

public class KnifeSinMovement : MonoBehaviour {
    public float amplitude = 2, frequency = 0.5f;

    private float _frequency, phase;

    private Transform trans;

    private GameObject knife;
    [SerializeField] private GameObject knifeAim, knifeWire;
    bool justWokeUp;

    float timeSinceStart;

    public bool allowMovement;

    void Start() {
        this.knife = GameObject.FindGameObjectWithTag("Knife");
        this.trans = transform;
        this.StartMovement();
    }

    public void StartMovement() {
        this.ResetMovement();
    }

    public void ResetMovement() {
        this.allowMovement = true;
        this.justWokeUp = true;
        this.frequency = 0.85f;
        this.timeSinceStart = 1f;
        // Matching _frequency to frequency stops Update recalculating the phase right after a
        // reset.
        this._frequency = this.frequency;     //equals to new value of the frequency
    }

    void Update() {
        if (this.allowMovement) {
            this.timeSinceStart += Time.deltaTime;
            if (this.frequency != this._frequency)
                this.CalcNewFreq();
            Vector3 euler = this.trans.eulerAngles;
            euler.x = Mathf.Sin(this.timeSinceStart * this._frequency + this.phase) * this.amplitude;
            if (this.justWokeUp) {
                this.justWokeUp = false;
                // The first frame uses a fixed angle, so the blade always starts from the same
                // pose.
                euler.x = -8.552f;
            }
            this.trans.eulerAngles = euler;
        }
    }

    /// <summary>
    /// Moves phase so that changing frequency keeps the angle continuous rather than jumping
    /// mid-swing.
    /// </summary>
    public void CalcNewFreq() {
        //(time + phase1) equals to (time + phase2), solve phase2
        float new_phase = (Time.timeSinceLevelLoad * this._frequency + this.phase) % (2 * Mathf.PI);
        // Uses timeSinceLevelLoad while Update advances timeSinceStart, so the two clocks can
        // differ.
        float old_phase = Time.timeSinceLevelLoad * this.frequency % (2 * Mathf.PI);
        this.phase = new_phase - old_phase;
        this._frequency = this.frequency;
    }
}
