/*
 * On scene start it shows any pending event dialog and plays BGM02. It then reads each stage's
 * saved highscore and trophy values from DataManager and uses them to brighten or grey stage
 * buttons, set trophy sprites, and open or dim later maps. A map opens once its gating stage has a
 * score. ButtonChange strips the stage buttons and slides every stage except the chosen one aside.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapSelectManager : MonoBehaviour
{
    public Sprite trophy2;
    public Sprite trophy3;
    public Sprite planetclerflg1;
    public Sprite planetclerflg2;

    /// <summary>
    /// Highest stage number, with stages counted from 1; the arrays get stagemax + 1 slots, so 11
    /// gives indexes 0..11 and slot 0 stays 0. The fixed indexes used below go up to 11, so this
    /// must stay at least 11.
    /// </summary>
    public int stagemax = 11; 
   
    // Use this for initialization
    void Start()
    {
        int eventflg = EventManager.ReturnEventFlg();
        string tmptext = EventManager.ReturnEventText();
        // A dialog appears only when the flag is nonzero and the text is non-empty; either one
        // alone only logs.
        if (eventflg != 0 && tmptext != string.Empty)
        {
            GameObject dialog = Instantiate(Resources.Load("Prefabs/Dialog01")) as GameObject; dialog.name = "Dialog01";
            Debug.Log("event!:" + tmptext);
        }
        else
        {
            Debug.Log("no event:" + eventflg);
        }

        SoundManager.Instance.PlayBGM("BGM02", 0.3f);

        //must be +1->if stagenum=8, must have stagemax=9, and stage list must be started form 0



       int[] highschore = new int[stagemax + 1];
        int[] trophy = new int[stagemax + 1];
        highschore[0] = 0;
        trophy[0] = 0;
        // The range is inclusive, so every stage from 1 to stagemax is read.
        for (int i = 1; i <= stagemax; i++)
        {

            int nextstage = i + 1;
            highschore[i] = DataManager.GetInt("highscore" + i);
            trophy[i] = DataManager.GetInt("trophy" + i);

            Debug.Log("highscore" + i + ":" + highschore[i]);



            // A stage with a score unlocks the next one. For example, highscore1 = 0 greys Stage2
            // to half brightness and disables Stage2_button. The last stage has no next, so it is
            // skipped, and Stage1 is never greyed here.
            if (nextstage <= stagemax)
            {
                if (highschore[i] >= 1)
                {
                    Debug.Log("ok" + i);
                    GameObject.Find("Stage" + nextstage).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
 
                }
                else
                {
                    GameObject.Find("Stage" + nextstage).GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 1);
                    GameObject.Find("Stage" + nextstage + "_button").GetComponent<Button>().enabled = false;
                }
            }

            // For scored stages, trophy 0 hides the icon, 2 sets trophy2, and 1 sets trophy3. Any
            // other value, such as 3, keeps the sprite the object already has.
            if (highschore[i] > 0)
            {
                Debug.Log("test(" + i + ")" + trophy[i]);
                if (trophy[i] == 0)
                {
                    GameObject.Find("trophy" + i).SetActive(false);
                    Debug.Log("trophy1" + trophy[i]);
                }
                else if (trophy[i] == 2)
                {
                    GameObject.Find("trophy" + i).GetComponent<SpriteRenderer>().sprite = trophy2;
                    Debug.Log("trophy2" + trophy[i]);
                }
                else if (trophy[i] == 1)
                {
                    GameObject.Find("trophy" + i).GetComponent<SpriteRenderer>().sprite = trophy3;
                    Debug.Log("trophy1" + trophy[i]);
                }
                else
                {
                    Debug.Log("trophy1.5" + trophy[i]);
                }

            }
            else if (i == 1 && highschore[i] == 0)
            {
                GameObject.Find("trophy" + i).SetActive(false);
                Debug.Log("trophy4" + trophy[i]);
            }
            else
            {
                if (GameObject.Find("trophy" + i))
                {
                    GameObject.Find("trophy" + i).SetActive(false);
                    Debug.Log("trophy5" + trophy[i]);
                }
                    Debug.Log("trophy6" + trophy[i]);
            }

        }


        // Map 2 opens when stage 3 has a score. If stage 4 is still unplayed, the welcome text is
        // set and a Dialog01 is created. Trophy value 3 on stages 1–3 swaps MapFlg1 to
        // planetclerflg2.
        if (highschore[3] >= 1)
        {
            if (highschore[4] == 0)
            {
                EventManager.ChangeEventText("New planet open!\nWell come to\n\"Statice\"!");
                GameObject dialog = Instantiate(Resources.Load("Prefabs/Dialog01")) as GameObject; dialog.name = "Dialog01";
            }
            Debug.Log("stage0103ok");
            if (trophy[1] == 3 && trophy[2] == 3 && trophy[3]==3)
            {
                GameObject.Find("MapFlg1").GetComponent<SpriteRenderer>().sprite = planetclerflg2;
            }
            GameObject.Find("Map02").SetActive(true);
            GameObject.Find("Map02_name").SetActive(true);
        }
        else
        {
            Debug.Log("stage0103ng");
            GameObject.Find("Map02").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
            GameObject.Find("Map02_mask").GetComponent<Button>().enabled = false;
            GameObject.Find("Map02_name").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
            if (GameObject.Find("MapFlg2"))
            {
                GameObject.Find("MapFlg2").SetActive(false);
            }
        }

        // Follows the map 2 pattern: stage 6 gates Map03, stage 7 unplayed triggers its welcome
        // dialog, and stages 4–6 all at 3 swap MapFlg2.
        if (highschore[6] >= 1)
        {
            if (highschore[7] == 0)
            {
                EventManager.ChangeEventText("New planet open!\nWell come to\n\"Anemone\"!");
                GameObject dialog = Instantiate(Resources.Load("Prefabs/Dialog01")) as GameObject; dialog.name = "Dialog01";
            }
            Debug.Log("stage0203ok");
            if (trophy[4] == 3 && trophy[5] == 3  && trophy[6]==3)
            {
                GameObject.Find("MapFlg2").GetComponent<SpriteRenderer>().sprite = planetclerflg2;
            }
            GameObject.Find("Map03").SetActive(true);
            GameObject.Find("Map03_name").SetActive(true);
        }
        else
        {
            Debug.Log("stage0203ng");
            GameObject.Find("Map03").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
            GameObject.Find("Map03_mask").GetComponent<Button>().enabled = false;
            GameObject.Find("Map03_name").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
            if (GameObject.Find("MapFlg3"))
            {
                GameObject.Find("MapFlg3").SetActive(false);
            }
            if (GameObject.Find("MapFlg2"))
            {
            }
        }

        // Stage 11 scored and trophies 7–11 all at 3 swap MapFlg3 to the cleared flag.
        if (highschore[11] >= 1)
        {
            Debug.Log("stage0305ok");
            if (trophy[7] == 3 && trophy[8] == 3 && trophy[9] == 3 && trophy[10] == 3 && trophy[11] == 3)
            {
                GameObject.Find("MapFlg3").GetComponent<SpriteRenderer>().sprite = planetclerflg2;
            }
        }
        else
        {
            Debug.Log("stage0305ng");
            if (GameObject.Find("MapFlg3"))
            {
            }

        }

    }
        /// <summary>
        /// Removes the Button from every existing Stage1..Stage{stagemax}, including stage n. It
        /// then moves all stages except n to x 6 over one second, leaving stage n in place.
        /// </summary>
        public void ButtonChange(int n)
        {
            Debug.Log("buttonchange" + n);
            for (int i = 1; i <= stagemax; i++)
            {
                if (GameObject.Find("Stage" + i))
                {
                    Destroy(GameObject.Find("Stage" + i).GetComponent<Button>());
                }

                if (i != n)
                {
                    if (GameObject.Find("Stage" + i))
                    {
                        iTween.MoveTo(GameObject.Find("Stage" + i), iTween.Hash("x", 6.0f, "time", 1f));
                    }
                }

                else
                {

                }

            }
        }


    void Update()
    {
    }
}
