/*
 * Builds the paytable view for the current machine: a list of symbol payouts and a grid of small
 * diagrams, one per winning line. Start gathers the LineRenderers, the grid cell size and the
 * PayInfo rows, reads symbol sprites and multipliers from MachineController.curMachine, fills both
 * panels and then hides itself. InitPayTable fills the payouts and calls SetLineData, which draws
 * a cell background under each line through InitbgCell and then plots the line. ShowPanel,
 * ShowLinePanel and OpenWinlineView switch between the two panels afterwards.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class UIPayTable : MonoBehaviour
{
    public LineRenderer[] winlineRenderer;
    CardsImagesSetting ciSetting;
    CardsMultipleSetting cmSetting;

    /// <summary>
    /// 牌型及倍率
    /// </summary>
    public GameObject payPanel;
    PayInfo[] aryPay;

    /// <summary>
    /// 线路
    /// </summary>
    public GameObject linePanel;
    public GameObject bgCell;
    /// <summary>
    /// Default only; Start replaces it with the GridLayoutGroup cell width.
    /// </summary>
    float cellWidth = 200;
    float paddingX = 10;
    float paddingY = 10;
    /// <summary>
    /// Diagrams per row, used to size the line panel.
    /// </summary>
    int maxCellsInRow = 5;


    private void Start()
    {
        // There must be at least as many LineRenderers as the machine has reward lines, since
        // SetLineData indexes them by line.
        winlineRenderer = GetComponentsInChildren<LineRenderer>();
        cellWidth = GetComponentInChildren<UnityEngine.UI.GridLayoutGroup>().cellSize.x;

        aryPay = payPanel.GetComponentsInChildren<PayInfo>();
        ciSetting = MachineController.curMachine.GetComponent<CardsImagesSetting>();
        cmSetting = MachineController.curMachine.GetComponent<CardsMultipleSetting>();

        InitPayTable();

        transform.localPosition = Vector3.zero;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills PayInfo rows in a fixed order (10, J to A, One to Four, Five, FreeSpin, Wild, Bonus,
    /// Scroll, Jackpot) and skips the optional ones whose sprite is null; aryPay needs at least as
    /// many rows as entries written.
    /// </summary>
    void InitPayTable()
    {
        int index = 0;
        if (ciSetting.s_Type_10 != null)
        {
            aryPay[index++].SetCardPay(ciSetting.s_Type_10, cmSetting.mul_Type_10);
        }

        aryPay[index++].SetCardPay(ciSetting.s_Type_J, cmSetting.mul_Type_J);
        aryPay[index++].SetCardPay(ciSetting.s_Type_Q, cmSetting.mul_Type_Q);
        aryPay[index++].SetCardPay(ciSetting.s_Type_K, cmSetting.mul_Type_K);
        aryPay[index++].SetCardPay(ciSetting.s_Type_A, cmSetting.mul_Type_A);

        aryPay[index++].SetCardPay(ciSetting.s_Type_One, cmSetting.mul_Type_One);
        aryPay[index++].SetCardPay(ciSetting.s_Type_Two, cmSetting.mul_Type_Two);
        aryPay[index++].SetCardPay(ciSetting.s_Type_Three, cmSetting.mul_Type_Three);
        aryPay[index++].SetCardPay(ciSetting.s_Type_Four, cmSetting.mul_Type_Four);
        if (ciSetting.s_Type_Five != null)
        {
            aryPay[index++].SetCardPay(ciSetting.s_Type_Five, cmSetting.mul_Type_Five);
        }

        if (ciSetting.s_FreeSpin != null)
        {
            aryPay[index++].SetCardPay(ciSetting.s_FreeSpin, cmSetting.num_FreeSpin);
        }
        if (ciSetting.s_Wild != null)
        {
            // Wild, Bonus and Scroll show a symbol with no multiplier.
            aryPay[index++].SetCardPay(ciSetting.s_Wild, null);
        }
        if (ciSetting.s_Bonus != null)
        {
            aryPay[index++].SetCardPay(ciSetting.s_Bonus, null);
        }
        if (ciSetting.s_Scroll != null)
        {
            aryPay[index++].SetCardPay(ciSetting.s_Scroll, null);
        }
        if (ciSetting.s_Jackpot != null)
        {
            aryPay[index++].SetCardPay(ciSetting.s_Jackpot, cmSetting.mul_Jackpot);
        }
        // Leftover rows are hidden, so the list shows only this machine's symbols.
        if (index < aryPay.Length)
        {
            for (int i = index; i < aryPay.Length; i++)
            {
                aryPay[i].gameObject.SetActive(false);
            }
        }
        // Height is 200 per filled row plus 400, so 12 rows give 2800.
        aryPay[0].transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 200 * index + 400);
        SetLineData();
    }

    public void SetLineData()
    {
        List<int[]> rewardLines = MachineController.curMachine.RewardLines;
        // With cellWidth 200 and 5 reels the x step is 200/7 ≈ 28.6; with 3 rows per reel the y
        // step is 200/4 = 50.
        paddingX = cellWidth / (MachineController.curMachine.AllCardsList.Count + 2);
        paddingY = cellWidth / (MachineController.curMachine.AllCardsList[0].Count + 1);
        InitbgCell(paddingX, paddingY);

        for (int i = 0; i < rewardLines.Count; i++)
        {
            winlineRenderer[i].gameObject.SetActive(true);
            List<Vector3> lstPos = new List<Vector3>();
            for (int j = 0; j < MachineController.curMachine.AllCardsList.Count; j++)
            {
                // rewardLines[i][j] is the row on reel j and y grows downward: row 2 sits at -100
                // with a y step of 50. Each line needs an entry for every reel.
                Vector3 pos = new Vector3(j * paddingX, -rewardLines[i][j] * paddingY, 0);
                lstPos.Add(pos);
            }
            winlineRenderer[i].positionCount = lstPos.Count;
            winlineRenderer[i].SetPositions(lstPos.ToArray());
        }
        for (int i = rewardLines.Count; i < winlineRenderer.Length; i++)
        {
            winlineRenderer[i].gameObject.SetActive(false);
        }
        // Integer division sets the row count: 20 lines give 200 × (4 + 1) + 50 = 1050 high, 5 ×
        // cellWidth wide.
        linePanel.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(maxCellsInRow * cellWidth, 
            cellWidth * (rewardLines.Count / maxCellsInRow + 1) + 50);
    }
    void InitbgCell(float paddingX, float paddingY)
    {
        List<int[]> rewardLines = MachineController.curMachine.RewardLines;
        for (int i = 0; i < rewardLines.Count; i++)
        {
            if (winlineRenderer[i].transform.childCount > 0)
            {
                // GetComponentsInChildren returns the renderer's own transform at index 0, so it
                // is removed and only earlier cells are destroyed; Destroy takes effect at the end
                // of the frame.
                Transform[] lstCell = winlineRenderer[i].transform.GetComponentsInChildren<Transform>();
                List<Transform> delCell = new List<Transform>(lstCell);
                delCell.RemoveAt(0);
                foreach (var cell in delCell)
                {
                    Destroy(cell.gameObject);
                }
            }
            // j and k start at 1 and positions subtract 1, giving one column per reel and one
            // fewer row than AllCardsList[0].Count.
            for (int j = 1; j < MachineController.curMachine.AllCardsList.Count + 1; j++)
            {
                for (int k = 1; k < MachineController.curMachine.AllCardsList[0].Count; k++)
                {
                    GameObject cell = Instantiate(bgCell);
                    // Setting parent this way keeps world placement, so scale and local position
                    // are reset right after.
                    cell.transform.parent = winlineRenderer[i].transform;
                    cell.transform.localScale = Vector3.one;
                    Vector3 pos = new Vector3((j - 1) * paddingX, -(k - 1) * paddingY, 0);
                    cell.transform.localPosition = pos;
                }
            }
        }
    }


    public void OpenWinlineView()
    {
        // Both panels take the opposite of the parent's active flag.
        payPanel.gameObject.SetActive(!transform.parent.gameObject.activeSelf);
        linePanel.SetActive(!transform.parent.gameObject.activeSelf);
    }

    public void ShowPanel(bool isTrue)
    {
        gameObject.SetActive(isTrue);
        payPanel.gameObject.SetActive(isTrue);
        linePanel.SetActive(!isTrue);

        // Also closes the machine's top menu whenever the paytable is shown or hidden.
        MachineController.curMachine.UITop.CloseMenu();
    }
    public void ShowLinePanel()
    {
        bool isTrue;
        if (linePanel.activeSelf)
        {
            isTrue = false;
        }
        else
        {
            isTrue = true;
        }

        // Toggles the line panel and always leaves the pay panel in the opposite state.
        linePanel.SetActive(isTrue);
        payPanel.gameObject.SetActive(!isTrue);
    }
}
