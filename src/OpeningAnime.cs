/*
 * Plays an opening scene as a chain of iTween moves, each step starting the next through an
 * oncomplete callback on this object. This sprite, granp_walk and dog_walk walk left, back right,
 * then left again. Next they shrink and regroup, the walkers are removed, this sprite becomes a
 * UFO, and ufo01_152_17 flies to it, across, then up. The counter i picks between another walk and
 * the ending.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpeningAnime : MonoBehaviour
{

    public Sprite ufo;
    /// <summary>
    /// Counts Anime2 calls. From 0 the order is Start, Anime2 (i = 1), Anime4, Anime2 (i = 2), then
    /// Anime3. If it starts at 2 or more, i never equals 2 and the walk repeats.
    /// </summary>
    public int i;
    // Use this for initialization
    void Start()
    {
        iTween.MoveTo(gameObject,iTween.Hash("x",-1.5f,"time",15f,"easetype",iTween.EaseType.easeInOutQuad));
        iTween.MoveTo(GameObject.Find("granp_walk"), iTween.Hash("x", 0.8f, "time", 15f, "easetype", iTween.EaseType.easeInOutQuad));
       // All three moves share a 15-second duration, so the callback on the dog's tween fires when
       // the whole group arrives.
       iTween.MoveTo(GameObject.Find("dog_walk"), iTween.Hash("x", -0.0f, "time", 15f, "easetype", iTween.EaseType.easeInOutQuad,
            "oncomplete","Anime2", "oncompletetarget", gameObject));
    }
    void Anime2()
    {
        i++;
        // The second arrival ends the walk with a 10-second move that leads to Anime3; the first
        // arrival walks back over 15 seconds toward Anime4.
        if (i == 2)
        {
            Debug.Log("i=" + i);
            
                iTween.MoveTo(gameObject, iTween.Hash("x", 0.0f, "time", 10f, "easetype", iTween.EaseType.easeInOutQuad));
                iTween.MoveTo(GameObject.Find("granp_walk"), iTween.Hash("x", -0.42f, "time", 10f, "easetype", iTween.EaseType.easeInOutQuad));
                iTween.MoveTo(GameObject.Find("dog_walk"), iTween.Hash("x", -1.2f, "time", 10f, "easetype", iTween.EaseType.easeInOutQuad,
                     "oncomplete", "Anime3", "oncompletetarget", gameObject));
        }
        else
        {
            Debug.Log("i=" + i);
            iTween.MoveTo(gameObject, iTween.Hash("x", 1.5f, "time", 15f, "easetype", iTween.EaseType.easeInOutQuad));
            iTween.MoveTo(GameObject.Find("granp_walk"), iTween.Hash("x", -0.42f, "time", 15f, "easetype", iTween.EaseType.easeInOutQuad));
            iTween.MoveTo(GameObject.Find("dog_walk"), iTween.Hash("x", -1.2f, "time", 15f, "easetype", iTween.EaseType.easeInOutQuad,
                       "oncomplete", "Anime4", "oncompletetarget", gameObject));
        }
    }
    /// <summary>
    /// Sends the group back to the starting targets, then returns control to Anime2.
    /// </summary>
    void Anime4()
    {
        iTween.MoveTo(gameObject, iTween.Hash("x", -1.5f, "time", 15f, "easetype", iTween.EaseType.easeInOutQuad));
        iTween.MoveTo(GameObject.Find("granp_walk"), iTween.Hash("x", 0.8f, "time", 15f, "easetype", iTween.EaseType.easeInOutQuad));
        iTween.MoveTo(GameObject.Find("dog_walk"), iTween.Hash("x", -0.0f, "time", 15f, "easetype", iTween.EaseType.easeInOutQuad,
             "oncomplete", "Anime2", "oncompletetarget", gameObject));
    }
    /// <summary>
    /// Over five seconds this sprite grows to scale 1 while the walkers shrink to 0.4 and shift to
    /// new x and y spots.
    /// </summary>
    void Anime3()
    {
        iTween.ScaleTo(gameObject,iTween.Hash("x",1f,"y",1f, "time", 5f, "easetype", iTween.EaseType.easeInOutQuad));
        iTween.MoveTo(gameObject, iTween.Hash("x", -1f, "time", 5f, "easetype", iTween.EaseType.easeInOutQuad));
        iTween.ScaleTo(GameObject.Find("granp_walk"), iTween.Hash("x", 0.4f, "y", 0.4f, "time", 5f, "easetype", iTween.EaseType.easeInOutQuad));
        iTween.MoveTo(GameObject.Find("granp_walk"), iTween.Hash("x", -0.74f,"y",0.285f, "time", 5f, "easetype", iTween.EaseType.easeInOutQuad));
        iTween.ScaleTo(GameObject.Find("dog_walk"), iTween.Hash("x", 0.4f, "y", 0.4f, "time", 5f, "easetype", iTween.EaseType.easeInOutQuad));
        iTween.MoveTo(GameObject.Find("dog_walk"), iTween.Hash("x", -1.42f,"y",0.15f, "time", 5f, "easetype", iTween.EaseType.easeInOutQuad,
"oncomplete", "AnimeFinish", "oncompletetarget", gameObject));
    }
    void AnimeFinish()
    {
        Destroy(GameObject.Find("granp_walk"));
        Destroy(GameObject.Find("dog_walk"));
        // Lifts this object to y 0.7 before the sprite swap, so the UFO flies to the raised spot
        // read on the next line.
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0.7f, gameObject.transform.position.z);
        gameObject.GetComponent<SpriteRenderer>().sprite = ufo;
        iTween.MoveTo(GameObject.Find("ufo01_152_17"), iTween.Hash("x", gameObject.transform.position.x, "y", gameObject.transform.position.y, "time", 1.5f, "easetype", iTween.EaseType.easeInCubic, 
            "oncomplete", "AnimeFinish2", "oncompletetarget", gameObject));
    }
    void AnimeFinish2()
    {
        // Two more legs follow: to x 3.5, y 1.285, then to x 0, y 6.285.
        iTween.MoveTo(GameObject.Find("ufo01_152_17"), iTween.Hash("x", 3.5f, "y", 1.285f, "time", 3f, "easetype", iTween.EaseType.easeInOutQuad,
            "oncomplete", "AnimeFinish3", "oncompletetarget", gameObject));
    }
    void AnimeFinish3()
    {
        // No callback is set, so the chain ends here.
        iTween.MoveTo(GameObject.Find("ufo01_152_17"), iTween.Hash("x", 0f, "y", 6.285f, "time", 3f, "easetype", iTween.EaseType.easeInOutQuad));
    }
    // Update is called once per frame
    void Update()
    {

    }

}
