/*
 * Draws each spin's winning lines over the reels and animates them in turn. Start registers with
 * MachineController, measures the column spacing, caches every card Image and subscribes SetLines
 * to spin start and ShowLines to the processing event. SetLines discards the previous spin's lines
 * and effects and builds one LineStruct per entry of MC.WinResultList: entries with fewer than two
 * line positions become board-wide specials that animate every matching card, the rest get a
 * coloured LineRenderer plus optional effects. ShowLines makes the lines visible and starts
 * OneByOne, which cycles through them until the next SetLines stops it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LinesController : MonoBehaviour {

    public MachineController MC;
    public CardAnimaController CA;
    public GameObject TempLine;
    public RectTransform TempCard;

    /// <summary>
    /// Horizontal distance between neighbouring columns; 165 is only a starting value, replaced in
    /// Start by the measured gap between Stack2 and Stack1.
    /// </summary>
    private float _stackOffset = 165f;  //每个Stack在模拟滚动时的偏移值

    /// <summary>
    /// Per-result display record: line is null for board-wide specials, win holds one row index per
    /// column or a single 0 for specials, and isSpecial makes ShowAnima toggle the effects in list
    /// instead of tinting cards.
    /// </summary>
    private struct LineStruct
    {
        public GameObject line;     //代表当前线的游戏物体
        public int[] win;           //中奖基础图片信息
        public List<GameObject> list;  //使用条件成立时的特效Prefab对象
        public bool isSpecial;         //是否为特殊
    }

    private Color[] colors = new Color[6] { Color.red, Color.yellow, Color.green, Color.cyan, Color.blue, Color.magenta }; //用Line的颜色表示

    private List<LineStruct> Lines = new List<LineStruct>();    //展示线结构集合

    private Image[,] CardImages;             //所有牌的图片
    private Coroutine ct_OneByOne;
    // Use this for initialization
    void Start () {
        MC = MachineController.curMachine;
        MC.LineController = this;
        _stackOffset = GameObject.Find("Stack2").GetComponent<RectTransform>().anchoredPosition.x
            - GameObject.Find("Stack1").GetComponent<RectTransform>().anchoredPosition.x;
        // Shifts the panel right by half a column spacing for each column below five, e.g. 3
        // columns at spacing 165 gives 165; the vertical offset is 62.5 only when the first
        // column's list holds five entries.
        GetComponent<RectTransform>().anchoredPosition = new Vector2(
            (5- MachineController.curMachine.AllCardsList.Count)*_stackOffset*0.5f, MachineController.curMachine.AllCardsList[0].Count == 5 ? 62.5f: 0);
        // One point per column plus an entry and an exit point, matching the array TransVec
        // builds.
        TempLine.GetComponent<LineRenderer>().positionCount = MachineController.curMachine.AllCardsList.Count + 2;
        InitCardImages();
        MC.Dele_OnSpinStart += SetLines;
        MC.Dele_Processing += ShowLines;
    }

    /// <summary>
    /// 布置本次赢线
    /// </summary>
    public void SetLines()
    {
        // The previous cycle is stopped first so it cannot touch the objects destroyed below.
        if (ct_OneByOne != null)
        {
            StopCoroutine(ct_OneByOne);
        }
        foreach (Image image in CardImages)
        {
            image.color = Color.white;
        }
        foreach (LineStruct old in Lines)
        {
            Destroy(old.line);
            if (old.list != null)
            {
                foreach (GameObject Go in old.list)
                {
                    Destroy(Go);
                }
                old.list.Clear();
            }
        }
        Lines.Clear();
        int colorIndex = 0;
        foreach (SpinWinLine swd in MC.WinResultList)
        {
            LineStruct temp = new LineStruct();
            if (swd.WinLine.Length < 2)     //如果是Special
            {

                temp.isSpecial = true;
                List<GameObject> listTemp = new List<GameObject>();
                foreach (Image image in CardImages)
                {
                    // Only types with a special animation get effects, and Scroll cards are
                    // skipped even then; every card of the win type on the board gets its own
                    // instance.
                    if (CA.GetSpecialAnima(swd.WinType) != null)
                    {
                        if (image.GetComponentInParent<CardScript>().TypeOfCard == swd.WinType && swd.WinType != CardType.Scroll)
                        {
                            Transform tempT = image.transform;
                            GameObject tempGo = Instantiate(CA.GetSpecialAnima(swd.WinType));
                            tempGo.transform.SetParent(tempT);
                            tempGo.transform.localPosition = Vector3.zero;
                            tempGo.transform.rotation = Quaternion.identity;
                            tempGo.transform.localScale = Vector3.one;
                            listTemp.Add(tempGo);
                        }
                    }


                }
                temp.list = listTemp;
                // A single dummy entry makes OneByOne call ShowAnima once, which turns on every
                // effect in list.
                temp.win = new int[1] { 0 };
            }
            else
            {
                GameObject tempLine = Instantiate(TempLine);
                tempLine.transform.SetParent(gameObject.transform);
                tempLine.transform.localPosition = Vector3.zero;
                tempLine.transform.rotation = Quaternion.identity;
                tempLine.transform.localScale = Vector3.one;
                tempLine.GetComponent<LineRenderer>().SetPositions(TransVec(swd.WinLine));
                // colorIndex advances only for drawn lines, so specials use up no colour.
                tempLine.GetComponent<LineRenderer>().startColor = GetColor(colorIndex);
                tempLine.GetComponent<LineRenderer>().endColor = GetColor(colorIndex);
                colorIndex++;
                temp.line = tempLine;

                temp.isSpecial = false;
                //扫描对应牌的种类，实例化到本身内
                if (CA.GetSpecialAnima(swd.WinType) != null)
                {
                    // Effects go on the first WinNum cards of the line; a Wild card among them
                    // gets the Wild effect rather than the win type's.
                    List<GameObject> listTemp = new List<GameObject>();
                    for (int i = 0; i < swd.WinNum; i++)
                    {
                        Transform tempT = CardImages[i, swd.WinLine[i]].transform;
                        GameObject tempGo;
                        if (tempT.GetComponentInParent<CardScript>().TypeOfCard == CardType.Wild)
                        {
                            tempGo = Instantiate(CA.GetSpecialAnima(CardType.Wild));
                        }
                        else
                        {
                            tempGo = Instantiate(CA.GetSpecialAnima(swd.WinType));
                        }

                        tempGo.transform.SetParent(tempT);
                        tempGo.transform.localPosition = Vector3.zero;
                        tempGo.transform.rotation = Quaternion.identity;
                        tempGo.transform.localScale = Vector3.one;
                        listTemp.Add(tempGo);
                    }
                    temp.list = listTemp;
                    // Marking the line special makes ShowAnima light these effects instead of only
                    // tinting the cards white.
                    temp.isSpecial = true;
                }

                // Keeps just the first WinNum row indices, so WinNum must not exceed WinLine's
                // length.
                int[] tempWin = new int[swd.WinNum];
                for (int i = 0; i < swd.WinNum; i++)
                {
                    tempWin[i] = swd.WinLine[i];
                }
                temp.win = tempWin;
            }
            Lines.Add(temp);
        }
    }

    public void ShowLines()
    {
        foreach (LineStruct ls in Lines)
        {
            if (ls.line != null)
            {
                ls.line.SetActive(true);
            }
        }
        ct_OneByOne = StartCoroutine(OneByOne());
    }

    private IEnumerator OneByOne()
    {
        // With no wins the coroutine ends at once and the board keeps the white tint SetLines gave
        // it.
        if (Lines.Count == 0)
        {
            yield break;
        }
        while (true)
        {
            yield return new WaitForSeconds(1);
            foreach (LineStruct ls in Lines)
            {
                if (ls.line != null)
                {
                    ls.line.SetActive(false);
                }
            }
            for (int i = 0; i < CardImages.GetLength(0); i++)
            {
                for (int j = 0; j < CardImages.GetLength(1); j++)
                {                                
                    CardImages[i, j].color = Color.grey;
                }
            }

            foreach (LineStruct ls in Lines)
            {
                int index = 0;
                if (ls.line != null)
                {
                    ls.line.SetActive(true);
                }
                for (int i = 0; i < ls.win.Length; i++)
                {
                    // index counts columns and win supplies the row, so each lit card is the one
                    // the line passes through.
                    ShowAnima(index, ls.win[i], ls);
                    index++;
                }
                yield return new WaitForSeconds(0.8f);
                StopAnima(ls);
                for (int i = 0; i < CardImages.GetLength(0); i++)
                {
                    for (int j = 0; j < CardImages.GetLength(1); j++)
                    {
                        CardImages[i, j].color = Color.grey;
                    }
                }

                if (ls.line != null)
                {
                    ls.line.SetActive(false);
                }
            }
        }

    }

    private void ShowAnima(int index1, int index2, LineStruct line)
    {
        if (line.isSpecial)
        {
            foreach (GameObject go in line.list)
            {
                go.SetActive(true);
                // The card image turns fully transparent so only the effect shows; StopAnima's
                // opaque grey tint brings it back.
                go.transform.parent.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            }
        }
        else
        {
            CardImages[index1, index2].color = Color.white;
        }
    }
    private void StopAnima(LineStruct line)
    {
        if (line.isSpecial)
        {
            foreach (GameObject go in line.list)
            {
                go.SetActive(false);
            }
        }

        foreach (Image image in CardImages)
        {
            image.color = Color.grey;
        }
    }

    /// <summary>
    /// 将代表本地存储的AllCardsList的图片存储进CardImages集合
    /// </summary>
    private void InitCardImages()
    {
        // Row count comes from the last column's list minus its first entry, so every column is
        // expected to have that length; list entry k is stored at row k-1 and entry 0 is skipped.
        CardImages = new Image[MC.AllCardsList.Count,MC.AllCardsList[MC.AllCardsList.Count-1].Count-1];
        for (int i = 0; i < MC.AllCardsList.Count; i++)
        {
            List<GameObject> tempList = MC.AllCardsList[i];
            for (int index = 1; index < tempList.Count; index++)
            {
                CardImages[i, index-1] = tempList[index].GetComponentInChildren<Image>();          
            }
        }
    }

    /// <summary>
    /// 对线的位置进行调整，将0-2这样的转换为1,1,1,的位置
    /// </summary>
    /// <param name="_ori"></param>
    /// <returns></returns>
    private Vector3[] TransVec(int[] _ori)
    {
        //把线修改成从屏外一条一条直线进，从末条直线出去的图形;
        Vector3[] tempArray = new Vector3[_ori.Length + 2];
        float CardHeight = TempCard.rect.height;
        // Entry and exit points sit half a column outside the first and last cards, at those
        // cards' heights.
        tempArray[0] = new Vector3(-2.5f * _stackOffset, (-CardHeight * _ori[0]) + CardHeight, 0);
        tempArray[_ori.Length + 1] = new Vector3((_ori.Length - 2.5f) * _stackOffset, (-CardHeight * _ori[_ori.Length - 1]) + CardHeight, 0);
        for (int i = 1; i < _ori.Length + 1; i++)
        {
            // Column i-1 lands at x = (i-3) × spacing and row r at y = (1-r) × card height; e.g.
            // rows {1,0,2}, spacing 165 and height 150 give (-412.5,0), (-330,0), (-165,150),
            // (0,-150), (82.5,-150).
            tempArray[i] = new Vector3((i - 3) * _stackOffset, (-CardHeight * _ori[i - 1]) + CardHeight, 0);
        }
        return tempArray;
    }

    private Color GetColor(int index)
    {
        // Indexes past the six-colour palette wrap around, so the seventh line (index 6) is red
        // again.
        if (index >= colors.Length)
        {
            index = index % colors.Length;
        }
        return colors[index];
    }
}
