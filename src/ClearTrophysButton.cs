/*
 * Shows or hides info panels by jumping a named canvas to a fixed y with iTween. A time of 0 makes
 * each move instant: y 1.5 raises the trophy canvas, and y -12 lowers a canvas away.
 */
using UnityEngine;

public class ClearTrophysButton : MonoBehaviour
{
   
   


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void TrophysInfoView()
    {
        Debug.Log("TrophysInfoView");

        iTween.MoveTo(GameObject.Find("TropysCanvas"), iTween.Hash("y", 1.5f, "time", 0f));
   

    }

    public void TrophysInfoClose()
    {
        Debug.Log("TrophysInfoClose");

        // Only y is given, so the canvas keeps its x and z positions.
        iTween.MoveTo(GameObject.Find("TropysCanvas"), iTween.Hash("y", -12f, "time", 0f));


    }

    public void RankInfoInfoClose()
    {
        Debug.Log("RankInfoClose");

        iTween.MoveTo(GameObject.Find("RankInfoCanvas"), iTween.Hash("y", -12f, "time", 0f));


    }
}
