using System.Collections.Generic;
using UnityEngine;
using MoreMountains.NiceVibrations;

/// <summary>
/// Handles cut timing: each trigger with the candy measures the cut against the remaining platform
/// width and either loses, shrinks, or keeps or grows the platform.
/// </summary>
public class KnifeControl : MonoBehaviour {
    public float previousCutPos;
    [System.NonSerialized] public List<GameObject> slices = new List<GameObject>();
    public List<GameObject> platforms = new List<GameObject>();
    public GameObject currentPlatform;
    public int currPlatformIdx; //equals the index of the selected platform. Platform change order in termss of apperance does not effect this index.
    [SerializeField] private GameObject sliceObj270, sliceObj90, wallForSlice;
    [SerializeField] private float knifeSpeedUpMult;
    public bool addedSpeed;
    public bool cutting;
    public float widthLeft, cutLength;
    public bool sliceFlipped, allowInput;
    public int score, maxScore;

    [SerializeField] private float percAllowErr;
    GameObject playSceneManager;
    PlaySceneManager s_psm;
    [System.NonSerialized] public ShiftPlatforms s_sp;

    public float previousCutLength;
    private void Awake() {
        playSceneManager = GameObject.FindGameObjectWithTag("PlaySceneManager");
        s_psm = playSceneManager.GetComponent<PlaySceneManager>();
        s_sp = playSceneManager.GetComponent<ShiftPlatforms>();
    }

    void Start() {
        // Starts on platform 4, so platforms must already hold at least five entries when Update
        // first assigns currentPlatform.
        this.currPlatformIdx = 4;
        //not grabbing
        GetComponent<BoxCollider>().enabled = false;

        Invoke("EnableCollider", 0.4f);

        // With widthLeft 10, the first full-width cut ends at x = 30.
        previousCutPos = 20f;
        widthLeft = 10f;

        allowInput = false;
        cutting = true;
        // Input waits 1.5 s, longer than the 0.4 s collider delay, so no tap can speed the blade
        // before it can collide.
        Invoke("SetAllowInput", 1.5f);
    }

    void SetAllowInput() {
        this.allowInput = true;
    }

    void EnableCollider() {
        GetComponent<BoxCollider>().enabled = true;
    }

    void Update() {
        if (!this.currentPlatform && this.platforms.Count > 0) {
            this.currentPlatform = this.platforms[this.currPlatformIdx];
            this.s_sp.SetNextMaxCutLinePos();
        }
        //on click
        if (this.allowInput) {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space)) {
                if (!this.addedSpeed && !AppHelper.IsPointerOverUIObject()) {
                    this.s_psm.PlayAudio(this.s_psm.sliceSfx);
                    //end grabbing
                    this.transform.parent.GetComponent<TrailSinMovement>().frequency *= this.knifeSpeedUpMult;
                    this.addedSpeed = true;
                    this.cutting = true;
                    if (GameManager.instance.vibrationOn &&
                        this.transform.parent.GetComponent<TrailSinMovement>().knifegreen) {
                        MMVibrationManager.Haptic(HapticTypes.LightImpact);
                    }
                }
            }
        }

        //if the trail is far from the knife, and the knife has been off the trail for some time, start cutting again
        if (!this.cutting) {
            // Cutting resumes only once the knife passes the end of the remaining platform,
            // previousCutPos + widthLeft.
            if (this.transform.position.x - (this.previousCutPos + this.widthLeft) > 0) {
                this.cutting = true;
            }
        }
    }

    //check if the knife pos is within 1.3 unit error of the target end position
    internal bool WithinErrorRange(float _maxCutLineXPos, float _cutPos) {
        float dif = _maxCutLineXPos - _cutPos;
        // Only a cut landing short of the target by up to 1.3 counts as perfect; landing exactly
        // on it or past it does not.
        return dif > 0 && dif <= 1.3f;
    }
    private void OnTriggerEnter(Collider other) {
        if (this.cutting && !this.s_psm.inRewind) {
            if (other.CompareTag("CANDY!!!")) {
                //not cutting since it can land into the trail more than once
                this.cutting = false;
                //start grabbing
                this.transform.parent.GetComponent<TrailSinMovement>().frequency = 0.85f;
                this.addedSpeed = false;
                this.previousCutLength = this.cutLength;
                // Length from the last cut to the current knife x, e.g. previousCutPos 20 and
                // knife at 28.5 give 8.5.
                this.cutLength = this.transform.position.x - this.previousCutPos;

                bool withinMaxErrorRange = this.WithinErrorRange(this.previousCutPos + this.widthLeft, this.transform.position.x);

                //set the trail color indicator
                this.transform.parent.GetComponent<TrailSinMovement>().UpdateColorIndicators();

                // A cut longer than the remaining width overshoots the platform and ends the run
                // through the rewind screen.
                if (this.cutLength > this.widthLeft) {
                    //You lost
                    this.s_psm.ShowRewind();
                } else {
                    if (!withinMaxErrorRange) {
                        this.s_sp.ShiftAllPlatforms(this.widthLeft, this.cutLength);
                        //decrease the platform size
                        this.s_psm.PlayAudio(this.s_psm.decresePlatform);
                        this.s_psm.perfectCutCount = 0;
                        this.widthLeft = this.cutLength;
                    } else {
                        //if the cancan is cut perfecly 5 times in a row, size it up by 7%
                        this.s_psm.perfectCutCount++;
                        // Clamped so perfectSfx needs only five clips and the index stays 0 to 4.
                        if (this.s_psm.perfectCutCount > 5) {
                            this.s_psm.perfectCutCount = 5;
                        }
                        this.s_psm.ShowPerfectText();
                        //play sfx
                        this.s_psm.PlayAudio(this.s_psm.perfectSfx[this.s_psm.perfectCutCount - 1]);

                        if (this.s_psm.perfectCutCount == 5) {
                            float previousWidthLeft = this.widthLeft;
                            // A 7% growth capped at 10: 9.5 becomes 10.165, clamped to 10; a
                            // platform already at 10 plays no size-up cue.
                            this.widthLeft += this.widthLeft * 0.07f;
                            this.widthLeft = this.widthLeft > 10f ? 10f : this.widthLeft;
                            this.s_sp.ShiftAllPlatforms(previousWidthLeft, this.widthLeft);

                            if (previousWidthLeft < 10f) {
                                //play sfx
                                this.s_psm.PlayAudio(this.s_psm.increasePlatform);
                                this.s_psm.ShowSizeUpText();
                            }
                        }
                        //keep the cutLength as the exact platform size if withing error distance, not above it.
                        this.cutLength = this.widthLeft;
                    }
                    this.InstantiateSlice(this.previousCutPos, this.transform.position.x, this.cutLength, this.s_psm.perfectCutCount, this.platforms[this.currPlatformIdx]);
                    this.s_psm.currentWallForSlice.transform.position = new Vector3(this.s_psm.currentWallForSlice.transform.position.x + this.cutLength, this.s_psm.currentWallForSlice.transform.position.y, this.s_psm.currentWallForSlice.transform.position.z);
                    //store the platformwidthleft as the previousCutPos to calculte the cutWidth on the next cut.
                    //if withinErrorRange, previousCutPos += platformWidthLeft, else normal operation
                    this.previousCutPos = withinMaxErrorRange ? this.previousCutPos + this.widthLeft : this.transform.position.x;
                    //set target to the next platform
                    this.SetNextTarget();
                    //spawn a new platform at the start, or move the platform to correct bounds if withinMaxErrorRange
                    PlatformControl.instance.SpawnNewPlatform();
                    //increase curr platform pos
                    PlatformControl.instance.currPlatformXPos += this.widthLeft;
                    // Called with equal widths, which presumably repositions without resizing.
                    this.s_sp.ShiftAllPlatforms(this.widthLeft, this.widthLeft);
                }
            }
        }
    }
    /// <summary>
    /// Advances to the next platform and scores one point; every tenth point, e.g. 10 or 20, awards
    /// one diamond.
    /// </summary>
    public void SetNextTarget() {
        this.currPlatformIdx++;
        // Throws once currPlatformIdx runs past the end of platforms.
        this.currentPlatform = this.platforms[this.currPlatformIdx];
        this.s_psm.ChangeBgColor(this.currentPlatform.GetComponent<App.Base>().color);
        this.s_sp.SetNextMaxCutLinePos();
        this.s_psm.currScore++;
        if (this.s_psm.currScore % 10 == 0) {
            this.s_psm.diamonds++;
            this.s_psm.IncreaseDiamondsText();
        }
        //set the camera move speed
        Camera.main.GetComponent<CameraMovement>().SetSpeed(this.s_psm.currScore);
    }

    //if the current slice is flipped, flip it back. If not flipped, flip it.
    void InstantiateSlice(float _startPos, float _endPos, float _length, int perfectCutCount, GameObject linkedBase) {
        GameObject interpolatedSlice;
        if (this.sliceFlipped) {
            interpolatedSlice = Instantiate(
                    this.sliceObj270);
            this.sliceFlipped = false;
        } else {
            interpolatedSlice = Instantiate(
                this.sliceObj90);
            this.sliceFlipped = true;
        }
        interpolatedSlice.transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial = this.s_psm.sliceMaterial;
        this.slices.Add(interpolatedSlice);

        interpolatedSlice.transform.localScale = new Vector3(
            interpolatedSlice.transform.localScale.x,
            interpolatedSlice.transform.localScale.y,
            _length);

        interpolatedSlice.transform.position = new Vector3(
            _startPos - _length / 2 + _length + 0.03f,
            3.6f,
            -0.49f);

        interpolatedSlice.GetComponentInChildren<CutSliceControl>().SetPerfectCut(perfectCutCount);

        // The platform keeps the slice it produced so the two can be handled together later.
        linkedBase.GetComponent<App.Base>().linkedCutSlice = interpolatedSlice;
    }
}
