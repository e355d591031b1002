using UnityEngine;

public class TrailSinMovement : MonoBehaviour {
    public float amplitude = 2, frequency = 0.5f;

    private float _frequency, phase;

    private Transform trans;

    private GameObject knife;
    [SerializeField] private GameObject knifeAim, knifeWire;
    bool justWokeUp;

    float timeSinceStart;

    public bool allowMovement;

    public bool knifegreen;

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
        float new_phase = (this.timeSinceStart * this._frequency + this.phase) % (2 * Mathf.PI);
        // Uses the same clock as Update, so the angle is the same on both sides of the change.
        float old_phase = this.timeSinceStart * this.frequency % (2 * Mathf.PI);
        this.phase = new_phase - old_phase;
        this._frequency = this.frequency;
    }

    /// <summary>
    /// Colours the aim and the wire by where the knife landed against the end of the remaining
    /// platform: green up to 1.3 short of it, yellow further short, red past it.
    /// </summary>
    public void UpdateColorIndicators() {
        KnifeControl kc = this.knife.GetComponent<KnifeControl>();
        float target = kc.previousCutPos + kc.widthLeft, cutPos = this.knife.transform.position.x;
        this.knifegreen = kc.WithinErrorRange(target, cutPos);
        Color color = this.knifegreen ? new Color(0, 1, 0) : target > cutPos ? new Color(1, 0.92f, 0.016f) : new Color(1, 0, 0);
        this.knifeAim.GetComponent<MeshRenderer>().material.color = color;
        this.knifeWire.GetComponent<MeshRenderer>().material.color = color;
    }
}
