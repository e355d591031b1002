/*
 * Keeps the player's settings, best score, diamonds, owned and active knife ids and background
 * colour on one object that survives scene loads. InitGame loads them once from PlayerPrefs, and
 * each setter writes its change straight back. Other scripts reach the object through the static
 * instance. Owned knives are stored as a comma-joined string, and "1" is put in front of it on
 * every read, so knife 1 is always owned. A colour list and a colour-to-background map give the
 * background for a colour and the position of a background among the map's entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour {

    public bool soundOn, vibrationOn, privacyPolicyAccepted;
    public string lastBgColor;
    public int maxScore;
    public int diamonds, noads;
    public bool maxScoreLoaded;
    /// <summary>
    /// Owned knife ids as strings; element 0 is always "1" after InitGame or AddKnife, and ids can
    /// repeat.
    /// </summary>
    public string[] availableKnifes;
    /// <summary>
    /// Id of the equipped knife, a 1-based number kept as a string; Knife.SetActivePlayerKnife
    /// converts it and shows the model at index id-1.
    /// </summary>
    public string activeKnife;
    public int playCount;
    public bool menuLoaded;
    public int weakGamesCounter;

    public List<string> colors = new List<string>() { "#507C80FF", "#458A90FF", "#7CB5BAFF", "#9BC1BCFF", "#9ABCA4FF", "#AFE3D0FF", "#94BF8EFF", "#66A791FF", "#5EA774FF", "#3F7052FF", "#325640FF", "#1D3C29FF", "#1A2B20FF", "#473D45FF", "#583A51FF", "#5D365EFF", "#723166FF", "#A3318EFF", "#AC42B8FF", "#DF38DBFF", "#C700C1FF", "#FF006FFF", "#FF002FFF", "#FF5336FF", "#FF5111FF", "#FF7900FF", "#FFB900FF", "#FFE23EFF", "#DAB963FF", "#BC9D4DFF", "#9E7F31FF", "#81622BFF", "#6F3E3EFF", "#542727FF", "#582F1DFF", "#2F180DFF", "#1E0B02FF", "#726F3DFF", "#7A7429FF", "#828724FF", "#698724FF", "#51671EFF", "#253307FF", "#204B1BFF", "#31A328FF", "#46A306FF", "#5CE100FF", "#8FE156FF", "#56E174FF", "#51DD98FF", "#35C187FF", "#35C1BBFF", "#35A4C1FF", "#3570C1FF", "#28466FFF", "#213252FF", "#3A2A63FF", "#28213AFF", "#704063FF", "#AC6298FF", "#C1474FFF", "#89232AFF", "#D22B36FF", "#F85D66FF", "#FF7E86FF", "#DB989CFF", "#D8A956FF", "#DAD666FF", "#C9CA80FF", "#D6F44FFF", "#D5FF13FF", "#92FF00FF", "#96FB76FF", "#55AB6BFF", "#229075FF", "#3A9C9CFF", "#51525AFF", "#2E283EFF", "#1E133CFF", "#390D40FF", "#4C0058FF", "#770589FF", "#9734A7FF", "#C76BD6FF", "#A86BD6FF", "#806BD6FF", "#5E69D2FF", "#434EBDFF", "#2D38A9FF", "#1A2487FF", "#171E63FF", "#070D4BFF", "#0A0D2DFF", "#1F2560FF", "#40489AFF", "#696FACFF", "#789CC7FF", "#509DF8FF", "#50CEF8FF", "#0095FFFF" };

    public IDictionary<string, string> backgrounds = new Dictionary<string, string>() { { "#507C80FF", "#9EEFFF00" }, { "#458A90FF", "#91E8F900" }, { "#7CB5BAFF", "#76E8FF00" }, { "#9BC1BCFF", "#A3FFF400" }, { "#9ABCA4FF", "#A3FFD500" }, { "#AFE3D0FF", "#8BFBC800" }, { "#94BF8EFF", "#7BECB900" }, { "#66A791FF", "#64EAAD00" }, { "#5EA774FF", "#5EA774FF" }, { "#3F7052FF", "#6CA582FF" }, { "#325640FF", "#578D6CFF" }, { "#1D3C29FF", "#3F7052FF" }, { "#1A2B20FF", "#436350FF" }, { "#473D45FF", "#656B5EFF" }, { "#583A51FF", "#896A82FF" }, { "#5D365EFF", "#A17B98FF" }, { "#723166FF", "#7E5B75FF" }, { "#A3318EFF", "#694F63FF" }, { "#AC42B8FF", "#544A52FF" }, { "#DF38DBFF", "#3E393DFF" }, { "#C700C1FF", "#2D2B2DFF" }, { "#FF006FFF", "#262525FF" }, { "#FF002FFF", "#0D0D0DFF" }, { "#FF5336FF", "#352A2AFF" }, { "#FF5111FF", "#4D3939FF" }, { "#FF7900FF", "#4D4139FF" }, { "#FFB900FF", "#87664FFF" }, { "#FFE23EFF", "#ECCF6DFF" }, { "#DAB963FF", "#FF9A52FF" }, { "#BC9D4DFF", "#FFAA6FFF" }, { "#9E7F31FF", "#FFB785FF" }, { "#81622BFF", "#FFBE90FF" }, { "#6F3E3EFF", "#FFD0AEFF" }, { "#542727FF", "#FFE1CCFF" }, { "#582F1DFF", "#E4FFC5FF" }, { "#2F180DFF", "#D6ECBDFF" }, { "#1E0B02FF", "#BED2A7FF" }, { "#726F3DFF", "#AECA8DFF" }, { "#7A7429FF", "#A9BF76FF" }, { "#828724FF", "#D1EA98FF" }, { "#698724FF", "#E1F6B1FF" }, { "#51671EFF", "#E8F8C5FF" }, { "#253307FF", "#EDFFC5FF" }, { "#204B1BFF", "#DFFFC5FF" }, { "#31A328FF", "#CEFFC5FF" }, { "#46A306FF", "#C5FFD6FF" }, { "#5CE100FF", "#95EEAFFF" }, { "#8FE156FF", "#88B295FF" }, { "#56E174FF", "#719A7DFF" }, { "#51DD98FF", "#5E856AFF" }, { "#35C187FF", "#67A5A2FF" }, { "#35C1BBFF", "#56B8B4FF" }, { "#35A4C1FF", "#6DD4CFFF" }, { "#3570C1FF", "#6DBAD4FF" }, { "#28466FFF", "#6DAED4FF" }, { "#213252FF", "#6DA1D4FF" }, { "#3A2A63FF", "#6D7FD4FF" }, { "#28213AFF", "#788EF8FF" }, { "#704063FF", "#DCBAFFFF" }, { "#AC6298FF", "#CDA9F2FF" }, { "#C1474FFF", "#F2A9E7FF" }, { "#89232AFF", "#F2A9BAFF" }, { "#D22B36FF", "#FFBFCEFF" }, { "#F85D66FF", "#FFC6C5FF" }, { "#FF7E86FF", "#FFC4A9FF" }, { "#DB989CFF", "#FFBC9EFF" }, { "#D8A956FF", "#FFA37AFF" }, { "#DAD666FF", "#FF9262FF" }, { "#C9CA80FF", "#FFDA62FF" }, { "#D6F44FFF", "#D6FF62FF" }, { "#D5FF13FF", "#A2FF62FF" }, { "#92FF00FF", "#ACFFADFF" }, { "#96FB76FF", "#9EFFD7FF" }, { "#55AB6BFF", "#9EFFEFFF" }, { "#229075FF", "#9EE3FFFF" }, { "#3A9C9CFF", "#B6DBFFFF" }, { "#51525AFF", "#CEE7FFFF" }, { "#2E283EFF", "#D3C1FFFF" }, { "#1E133CFF", "#E2C1FFFF" }, { "#390D40FF", "#F0BCFFFF" }, { "#4C0058FF", "#FFC2BCFF" }, { "#770589FF", "#FFDCBCFF" }, { "#9734A7FF", "#FFF2BCFF" }, { "#C76BD6FF", "#AEC8CAFF" }, { "#A86BD6FF", "#9ED3FFFF" }, { "#806BD6FF", "#D1DCFBFF" }, { "#5E69D2FF", "#D2DDFFFF" }, { "#434EBDFF", "#B6FCFFFF" }, { "#2D38A9FF", "#B6E1FFFF" }, { "#1A2487FF", "#B6C9FFFF" }, { "#171E63FF", "#BBB6FFFF" }, { "#070D4BFF", "#A59EFDFF" }, { "#0A0D2DFF", "#B6CFFFFF" }, { "#1F2560FF", "#D2E1FFFF" }, { "#40489AFF", "#A3B8BCFF" }, { "#696FACFF", "#D9CAFFFF" }, { "#789CC7FF", "#CACDFFFF" }, { "#509DF8FF", "#C5DBFFFF" }, { "#50CEF8FF", "#7C9CD2FF" }, { "#0095FFFF", "#5273ABFF" } };

    public static GameManager instance = null;

    /// <summary>
    /// The first GameManager becomes instance; a later one destroys its own object, but Destroy
    /// only takes effect at the end of the frame, so the two lines after this block still run for
    /// it.
    /// </summary>
    void Awake() {
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
        InitGame();
    }

    void InitGame() {
        // Loads only once per object; every read has a default for a missing key, so a first
        // launch starts with sound and vibration on, zero score and diamonds, and knife "1"
        // active.
        if (!maxScoreLoaded) {
            playCount = 0;
            // The default background is the map value for the first entry of colors, found through
            // GetBackground.
            lastBgColor = PlayerPrefs.GetString("LastBgColor", GetBackground(colors[0]));
            maxScore = PlayerPrefs.GetInt("MaxScore", 0);
            diamonds = PlayerPrefs.GetInt("Diamonds", 0);
            // Booleans are stored as ints; Convert.ToBoolean turns any non-zero value into true.
            soundOn = Convert.ToBoolean(PlayerPrefs.GetInt("SoundOn", 1));
            vibrationOn = Convert.ToBoolean(PlayerPrefs.GetInt("VibrationOn", 1));
            privacyPolicyAccepted = Convert.ToBoolean(PlayerPrefs.GetInt("privacyPolicyAccepted", 0));
            maxScoreLoaded = true;
            // "1" is put in front on read, so a missing or empty key gives {"1"} and a stored
            // "3,5" gives {"1","3","5"}.
            availableKnifes = (PlayerPrefs.GetString("AvailableKnifes").Length > 0 ? "1," + PlayerPrefs.GetString("AvailableKnifes") : "1").Split(',');
            activeKnife = PlayerPrefs.GetString("ActiveKnife", "1");
            noads = PlayerPrefs.GetInt("noads", 0);
            weakGamesCounter = PlayerPrefs.GetInt("weakGamesCounter", 0);

            // Applies the loaded sound setting to the AudioSource on the object that Awake set as
            // instance.
            instance.MuteMusic(!instance.soundOn);
        }
    }

    /// <summary>
    /// Scans the whole array for any element equal to id, so repeated ids don't change the result;
    /// an id that isn't there gives false.
    /// </summary>
    public bool PlayerOwnsKnife(string id) {
        bool hasKnife = false;
        for (int i = 0; i < availableKnifes.Length; i++) {
            if (availableKnifes[i] == id) {
                hasKnife = true;
            }
        }
        return hasKnife;
    }

    public void AddKnife(string id) {
        // Stores the current array, which already starts with "1", plus the new id; the read below
        // puts "1" in front again, so {"1"} plus "3" is stored as "1,3" and loaded as
        // {"1","1","3"}.
        PlayerPrefs.SetString("AvailableKnifes", string.Join(",", availableKnifes) + "," + id);
        availableKnifes = (PlayerPrefs.GetString("AvailableKnifes").Length > 0 ? "1," + PlayerPrefs.GetString("AvailableKnifes") : "1").Split(',');
    }

    /// <summary>
    /// Like the other setters here, this updates the field and its PlayerPrefs key together but
    /// does not call PlayerPrefs.Save; KnifeButton calls Save after a purchase.
    /// </summary>
    public void SetDiamonds(int count) {
        diamonds = count;
        PlayerPrefs.SetInt("Diamonds", diamonds);
    }

    public void SetActiveKnife(string id) {
        activeKnife = id;
        PlayerPrefs.SetString("ActiveKnife", activeKnife);
    }

    public void MuteMusic(bool muteOn) {
        GetComponent<AudioSource>().mute = muteOn;
    }

    /// <summary>
    /// Searches the map's keys one by one and returns null when color is not a key; InitGame would
    /// then pass that null as the default background.
    /// </summary>
    public string GetBackground(string color) {
        foreach (KeyValuePair<string, string> entry in backgrounds) {
            if (entry.Key == color) {
                return entry.Value;
            }
        }
        return null;
    }

    public void SetLastBgColor(string color) {
        lastBgColor = color;
        PlayerPrefs.SetString("LastBgColor", color);
    }

    /// <summary>
    /// Counts entries in the map's enumeration order until one has a value equal to bgColor, and
    /// returns that count. A value that isn't found also returns 0, the same result as a match on
    /// the first entry.
    /// </summary>
    public int GetColorIndexFromBgColor(string bgColor) {
        int index = 0;
        foreach (KeyValuePair<string, string> entry in instance.backgrounds) {
            if (entry.Value == bgColor) {
                return index;
            }
            index++;
        }
        return 0;
    }

    /// <summary>
    /// Updates both PlayerPrefs and the privacyPolicyAccepted field, so the panel stays closed
    /// for the rest of the session too.
    /// </summary>
    public void SetPrivacyPolicyAccepted() {
        privacyPolicyAccepted = true;
        PlayerPrefs.SetInt("privacyPolicyAccepted", 1);
    }

    public void SetNoAds(int state) {
        noads = state;
        PlayerPrefs.SetInt("noads", state);
    }

    /// <summary>
    /// Adds one and saves the new total; it keeps growing across sessions until
    /// ResetWeakGamesCounter writes zero.
    /// </summary>
    public void IncreaseWeakGamesCounter() {
        weakGamesCounter++;
        PlayerPrefs.SetInt("weakGamesCounter", weakGamesCounter);
    }

    public void ResetWeakGamesCounter() {
        weakGamesCounter = 0;
        PlayerPrefs.SetInt("weakGamesCounter", weakGamesCounter);
    }

}
