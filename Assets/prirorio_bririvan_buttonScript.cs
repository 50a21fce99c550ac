// custom version for this theme

using UnityEngine;

/// <summary>
/// Spin button kept locked except for the instant of a click, which unlocks, presses, then locks
/// again.
/// </summary>
public class prirorio_bririvan_buttonScript : BririvanOnButtonScript
{
    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
        OnButtonObj.Clear();
        OnButtonObj.Add(GameObject.Find("Displays&Buttons"));
        Lock(true, false);
    }

    void buttonClicked(GameObject obj)
    {
        Lock(false, false);
        PressButton();
        Lock(true, false);
    }
}
