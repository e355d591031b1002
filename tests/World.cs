using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh on the scenes of example/: an empty world, no saved
/// prefs, and what the game prints captured.
/// </summary>
public abstract class World : IDisposable {
    readonly StringWriter output = new StringWriter();

    protected World() {
        Console.SetOut(output);
        Host.Reset();
        PlayerPrefs.DeleteAll();
        Scenes.Register();
    }

    public void Dispose() {
        Store.AppStore.SetPaid("noads", false);
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
    }

    /// <summary>What was printed since the last call.</summary>
    protected string Printed() {
        string printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed;
    }

    protected static string ActiveScene => SceneManager.GetActiveScene().name;
    protected static GameManager Manager => GameManager.instance;
    protected static PlaySceneManager Play => PlaySceneManager.instance;
    protected static KnifeControl Knife => GameObject.FindGameObjectWithTag("Knife").GetComponent<KnifeControl>();
    protected static Transform Camera => UnityEngine.Camera.main.transform;

    /// <summary>Any object of that name, active or not.</summary>
    protected static GameObject Obj(string name) => Host.Objects.First(o => o.name == name);
    protected static T Get<T>(string name) => Obj(name).GetComponent<T>();

    protected static void Start() {
        SceneManager.LoadScene("Splash");
        Host.Frame();
    }

    /// <summary>Splash, then the menu with its intro over.</summary>
    protected static void ToMenu() {
        Start();
        Host.Wait(4.5f);
    }

    protected static void ToGame() {
        ToMenu();
        Host.Click("AcceptButton");
        Host.Click("PlayButton");
        Host.Wait(0.7f);
    }

    protected static void WaitUntil(float timeSinceLevelLoad) {
        Host.Wait(timeSinceLevelLoad - Time.timeSinceLevelLoad);
    }

    /// <summary>
    /// Taps, then keeps the end of the remaining platform `dif` ahead of the knife until the knife
    /// lands: dif is how far short of the target the cut falls.
    /// </summary>
    protected static void CutShortBy(float dif) {
        WaitUntil(1.6f);
        KnifeControl kc = Knife;
        Host.Tap();
        do {
            kc.previousCutPos = kc.transform.position.x + dif - kc.widthLeft;
            Host.Frame();
        } while (kc.cutting);
    }

    /// <summary>No tap: the slow swing lands past the target and the rewind offer opens.</summary>
    protected static void Overshoot() {
        while (!Obj("RewindScreen").activeSelf) {
            Host.Frame();
        }
    }
}
