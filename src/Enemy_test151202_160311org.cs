/*
 * Runs an enemy whose approach is one linear iTween MoveTo to EnemyEnd lasting EnemySpeed seconds.
 * The move's oncomplete picks EnemysAttack or EnemysAttackB by attacktype. Each attack ends by
 * starting the next approach, so the attack loop runs entirely through tween callbacks. Update
 * pauses or resumes every tween on the object depending on GameManager's enemy HP and time flag,
 * and copies that HP into the text mesh each frame. The life display is a prefab loaded from
 * Resources and replaced each time EnemyLifeUpdate runs.
 */
using UnityEngine;
using System.Collections;

public class Enemy_test151202_160311org : MonoBehaviour
{

    public TextMesh enemyHp; //targetのTextMeshオブジェクトをインスペクタから入れる。
    //格納用変数を用意
    public bool deathflg;
    public int EnemyLife;
    public float EnemyAt;
    public float EnemySpeed;
    public float EnemyStart;
    public float EnemyEnd;
    public int attacktype;

    public GameObject deadeffect;
    public GameObject attackeffect;
    public  AudioSource audioSource;
    public AudioClip enemy_se01;
    public AudioClip enemy_se02;

    public float LifePosition = 4.5f;
    private Animator anime;
    private GameObject effect1;

    // Use this for initialization
    void Start()
    {
        // Start overwrites any inspector value with this object's own AudioSource.
        audioSource = GetComponent<AudioSource>();
        anime = GetComponent<Animator>();
        // First approach from wherever the object was placed; attacktype 1 ends it in
        // EnemysAttackB and any other value in EnemysAttack.
        if (attacktype == 1)
        {
            iTween.MoveTo(gameObject,
                iTween.Hash("y", EnemyEnd, "time", EnemySpeed,
                "easetype", iTween.EaseType.linear,
                "oncomplete", "EnemysAttackB",
                "oncompletetarget", gameObject));
        }
        else
        {
            iTween.MoveTo(gameObject,
                iTween.Hash("y", EnemyEnd, "time", EnemySpeed,
                "easetype", iTween.EaseType.linear,
                "oncomplete", "EnemysAttack",
                "oncompletetarget", gameObject));
        }
        EnemyLifeUpdate(EnemyLife);
    }
    // Update is called once per frame
    void Update()
    {
        bool timeflg = GameManager.getTimeflg();
        int nowhp = GameManager.getEnemyHp();
        // Pausing here freezes the approach and the return moves alike, and they pick up again
        // with their callbacks intact.
        if (nowhp > 0 && timeflg == true)
        {
            iTween.Resume(gameObject);
        }
        else
        {
            iTween.Pause(gameObject);
        }
        enemyHp.text = string.Empty + nowhp;
    }
    void EnemysAttack()
    {
        Debug.Log("enemys attack.");
        GameObject gameManager = GameObject.Find("GameManager");
        GameManager gm = gameManager.GetComponent(typeof(GameManager)) as GameManager;
        gm.AddDamage(EnemyAt);

        //unityChanStart move
        iTween.MoveTo(gameObject,
            iTween.Hash("y", EnemyStart, "time", 0.5f,
            "oncomplete", "EnemysAttackEnd",
            "oncompletetarget", gameObject));
        //戻り地点に戻る。
    }
    /// <summary>
    /// Runs when the return to EnemyStart completes and starts the next approach, choosing the
    /// callback again by attacktype.
    /// </summary>
    void EnemysAttackEnd()
    {

        iTween.MoveTo(gameObject,
               iTween.Hash("y", EnemyEnd, "time", EnemySpeed,
               "easetype", iTween.EaseType.linear, "oncomplete", attacktype == 1 ? "EnemysAttackB" : "EnemysAttack",
               "oncompletetarget", gameObject));
    }
    /// <summary>
    /// Pauses through StartPoseMenu, spawns attackeffect at the enemy, and sends it to the mychar
    /// position over 1 s. Its oncomplete targets this enemy, so EnemysAttackEndB runs here.
    /// </summary>
    void EnemysAttackB()
    {
        Debug.Log("enemys attack b.");
        GameObject gameManager = GameObject.Find("GameManager");
        GameManager.StartPoseMenu();

        GameObject attack = Instantiate(attackeffect) as GameObject;
        attack.name = "enemyateffect";
        attack.transform.position = gameObject.transform.position;
        float x = GameObject.Find("mychar").transform.position.x;
        float y = GameObject.Find("mychar").transform.position.y;
        iTween.MoveTo(attack,
                   iTween.Hash("x", x, "y", y, "time", 1,
                       "oncomplete", "EnemysAttackEndB",
                       "oncompletetarget", gameObject));
        //戻り地点に戻る。

    }
    /// <summary>
    /// Removes the effect by name, applies damage, and starts the next approach, which always ends
    /// in EnemysAttackB.
    /// </summary>
    void EnemysAttackEndB()
    {
        GameObject gameManager = GameObject.Find("GameManager");
        GameManager gm = gameManager.GetComponent(typeof(GameManager)) as GameManager;
        Destroy(GameObject.Find("enemyateffect"));
        
        gm.AddDamage(EnemyAt);

        //unityChanStart move
        iTween.MoveTo(gameObject,
                    iTween.Hash("y", EnemyEnd, "time", EnemySpeed,
                   "easetype", iTween.EaseType.linear,
                   "oncomplete", "EnemysAttackB",
                   "oncompletetarget", gameObject));
    }
    public void EnemyDeath()
    {
        //enemys point effect
        GameObject Effect1 = Instantiate(deadeffect) as GameObject;
        Effect1.transform.position = transform.position;
        Effect1.name = "Effect1";

        StartCoroutine("Enemylost");
    }
    void OnDestroy()
    {
        // When deathflg is set, destroying this object sends EnemyAt to GameManager.AddDamage once
        // more.
        if (deathflg == true)
        {
            GameObject gameManager = GameObject.Find("GameManager");
            GameManager gm = gameManager.GetComponent(typeof(GameManager)) as GameManager;
            gm.AddDamage(EnemyAt);
        }
    }
    /// <summary>
    /// If a child named enemyfile exists, its world y becomes LifePosition and the child is
    /// destroyed. Then Prefabs/Enemy/enemylife plus n is loaded (for example enemylife3 when n is
    /// 3), parented at that height and named enemyfile, so the next call finds it and replaces it.
    /// </summary>
    void EnemyLifeUpdate(int n)
    {
        if (transform.FindChild("enemyfile") != null)
        {
            LifePosition = transform.FindChild("enemyfile").transform.position.y;
            Destroy(gameObject.transform.FindChild("enemyfile").gameObject);
        }
        GameObject EnemyHP = (GameObject)Instantiate(Resources.Load("Prefabs/Enemy/enemylife" + n));
        EnemyHP.transform.parent = transform;
        Vector3 bVector = EnemyHP.transform.position;
        bVector.y = LifePosition;
        EnemyHP.transform.position = bVector;
        EnemyHP.name = "enemyfile";
    }
    /// <summary>
    /// Shrinks to 90% per step until x scale is 0.01 or less, 44 steps from 1.0, then destroys the
    /// object.
    /// </summary>
    IEnumerator Enemylost()
    {
        anime.Play("Enemy01_damage");
        audioSource.PlayOneShot(enemy_se02);
        Transform Texture = GetComponent<Transform>();
        while (Texture.localScale.x > 0.01f)
        {
            yield return new WaitForSeconds(0.01f);
            Texture.localScale *= 0.9f;
        }
        Destroy(gameObject);
    }
    /// <summary>
    /// Spawns deadeffect only if effect1 is unset, then shrinks x and y by 0.01 per step, about 100
    /// steps from 1.0, before destroying the object.
    /// </summary>
    IEnumerator EnemyBurst()
    {
        anime.Play("Enemy01_damage");
        //enemys attack effect
        if (!effect1)
        {
            effect1 = Instantiate(deadeffect) as GameObject;
            effect1.transform.position = transform.position;
            effect1.name = "Effect1";
        }
        Transform Texture = GetComponent<Transform>();
        while (Texture.localScale.x > 0.01f)
        {
            yield return new WaitForSeconds(0.01f);
            Texture.localScale -= new Vector3(0.01f, 0.01f);
        }
        Destroy(gameObject);
    }
    /// <summary>
    /// Cancels all tweens on this object, plays the hit sound, and moves back to EnemyStart in 0.5
    /// s. OnAddDamageEnd then starts a new approach through EnemysAttackEnd.
    /// </summary>
    public void AddDamage()
    {    
        audioSource.PlayOneShot(enemy_se01);
        anime.Play("Enemy01_damage");
        Debug.Log("alive");
        iTween.Stop(gameObject);
        iTween.MoveTo(gameObject, iTween.Hash("y", EnemyStart, "time", 0.5f, "oncomplete", "OnAddDamageEnd", "oncompleteparams", "Complete", "oncompletetarget", gameObject));
    
    }
    public void OnAddDamageEnd()
    {
        anime.Play("Enemy01");
        EnemysAttackEnd();
    }
}
