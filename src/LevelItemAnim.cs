/*
 * Drives an Animator's isWin flag from the current machine's spin events: the flag is cleared when
 * a spin starts and set when processing reports coins won. Handlers are attached in Start and
 * detached in OnDestroy.
 */
using UnityEngine;

public class LevelItemAnim : MonoBehaviour {

    Animator animator;
	// Use this for initialization
	void Start () {
        animator = GetComponent<Animator>();
        MachineController.curMachine.Dele_OnSpinStart += SpinStart;
        MachineController.curMachine.Dele_Processing += SpinEnd;
    }

    void OnDestroy()
    {
        MachineController.curMachine.Dele_OnSpinStart -= SpinStart;
        MachineController.curMachine.Dele_Processing -= SpinEnd;
    }

    void SpinStart()
    {
        animator.SetBool("isWin", false);
    }
    void SpinEnd()
    {
        if(MachineController.curMachine.WinCoinsNow > 0)
        {
            animator.SetBool("isWin", true);
        }
    }
	// Update is called once per frame
	void Update () {
		
	}
}
