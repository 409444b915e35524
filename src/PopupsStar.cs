/*
 * One second after start, checks whether the current local time lies in any of its parsed date
 * windows. If so, it asks the scene's Popupsinstans to open the Christmas popup.
 */
using System;
using UnityEngine;

public class PopupsStar : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Invoke("Popupstat",1f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Popupstat()
    {
        DateTime beginTime1 = DateTime.Parse("2018-12-22");
        DateTime endTime1 = DateTime.Parse("2019-1-8");
        bool inRange1 = IsInDate(DateTime.Now, beginTime1, endTime1);


        DateTime beginTime2 = DateTime.Parse("2018-12-22");
        DateTime endTime2 = DateTime.Parse("2019-1-8");
        bool inRange2 = IsInDate(DateTime.Now, beginTime2, endTime2);

        DateTime beginTime3 = DateTime.Parse("2018-12-22");
        DateTime endTime3 = DateTime.Parse("2019-1-8");
        bool inRange3 = IsInDate(DateTime.Now, beginTime3, endTime3);
        
        if (inRange1 || inRange2 || inRange3)
        {
            
            // Finds the first active Popupsinstans, which needs a PopupsControl on the same
            // object.
            FindObjectOfType<Popupsinstans>().Popuinstance();
        }
    }

    private bool IsInDate(DateTime dt, DateTime dt1, DateTime dt2)
    {
        // Inclusive on both ends; a date-only end bound is its midnight.
        return dt.CompareTo(dt1) >= 0 && !(dt.CompareTo(dt2) > 0);
    }
}
