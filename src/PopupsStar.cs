using System;
using UnityEngine;

public class PopupsStar : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Runs once, one second after Start.
        Invoke("Popupstat",1f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Opens the Christmas popup when local time is inside the parsed range, with both ends
    /// inclusive. FindObjectOfType returns null when no active Popupsinstans exists, and the call
    /// then throws.
    /// </summary>
    public void Popupstat()
    {
        string d2 = "2018-12-22";
        DateTime beginTime2 = DateTime.Parse(d2);
        string d3 = "2019-1-8";
        DateTime endTime2 = DateTime.Parse(d3);
        bool is3 = IsInDate(DateTime.Now, beginTime2, endTime2);


        string d7 = "2018-12-22";
        DateTime beginTime7 = DateTime.Parse(d7);
        string d4 = "2019-1-8";
        DateTime endTime7 = DateTime.Parse(d4);
        bool is4 = IsInDate(DateTime.Now, beginTime7, endTime7);

        string d5 = "2018-12-22";
        DateTime beginTime8 = DateTime.Parse(d5);
        string d6 = "2019-1-8";
        DateTime endTime8 = DateTime.Parse(d6);
        bool is5 = IsInDate(DateTime.Now, beginTime8, endTime8);
        
        if (is3 || is4 || is5)
        {
            
            FindObjectOfType<Popupsinstans>().Popuinstance();
        }
    }

    private bool IsInDate(DateTime dt, DateTime dt1, DateTime dt2)
    {
        return dt.CompareTo(dt1) >= 0 && !(dt.CompareTo(dt2) > 0);
    }
}
