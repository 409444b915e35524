/*
 * Forwards a show request to the PopupsControl on the same object, opening its Christmas panel.
 */
using UnityEngine;

public class Popupsinstans : MonoBehaviour
{
    public static Popupsinstans instance;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        
    }
    public void  Popuinstance()
    {
        GetComponent<PopupsControl>().Riqiqi();
    }
}
