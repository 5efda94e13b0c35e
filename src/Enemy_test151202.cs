/*
 * Moves an enemy from height EnemyStart to EnemyEnd over EnemySpeed seconds, attacks on arrival,
 * and animates the enemy's HP number (E_Hp) and life slider. Update advances the approach only
 * while GameManager reports enemy HP above zero and its time flag is set. enemysattackflg lets
 * each approach fire one attack, and EnemysAttackEnd or EnemysAttackEndB sets it again. The
 * ChangeHp1 to ChangeHp4b methods call GameManager.StartPoseMenu and chain iTween callbacks that
 * end in TimeFlgOk, which calls EndPoseMenu. ChangeHp3 and ChangeHp3b go through their End step to
 * ChangeHp4 or ChangeHp4b. Death runs EnemyDeath, then the Enemylost coroutine, which shrinks the
 * object or flies it off before destroying it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Enemy_test151202 : MonoBehaviour {
    /// <summary>
    /// Seconds spent on the current approach; Update divides it by EnemySpeed to get the
    /// interpolation fraction, and each attack or knockback sets it back to 0.
    /// </summary>
    private float CountTime = 0;

    public TextMesh enemyHp; //targetのTextMeshオブジェクトをインスペクタから入れる。
    //格納用変数を用意
    public bool deathflg;
    /// <summary>
    /// HP last shown by the ChangeHp methods and used as the start value of their count tweens;
    /// Update reads HP from GameManager into a local of the same name and leaves this field alone.
    /// </summary>
    public int nowhp; //HP初期値  
    public int EnemyLife;
    public float EnemyAt;
    public float EnemySpeed;
    public float EnemyStart;
    public float EnemyEnd;
    public int attacktype;
    /// <summary>
    /// Local position of E_Hp saved by ChangeHp3 and ChangeHp3b so that ChangeHp4 and ChangeHp4b
    /// can put the number back after its scale and shake tweens.
    /// </summary>
    private Vector3 hppos;
    
    public GameObject deadeffect;
    public GameObject damageeffect;
    public GameObject damageeffect2;
    public GameObject attackeffect;

    private Vector3 EnemyStartPosition;
    private Vector3 EnemyEndPosition;
    private Slider enemylife; // Slider変数を定義
    /// <summary>
    /// True while the enemy is approaching; it is cleared when the attack fires so that only one
    /// attack happens per approach.
    /// </summary>
    private bool enemysattackflg;
    public float LifePosition = 4.5f;
    private Animator anime;
    private GameObject effect1;

    // Use this for initialization
    void Start()
    {
        // The slider is found by name, so the scene must contain an object called EnemyLifebar
        // that has a Slider. The ValueTo below fills it from 0 to EnemyLife over half a second
        // through SetNowLife.
        enemylife = GameObject.Find("EnemyLifebar").GetComponent<Slider>();
        enemylife.maxValue = EnemyLife; //HPメーターを最大値で埋める
        //エネミーのhp表記
        iTween.ValueTo(gameObject, iTween.Hash("from", 0,
                                            "to", EnemyLife,
                                            "time", 0.5f,
                                            "onupdate", "SetNowLife"));
        
        enemysattackflg = true;
        // A boss starts halfway through its first approach: with EnemySpeed 4, CountTime starts at
        // 2, t is 0.5, and the first attack comes after 2 seconds.
        if(GameManager.bossflg == true)
        {
            CountTime = EnemySpeed/2;
            Debug.Log("boss"+CountTime);
        }else{
            CountTime = 0;
            Debug.Log("noboss");
        }
        // Only the y coordinate changes during the approach; x and z stay at 0.
        EnemyStartPosition = new Vector3(0, EnemyStart, 0);
        EnemyEndPosition = new Vector3(0, EnemyEnd, 0);
        
        anime = GetComponent<Animator>();
        // Sets the slider straight to EnemyLife, and the ValueTo tween started above writes its
        // own values through SetNowLife while it runs.
        EnemyLifeUpdate(EnemyLife);
    }
    // Update is called once per frame
    void Update()
    {
        // While the flag is off or HP is 0 or less, CountTime does not grow, so the approach
        // resumes from where it stopped.
        bool timeflg = GameManager.getTimeflg();
        int nowhp = GameManager.getEnemyHp();
        if (nowhp > 0 && timeflg == true)
        { 
            CountTime += Time.deltaTime;
            // Example: EnemySpeed 3 and CountTime 1.5 give t 0.5, which puts the enemy halfway.
            // Vector3.Lerp clamps t to the range 0 to 1.
            float t = CountTime / EnemySpeed;
            // Once CountTime passes EnemySpeed, the enemy snaps exactly to the end point and the
            // attack runs one time.
            if (CountTime > EnemySpeed && enemysattackflg == true)
            {
                enemysattackflg = false;
                transform.position = new Vector3(0, EnemyEnd, 0);
                // attacktype 1 picks the effect attack; any other value picks the plain attack.
                if (attacktype == 1)
                {
                    EnemysAttackB();
                }
                else
                {
                    EnemysAttack();
                }
            }
            else if (enemysattackflg == true)
            {
                // While the flag is false, Update does not set the position, so the iTween return
                // move controls the object.
                transform.position = Vector3.Lerp(EnemyStartPosition, EnemyEndPosition, t);
            }
        }
    }
    /// <summary>
    /// Applies EnemyAt through GameManager.AddDamage, then tweens back up to EnemyStart in 0.5 s.
    /// When that move completes, EnemysAttackEnd restarts the approach from t = 0.
    /// </summary>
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
    /// Also reached when the tweens in OnAddDamageEnd and KnockBack complete; it restarts the
    /// approach timer and allows the next attack.
    /// </summary>
    void EnemysAttackEnd()
    {
        CountTime = 0;
        enemysattackflg = true;
    }
    /// <summary>
    /// Pauses through StartPoseMenu, spawns attackeffect at the enemy under the name enemyateffect,
    /// and calls EnemysAttackEndB straight away, which removes that object by name and applies the
    /// damage.
    /// </summary>
    void EnemysAttackB()
    {
        Debug.Log("enemys attack b.");

        GameManager.StartPoseMenu();

        GameObject attack = Instantiate(attackeffect);
        attack.name = "enemyateffect";
        attack.transform.position = gameObject.transform.position; 
        float x = GameObject.Find("mychar").transform.position.x;
        float y = GameObject.Find("mychar").transform.position.y;
        EnemysAttackEndB();

    }
    void EnemysAttackEndB()
    {
        GameObject gameManager = GameObject.Find("GameManager");
        GameManager gm = gameManager.GetComponent(typeof(GameManager)) as GameManager;
        Destroy(GameObject.Find("enemyateffect"));
        gm.AddDamage(EnemyAt);

        // With the flag set again and CountTime at 0, Update's Lerp puts the enemy back at
        // EnemyStart on the next running frame, because no return tween is used here.
        enemysattackflg = true;
        CountTime = 0;
    }
    /// <summary>
    /// Spawns deadeffect where the enemy stands, then starts Enemylost by its string name.
    /// </summary>
    public void EnemyDeath()
    {
        //enemys point effect
        GameObject Effect1 = Instantiate(deadeffect);
        Effect1.transform.position = transform.position;
        Effect1.name = "Effect1";

        StartCoroutine("Enemylost");
    }
    /// <summary>
    /// When deathflg is set, destroying this object sends EnemyAt to GameManager.AddDamage one more
    /// time.
    /// </summary>
    void OnDestroy()
    {
        if (deathflg == true)
        {
            GameObject gameManager = GameObject.Find("GameManager");
            GameManager gm = gameManager.GetComponent(typeof(GameManager)) as GameManager;
            gm.AddDamage(EnemyAt);
        }
    }
    /// <summary>
    /// Writes n directly to the slider; Start passes EnemyLife to show full life.
    /// </summary>
    void EnemyLifeUpdate(int n)
    {
        Debug.Log("life" + EnemyLife + "/n" + n);
        enemylife.value = n; // Sliderに反映
    }

    /// <summary>
    /// iTween onupdate target for Start's ValueTo. It looks up the slider by name on every call,
    /// into a local that hides the field.
    /// </summary>
    private void SetNowLife(float n)
    {
        Slider enemylife = GameObject.Find("EnemyLifebar").GetComponent<Slider>();
        enemylife.value = n; // Sliderに反映
    }


    /// <summary>
    /// Changes the number at once, with no tween, sound or pause.
    /// </summary>
    public void ChangeHp0(int afterhp)
    {
        enemyHp.text = string.Empty + afterhp;
        nowhp = afterhp;
    }
    /// <summary>
    /// Pauses, plays a sound, shakes E_Hp for 0.5 s and ends the pause in TimeFlgOk. The shown
    /// number counts from the old nowhp to afterhp through SetNowHp. The tween hash already holds
    /// the old value, so updating nowhp right after does not change the count.
    /// </summary>
    public void ChangeHp1(int afterhp)
    {
        GameManager.StartPoseMenu();

        //SE再生
        SoundManager.Instance.PlaySE("SE09");
        //振動
        iTween.ShakePosition(GameObject.Find("E_Hp"), iTween.Hash(
                                                                        "x", 0.25f,
                                                                        "y", 0.25f,
                                                                        "time", 0.5f,
                                                                        "oncomplete", "TimeFlgOk",
                                                                        "oncompletetarget", gameObject));
        iTween.ValueTo(gameObject, iTween.Hash("from", nowhp,
                                            "to", afterhp,
                                            "time", 0.5f,
                                            "onupdate", "SetNowHp"));
        nowhp = afterhp;
    }
    /// <summary>
    /// Same count as ChangeHp1, but the enemy grows instead of shaking. ScaleAdd adds to the
    /// current scale, so each call leaves it 0.1 larger in x and y: 1.0, then 1.1, then 1.2.
    /// </summary>
    public void ChangeHp2(int afterhp)
    {
        GameManager.StartPoseMenu();

        SoundManager.Instance.PlaySE("SE12");
        iTween.ValueTo(gameObject, iTween.Hash("from", nowhp,
                                            "to", afterhp,
                                            "time", 0.5f,
                                            "onupdate", "SetNowHp"));
        iTween.ScaleAdd(gameObject, iTween.Hash("x", 0.1f, "y", 0.1f, "time", 0.5f,
                                                "oncomplete", "TimeFlgOk",
                                                "oncompletetarget", gameObject));
        nowhp = afterhp;
    }
    /// <summary>
    /// Saves the E_Hp position, snaps E_Hp to scale 0.05 in zero time, and passes afterhp through
    /// oncompleteparams to ChangeHp3End.
    /// </summary>
    public void ChangeHp3(int afterhp)
    {
        GameManager.StartPoseMenu();
        SoundManager.Instance.PlaySE("SE09");
        hppos = GameObject.Find("E_Hp").transform.localPosition;
        Debug.Log("hppos=" + hppos);
        iTween.ScaleTo(GameObject.Find("E_Hp"), iTween.Hash("x", 0.05f, "y", 0.05f, "time", 0.0f,
                                                            "oncomplete", "ChangeHp3End",
                                                            "oncompleteparams", afterhp,
                                                            "oncompletetarget", gameObject));
    }
    /// <summary>
    /// Shrinks E_Hp to nothing over 1 s and then calls ChangeHp4. Meanwhile the number counts down
    /// to 0 in 0.5 s, so it reads 0 until ChangeHp4 writes afterhp.
    /// </summary>
    public void ChangeHp3End(int afterhp)
    {
        iTween.ScaleTo(GameObject.Find("E_Hp"), iTween.Hash("x", 0.0f, "y", 0.0f, "time", 1,
                                                            "oncomplete", "ChangeHp4",
                                                            "oncompleteparams", afterhp,
                                                            "oncompletetarget", gameObject));
        iTween.ValueTo(gameObject, iTween.Hash("from", nowhp,
                                            "to", 0,
                                            "time", 0.5f,
                                            "onupdate", "SetNowHp"));
        nowhp = afterhp;
    }
    /// <summary>
    /// Starts the same way as ChangeHp3 with another sound and goes on to ChangeHp3bEnd. nowhp
    /// stays unchanged until ChangeHp4b.
    /// </summary>
    public void ChangeHp3b(int afterhp)
    {
        GameManager.StartPoseMenu();

        hppos = GameObject.Find("E_Hp").transform.localPosition;
        SoundManager.Instance.PlaySE("SE08");
        iTween.ScaleTo(GameObject.Find("E_Hp"), iTween.Hash("x", 0.05f, "y", 0.05f, "time", 0.0f,
                                                            "oncomplete", "ChangeHp3bEnd",
                                                            "oncompleteparams", afterhp,
                                                            "oncompletetarget", gameObject));
        Debug.Log("nowhp3=" + nowhp);
    }
    public void ChangeHp3bEnd(int afterhp)
    {
        Debug.Log("敵のHpを再設定しました");
        // The shake moves E_Hp; ChangeHp4b later puts it back at hppos.
        iTween.ShakePosition(GameObject.Find("E_Hp"), iTween.Hash(
                                                                        "x", 0.25f,
                                                                        "y", 0.25f,
                                                                        "time", 0.5f));
        
        iTween.ScaleTo(GameObject.Find("E_Hp"), iTween.Hash("x", 0.0f, "y", 0.0f, "time", 1,
                                                            "oncomplete", "ChangeHp4b",
                                                            "oncompleteparams", afterhp,
                                                            "oncompletetarget", gameObject));
        iTween.ValueTo(gameObject, iTween.Hash("from", nowhp,
                                            "to", 0,
                                            "time", 0.5f,
                                            "onupdate", "SetNowHp"));
        Debug.Log("nowhp3end=" + nowhp);
    }
    /// <summary>
    /// Last step of the ChangeHp3 chain: spawns damageeffect at the object named enemy, grows E_Hp
    /// back to 0.05 over 0.5 s, then ends the pause in TimeFlgOk. It also restores the saved
    /// position and shows afterhp directly.
    /// </summary>
    public void ChangeHp4(int afterhp)
    {
        SoundManager.Instance.PlaySE("SE10");
        GameObject Effect1 = Instantiate(damageeffect);
        Effect1.transform.position = GameObject.Find("enemy").transform.position;
        Debug.Log(hppos);
        iTween.ScaleTo(GameObject.Find("E_Hp"), iTween.Hash("x", 0.05f, "y", 0.05f, "time", 0.5f,
                                                            "oncomplete", "TimeFlgOk",
                                                            "oncompletetarget", gameObject));

        GameObject.Find("E_Hp").transform.localPosition = hppos;
        enemyHp.text = string.Empty + afterhp;
        nowhp = afterhp;
    }
    /// <summary>
    /// Same as ChangeHp4 with damageeffect2, and it ends the ChangeHp3b chain.
    /// </summary>
    public void ChangeHp4b(int afterhp)
    {
        SoundManager.Instance.PlaySE("SE10");
        GameObject Effect1 = Instantiate(damageeffect2);
        Effect1.transform.position = GameObject.Find("enemy").transform.position;
        Debug.Log(hppos);
        iTween.ScaleTo(GameObject.Find("E_Hp"), iTween.Hash("x", 0.05f, "y", 0.05f, "time", 0.5f,
                                                            "oncomplete", "TimeFlgOk",
                                                            "oncompletetarget", gameObject));

        GameObject.Find("E_Hp").transform.localPosition = hppos;
        enemyHp.text = string.Empty + afterhp;
        nowhp = afterhp;
    }
    private void SetNowHp(float n)
    {
        // Truncates the tweened float for display: 7.6 shows as 7.
        enemyHp.text = string.Empty + (int)n;
    }
    private void TimeFlgOk()
    {
        // Used as the oncomplete target of the HP tweens to end the pause started by
        // StartPoseMenu.
        GameManager.EndPoseMenu();
    }

    /// <summary>
    /// A regular enemy shrinks to 90% about every 0.01 s, or at least once per frame, until x scale
    /// is 0.01 or less. From 1.0 that takes 44 steps, because 0.9^44 is about 0.0097. A boss
    /// instead triggers an explosion and music changes and flies off.
    /// </summary>
    IEnumerator Enemylost()
    {
        anime.Play("Enemy01_damage");
        if (GameManager.bossflg == false)
        {
            SoundManager.Instance.PlaySE("SE18");
            Debug.Log("zako death1");

            while (transform.localScale.x > 0.01f)
            {
                yield return new WaitForSeconds(0.01f);
                transform.localScale *= 0.9f;
            }

            Destroy(gameObject);
        }
        else
        {
            SoundManager.Instance.PlaySE("SE08");
            Instantiate(Resources.Load("Prefabs/explosion3"));

            SoundManager.Instance.StopBGMFade();
            SoundManager.Instance.PlaySE("SE27");
            GameManager.BossFlgFalse();
            Debug.Log("boss death1");
            // The int overload of Random.Range excludes the maximum, so x is -2, -1, 0 or 1. The
            // object is destroyed in EnemyLostEnd when the 3 s move completes.
            iTween.MoveTo(gameObject, iTween.Hash("x", UnityEngine.Random.Range(-2, 2), "y", 7, "time", 3, "easetype", iTween.EaseType.easeInCubic, "oncomplete", "EnemyLostEnd", "oncompletetarget", gameObject));
        }

    }
    void EnemyLostEnd()
    {
        Destroy(gameObject);
    }
    /// <summary>
    /// Spawns deadeffect only if effect1 is not already set. A regular enemy then shrinks linearly
    /// by 0.01 in x and y per step, about 100 steps from scale 1, and z is left alone. After that
    /// the object is destroyed.
    /// </summary>
    IEnumerator EnemyBurst()
    {
        anime.Play("Enemy01_damage");
        //enemys attack effect
        if (!effect1)
        {
            effect1 = Instantiate(deadeffect);
            effect1.transform.position = transform.position;
            effect1.name = "Effect1";
        }
        bool bossflg = GameManager.bossflg;
        Transform trans = GetComponent<Transform>();
        if (bossflg == false)
        {
            Debug.Log("zako death");

            while (trans.localScale.x > 0.01f)
            {
                yield return new WaitForSeconds(0.01f);
                trans.localScale -= new Vector3(0.01f, 0.01f);
            }
        }
        else
        {
            Debug.Log("boss death");
            iTween.MoveTo(gameObject, iTween.Hash("y", 5, "time", 3.5f));
        }
        Destroy(gameObject);
    }
    /// <summary>
    /// Hit reaction. iTween.Stop cancels every tween running on this object along with its
    /// callbacks. The punch and the 0.5 s move back to EnemyStart follow, and the move ends in
    /// OnAddDamageEnd.
    /// </summary>
    public void AddDamage()
    {
        anime.Play("Enemy01_damage");
        Debug.Log("alive");
        iTween.Stop(gameObject);
        iTween.PunchScale(gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 1.0f));
        iTween.MoveTo(gameObject, iTween.Hash("y", EnemyStart, "time", 0.5f, "oncomplete", "OnAddDamageEnd", "oncompleteparams", "Complete", "oncompletetarget", gameObject));

    }
    /// <summary>
    /// Returns to the idle animation and restarts the approach through EnemysAttackEnd.
    /// </summary>
    public void OnAddDamageEnd()
    {
        anime.Play("Enemy01");
        EnemysAttackEnd();
    }
    /// <summary>
    /// Zeroes CountTime, moves back to EnemyStart in 0.5 s, and EnemysAttackEnd zeroes it again and
    /// allows the next attack on arrival.
    /// </summary>
    public void KnockBack()
    {
        CountTime = 0;
        anime.Play("Enemy01");
        iTween.MoveTo(gameObject, iTween.Hash("y", EnemyStart, "time", 0.5f, "oncomplete", "EnemysAttackEnd", "oncompletetarget", gameObject));
    }
}
