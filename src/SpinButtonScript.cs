/*
 * Drives the spin button. A short press spins once, while holding past half a second switches to
 * auto-spin. Pressing schedules CutDown, which marks the hold. Releasing then either spins and
 * turns auto-spin on, or cancels the pending CutDown and spins once. Pressing again while in hold
 * mode turns auto-spin off.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SpinButtonScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// When true, Logger writes its messages to the Unity console.
    /// </summary>
    public bool IsLog;

    public Sprite OnButtonNomal;
    public Sprite OnButtonDown;
    public Sprite OnButtonHold;
    public Sprite OnButtonAuto;

    //-------------SpinButton Work script-------------
    [HideInInspector] public Image ThisImage;

    private MachineController MC;
    private bool IsHold;
    //---------------SpinButton Work script-------------

    private void Awake()
    {
        ThisImage = GetComponent<Image>();
    }

    // Use this for initialization
    private void Start()
    {
        MC = MachineController.curMachine;
    }

    //---------------SpinButton Work script---------------
    private void CutDown()
    {
        Logger("Hold the Spin Button");
        IsHold = true;
        ThisImage.sprite = OnButtonHold;
    }

    private void Logger(string str)
    {
        if (!IsLog)
            return;
        Debug.Log("SpinButtonScript -> " + str);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // IsHold is cleared here, so the following release takes the normal branch and spins once
        // more.
        if (IsHold)
        {
            IsHold = false;
            MC.IsAutoSpin = false;
            ThisImage.sprite = OnButtonDown;
            Logger("Button is nomal now");
        }
        else
        {
            // Fires after 0.5s unless OnPointerUp cancels it first.
            Invoke("CutDown", 0.5f);
            ThisImage.sprite = OnButtonDown;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (IsHold)
        {
            MC.MachineSpin();
            MC.IsAutoSpin = true;
            ThisImage.sprite = OnButtonAuto;
        }
        else
        {
            Logger("Nomal Spin");
            MC.MachineSpin();
            CancelInvoke("CutDown");
            ThisImage.sprite = OnButtonNomal;
        }
    }

    //---------------SpinButton Work script---------------
}
