/*
 * Shows a slide-in tip with the icon of a level that unlocks at the player's new level. A static
 * list is shared by all instances; InitData fills it once with copies of each level's unlock level
 * and icon. Start subscribes to level-up and parks the tip 4 units above its start position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;

public class UnLockLevel : MonoBehaviour {

    public Image imgIcon;
    static List<MissionScript> listLevels = new List<MissionScript>();

    Vector3 startPos;
    // Use this for initialization
    void Start () {
        //事件订阅
        DataManager.Instance().Dele_PlayerLevelUp += ShowUnlockLevelTip;
        startPos = transform.position;
        transform.position += Vector3.up * 4;
    }


    private void OnDestroy()
    {
        if (!DataManager.Instance())
        {
            return;
        }
        DataManager.Instance().Dele_PlayerLevelUp -= ShowUnlockLevelTip;
    }

    public static void InitData(MissionScript[] lobbyLevel)
    {
        // The list is filled only once; later calls keep the first data.
        if(listLevels.Count>0)
        {
            return;
        }
        for(int i=0;i<lobbyLevel.Length;i++)
        {
            MissionScript ms = new MissionScript();
            ms.unLockLevel = lobbyLevel[i].unLockLevel;
            ms.sprIcon = lobbyLevel[i].sprIcon;
            listLevels.Add(ms);
        }
    }

    //升级时显示解锁的关卡信息
    private void ShowUnlockLevelTip()
    {
        if(imgIcon==null)
        {
            return;
        }
        // Index 0 is skipped, so the first level never gets a tip.
        for (int i = 1; i < listLevels.Count; i++)
        {
            if (listLevels[i].unLockLevel == DataManager.Instance().PlayerLevel)
            {
                imgIcon.sprite = listLevels[i].sprIcon;
                // Slides in over 0.5s, then back out after a 4s delay.
                transform.DOMove(startPos, 0.5f);
                transform.DOMove(startPos + Vector3.up * 4, 0.5f).SetDelay(4f);
                break;
            }
        }
    }

}
