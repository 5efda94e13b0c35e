/*
 * Map button that, while GameManager.timeflg is set, calls GameManager.StartPoseMenu, slides this
 * map's menu out and the chosen stage menu in, and calls EndPoseMenu when that slide completes.
 * The two pose-menu calls bracket the one-second transition.
 */
using UnityEngine;
using UnityEngine.UI;
public class MapSelect : MonoBehaviour
{
    /// <summary>
    /// Selects which "StageSelectMenu" + MapNum object slides to x 0.
    /// </summary>
    public int MapNum;
    /// <summary>
    /// Selects which "MapSelectMenu" + ThisNum object slides to x -6.
    /// </summary>
    public int ThisNum;
    public bool mapclearflg;
    public bool timeflg;

    // Use this for initialization
    void Start()
    {
        GameManager.EndPoseMenu();
    }

    // Update is called once per frame
    void Update()
    {


    }

    public void ButtonPush()
    {
        timeflg = GameManager.timeflg;

        if (timeflg)
        {
            GameManager.StartPoseMenu();
            SoundManager.Instance.PlaySE("SE14");
            Debug.Log(MapNum + ":seleted");
            iTween.ScaleTo(GameObject.Find("bg"), iTween.Hash("x", 0.65f, "y", 0.65f, "time", 1f));
            iTween.MoveTo(GameObject.Find("MapSelectMenu" + ThisNum), iTween.Hash("x", -6.0f, "time", 1f));
            // The oncomplete callback runs MapSelected on this object once the one-second move
            // ends.
            iTween.MoveTo(GameObject.Find("StageSelectMenu" + MapNum), iTween.Hash("x", 0, "time", 1f,
                "oncomplete","MapSelected", "oncompletetarget", gameObject));

        }
        else
        {
            Debug.Log(timeflg);

        }

          
    }
    void MapSelected()
    {
        GameManager.EndPoseMenu();
            Debug.Log("mapselected");
    }

    public void NoPlanet()
    {
        string tmptext = "yet.";


        // The event text is stored before the dialog is created; "yet." is non-empty, so the
        // dialog always appears.
        EventManager.ChangeEventText(tmptext);

        if (tmptext != string.Empty)
        {
            GameObject dialog = Instantiate(Resources.Load("Prefabs/Dialog01")) as GameObject; dialog.name = "Dialog01";
            Debug.Log("event!:" + tmptext);
        }
    }
}
