/*
 * Keeps its GameObject alive across scene loads, keeps the screen awake, and provides debug keys
 * for game speed, spin statistics and hiding mission panels.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Screen.sleepTimeout = SleepTimeout.NeverSleep; // 设置屏幕一直亮着
    }

    private void Update()
    {

        if (Input.GetKeyDown(KeyCode.W))
        {
            Time.timeScale = 20f;
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            Time.timeScale = 1f;
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            // The float cast gives a fractional win rate instead of integer division; with zero
            // spins and zero wins it prints NaN.
            print("SPIN次数：" + MachineController.curMachine.totalSpinCount + " 中奖率：" + (float)MachineController.curMachine.totalWinCount / MachineController.curMachine.totalSpinCount + " 回收比：" + MachineController.curMachine.payBack);
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            MissionScript[] missions = FindObjectsOfType<MissionScript>();
            for (int i = 0; i < missions.Length; i++)
            {
                missions[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }

    }

}
