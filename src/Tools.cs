/*
 * Animates a Text number counting toward a target over a fixed number of steps, 0.05 s apart.
 * Instance finds the GameManager object and adds this component there if it is missing. Each
 * overload keeps one running count, and a new call stops the previous count of the same type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tools : MonoBehaviour
{

    private static Tools instance;

    private Coroutine longCountUp;
    private Coroutine intCountUp;
    private float stepInterval = 0.05f;

    private Tools()
    {
    }

    public static Tools Instance()
    {
        if (!instance)
        {
            GameObject obj;
            obj = GameObject.Find("GameManager");
            Tools controller = obj.GetComponent<Tools>();
            if (controller == null)
            {
                obj.AddComponent<Tools>();
            }
            instance = obj.GetComponent<Tools>();
        }
        return instance;
    }

    public void ChangeValue(Text text, long endVal, int times = 25, Action call = null)
    {
        if (longCountUp != null)
            StopCoroutine(longCountUp);
        longCountUp = StartCoroutine(en_ChangeValue(text, endVal, times, call));
    }

    public void ChangeValue(Text text, int endVal, int times = 25, Action call = null)
    {
        if (intCountUp != null)
            StopCoroutine(intCountUp);
        intCountUp = StartCoroutine(en_ChangeValue(text, endVal, times,call));
    }

    IEnumerator en_ChangeValue(Text t, long endVal, int times, Action call = null)
    {
        // The start value is parsed from the current text after removing commas, so the text must
        // hold a plain number.
        var str = t.text.Replace(",", string.Empty);
        long startVal = Convert.ToInt64(str);
        // Integer step, so times must be above zero. Going from 1,000 to 3,500 in 25 steps shows
        // 1,000, 1,100 … 3,400, then the exact end value.
        long step = (endVal - startVal) / times;
        for (int i = 0; i < times; i++)
        {
            // Ends quietly if the Text is destroyed mid-count, and the callback is then skipped.
            if (!t)
                yield break;
            t.text = (startVal + step * i).ToString("n0");
            yield return new WaitForSeconds(stepInterval);
        }
        if (t == null)
            yield break;
        t.text = endVal.ToString("n0"); ;
        if (call != null)
            call();
    }

    IEnumerator en_ChangeValue(Text t, int endVal, int times,Action call = null)
    {
        var str = t.text.Replace(",", string.Empty);
        long startVal = Convert.ToInt32(str);
        long step = (endVal - startVal) / times;
        for (int i = 0; i < times; i++)
        {
            if (!t)
                yield break;
            t.text = (startVal + step * i).ToString("n0");
            yield return new WaitForSeconds(stepInterval);
        }
        if (t == null)
            yield break;
        t.text = endVal.ToString("n0");;
        if(call!=null)
            call();
    }
}
