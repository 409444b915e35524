/*
 * Mirrors the LoadController's Async progress each frame as a fill amount and a rounded
 * percentage, so 0.9 shows "90%".
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressScript : MonoBehaviour
{
    public Text Percentage;
    public Image Progress;

    void Update ()
    {
        Percentage.text = (GetComponent<LoadController>().Async.progress * 100).ToString("n0") + "%";
        Progress.fillAmount = GetComponent<LoadController>().Async.progress;
    }
}
