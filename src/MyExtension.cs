/*
 * Formats coin amounts as short strings. Values under 10,000 print in full, and larger ones print
 * as thousands, millions or billions with trailing zeros trimmed. The long and int overloads
 * follow the same steps.
 */
using System.Collections.Generic;
using UnityEngine;

public static class MyExtension {

    public static string ToValue(this long val)
    {
        if(val < 10000)
        {
            return val.ToString();
        }
        string str = string.Empty;
        string unit = string.Empty;
        // a, b and c hold the thousands, millions and billions groups, so 1,234,567,890 gives c=1,
        // b=234 and a=567.
        long a = 0;
        long b = 0;
        long c = 0;
        if (val / 1000000000 > 0)
        {
            c = val / 1000000000;
        }
        if (val / 1000000 > 0)
        {
            b = (val / 1000000) % 1000;
        }
        if (val / 1000 > 0)
        {
            a = (val / 1000) % 1000;
        }
        // The highest nonzero group picks the form. Billions keep six decimal digits, millions
        // keep three, and thousands keep none (12,345 gives 12K).
        if (c != 0)
        {
            str = c.ToString() + '.' + b.ToString("D3") + a.ToString("D3");
            unit = "B";
        }
        else if (b != 0)
        {
            str = b.ToString() + '.' + a.ToString("D3");
            unit = "M";
        }
        else if (a != 0)
        {
            str = (a) + "K";
        }
        List<char> s = new List<char>();
        char[] chArray = str.ToCharArray();
        // Scans from the right, marking trailing zeros and then the decimal point with 'x', and
        // stops at the first other digit. '2.000' becomes '2' and '1.500' becomes '1.5'. A string
        // ending in K stops at once.
        for (int i = chArray.Length - 1; i >= 0; i--)
        {
            if (chArray[i] == '.')
            {
                chArray[i] = 'x';
                break;
            }
            else if (chArray[i] == '0')
            {
                chArray[i] = 'x';
            }
            else
            {
                break;
            }
        }
        // Copies characters up to the first 'x', which drops the marked tail.
        for (int i = 0;i<chArray.Length;i++)
        {
            if(chArray[i] != 'x')
            {
                s.Add(chArray[i]);
            }
            else
            {
                break;
            }
        }
        char[] array = new char[s.Count];
        for (int i = 0; i < s.Count; i++)
        {
            array[i] = s[i];
        }
        // The unit is added after trimming, so 1,500,000 gives 1.5M and 2,000,000 gives 2M.
        return new string(array) + unit;
    }


    /// <summary>
    /// Same steps as the long overload. An int tops out near 2.1 billion, so c is at most 2.
    /// </summary>
    public static string ToValue(this int val)
    {
        if (val < 10000)
        {
            return val.ToString();
        }
        string str = string.Empty;
        string unit = string.Empty;
        long a = 0;
        long b = 0;
        long c = 0;
        if (val / 1000000000 > 0)
        {
            c = val / 1000000000;
        }
        if (val / 1000000 > 0)
        {
            b = (val / 1000000) % 1000;
        }
        if (val / 1000 > 0)
        {
            a = (val / 1000) % 1000;
        }
        if (c != 0)
        {
            str = c.ToString() + '.' + b.ToString("D3") + a.ToString("D3");
            unit = "B";
        }
        else if (b != 0)
        {
            str = b.ToString() + '.' + a.ToString("D3");
            unit = "M";
        }
        else if (a != 0)
        {
            str = (a) + "K";
        }
        List<char> s = new List<char>();
        char[] chArray = str.ToCharArray();
        for (int i = chArray.Length - 1; i >= 0; i--)
        {
            if (chArray[i] == '.')
            {
                chArray[i] = 'x';
                break;
            }
            else if (chArray[i] == '0')
            {
                chArray[i] = 'x';
            }
            else
            {
                break;
            }
        }
        for (int i = 0; i < chArray.Length; i++)
        {
            if (chArray[i] != 'x')
            {
                s.Add(chArray[i]);
            }
            else
            {
                break;
            }
        }
        char[] array = new char[s.Count];
        for (int i = 0; i < s.Count; i++)
        {
            array[i] = s[i];
        }
        return new string(array) + unit;
    }
}
