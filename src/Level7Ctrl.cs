/*
 * After a winning spin, multiplies the win by a random factor from two to seven and rolls a column
 * of multiplier images before the machine finishes its stop. AllCardStop picks the factor through
 * SetRandomBet. Each image then falls, loops five times and settles, and the completion on the
 * last list entry calls the machine's AllCardStop. A spin with no win passes straight through. mc
 * comes from the same GameObject in Start.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Level7Ctrl : MonoBehaviour, IAllCardStop
{
    public List<Transform> listTransBet;
    public List<Sprite> listSprBet;
    public int curBet = 2;
    MachineController mc;
    public void AllCardStop()
    {
        if (mc.WinCoinsNow > 0)
        {
            SetRandomBet();
            float cardFallSpeed = 1250;
            for (int i = 0; i < listTransBet.Count; i++)
            {
                int curIndex = i;
                // The first fall's duration scales with distance: sibling index 0 takes
                // (4-0)*125/1250 = 0.4 s, and index 3 takes 0.1 s.
                listTransBet[curIndex].DOLocalMoveY(-500, ((4 - listTransBet[curIndex].GetSiblingIndex()) * 125) / cardFallSpeed).OnComplete(() =>
                {
                    listTransBet[curIndex].localPosition = Vector3.zero;
                    listTransBet[curIndex].DOLocalMoveY(-500, 500 / cardFallSpeed).SetLoops(5).OnComplete(() =>
                   {
                       listTransBet[curIndex].localPosition = Vector3.zero;
                       // cardFallSpeed is one variable shared by every closure, so each settle
                       // duration computed from here on uses 400; for sibling index 0 that is
                       // 4*125/400 = 1.25 s.
                       cardFallSpeed = 400;
                       // Each image settles at Y = -125 × its sibling index, so the images stack
                       // 125 units apart.
                       listTransBet[curIndex].DOLocalMoveY(-125 * listTransBet[curIndex].GetSiblingIndex(), (4 - listTransBet[curIndex].GetSiblingIndex()) * 125 / cardFallSpeed).SetEase(Ease.OutBack).OnComplete(() =>
                       {
                           // Only the completion on the last list entry returns control to the
                           // machine.
                           if (curIndex == listTransBet.Count - 1)
                           {
                               mc.AllCardStop();
                           }
                       });
                   });
                });
            }
        }
        else
        {
            mc.AllCardStop();
        }
    }

    private void SetRandomBet()
    {
        // Weights: 0–29 gives 2 (30%), 30–49 gives 3, 50–69 gives 4 (20% each), 70–84 gives 5
        // (15%), 85–94 gives 6 (10%) and 95–99 gives 7 (5%).
        int random = Random.Range(0, 100);
        if (random < 30)
        {
            curBet = 2;
        }
        else if (random < 50)
        {
            curBet = 3;
        }
        else if (random < 70)
        {
            curBet = 4;
        }
        else if (random < 85)
        {
            curBet = 5;
        }
        else if (random < 95)
        {
            curBet = 6;
        }
        else if (random < 100)
        {
            curBet = 7;
        }
        mc.WinCoinsNow *= curBet;
        AudioManager.Instance().PlayEffectFromRes("Sound/Clip/alohaBetRoll");
        for (int i = 0; i < listTransBet.Count; i++)
        {
            // Filler sprites start from index 2, and the integer Random.Range excludes its
            // maximum, so any sprite from 2 to the last can appear.
            listTransBet[i].GetComponent<Image>().sprite = listSprBet[Random.Range(2, listSprBet.Count)];
        }
        // The sprite index equals the multiplier, so listSprBet needs at least eight entries, and
        // the image at index 2 shows the real factor.
        listTransBet[2].GetComponent<Image>().sprite = listSprBet[curBet];
    }

    private void Start()
    {
        mc = GetComponent<MachineController>();
    }

    private void Update()
    {

    }
}
