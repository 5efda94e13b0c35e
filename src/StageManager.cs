/*
 * Holds stage data and event text for the map screen in static fields. At start it loads the
 * bundled "stagedata" text into stagelines and puts a CloseMapNode in place of MapNode4. The
 * coroutines run in a chain: GetMapData downloads the map CSV and builds a map node and stage menu
 * per row. It then starts GetStageData, which downloads the stage CSV, replaces stagelines and
 * builds stage nodes. That in turn starts AssetBundleLoad. Each prefab copy is found and renamed
 * by its template child names right away.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StageManager : MonoBehaviour
{

    //csvのURLを入れる。
    public string mapcsvUrl;
    public string stagecsvUrl;

    /// <summary>
    /// Base address; the bundle name is appended directly, with no separator added.
    /// </summary>
    public string ABurl;

    /// <summary>
    /// These statics are shared by every instance and live apart from any one scene object.
    /// </summary>
    public static int eventflg;

    public static string eventtext = string.Empty;
    public static string newstext;

    public Text stagemanagertext;

    public static string[] stagelines;
    public static int AllStageNum;
    // Use this for initialization
    void Start()
    {

        TextAsset csvfile = Resources.Load("stagedata") as TextAsset;

        char[] delimiter = new char[]
        {
            '\n',
        };
        // Splits on '\n' only, so CRLF text leaves a trailing '\r' on each line.
        stagelines = csvfile.text.Split(delimiter);
        int BuyStage01 = DataManager.GetInt("buystage01");
        // Both branches replace MapNode4 in the same way; a value of 1 only adds the log line.
        if (BuyStage01 != 1)
        {
            Destroy(GameObject.Find("MapNode4"));
            GameObject obj = Instantiate(Resources.Load("Prefabs/mapselect/CloseMapNode")) as GameObject;
            obj.transform.SetParent(GameObject.Find("MapSelectMenuContent").transform);
        }
        else
        {
            Destroy(GameObject.Find("MapNode4"));
            GameObject obj = Instantiate(Resources.Load("Prefabs/mapselect/CloseMapNode")) as GameObject;
            obj.transform.SetParent(GameObject.Find("MapSelectMenuContent").transform);
            Debug.Log("map4 bought.");
        }
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void GetEventText()
    {
        Debug.Log("start getting event text");
        // Delegates to the EventManager component on the object named "EventManager".
        GameObject.Find("EventManager").GetComponent<EventManager>().GetEventText();

    }

    public static int ReturnEventFlg()
    {
        return eventflg;

    }

    public static string ReturnEventText()
    {
        return eventtext;

    }
    public static string ReturnNewsText()
    {
        return newstext;

    }
    public static void ChangeEventText(string tmptext)
    {
        eventtext = tmptext;
    }


    IEnumerator GetMapData()
    {
        Debug.Log("start getting map.csv");
        WWW www = new WWW(mapcsvUrl);
        // Yields until the download ends; a null error means success.
        yield return www;
        if (www.error == null)
        {
            Debug.Log(www.text);
            string tmp = www.text;

            // Turns literal backslash-n pairs into real newlines, so escaped text splits into rows
            // as well.
            tmp = tmp.Replace("\\n", "\n");

            //改行毎に分割
            char[] csvs = {
                '\n',
        };
            string[] lines = tmp.Split(csvs);
            Debug.Log(lines.Length);
            // Every line, the first included, is parsed as a row. A row needs a map number, name,
            // map sprite and stage-view sprite.
            for (int i = 0; i < lines.Length; i++)
            {
                // 一行のデータをカンマ毎に分割
                string[] list = lines[i].Split(',');
                int mapno = int.Parse(list[0]);
                string mapname = list[1];
                string map_sprite = list[2];
                string stageview_sprite = list[3];

                GameObject obj = Instantiate(Resources.Load("Prefabs/mapselect/MapNode")) as GameObject;
                obj.transform.SetParent(GameObject.Find("MapSelectMenuContent").transform);
                // The copy's children still carry template names such as Map00. Renaming them now
                // keeps the next iteration's Find from landing on this copy.
                obj.name = "MapNode" + mapno;
                GameObject.Find("Map00_name").name = "Map" + mapno + "_name";
                GameObject.Find("Map00").name = "Map" + mapno;
                GameObject.Find("MapFlg0").name = "MapFlg" + mapno;
                GameObject.Find("Map00_name_text").name = "Map" + mapno + "_name_text";
                GameObject.Find("Map" + mapno).GetComponent<MapSelect>().MapNum = mapno;
                // ThisNum is fixed at 2, so picking any of these maps slides MapSelectMenu2 away.
                GameObject.Find("Map" + mapno).GetComponent<MapSelect>().ThisNum = 2;
                GameObject.Find("Map" + mapno + "_name_text").GetComponent<Text>().text = mapname;

                GameObject StageSelectMenuTmp = Instantiate(Resources.Load("Prefabs/mapselect/StageSelectMenuTmp")) as GameObject;
                StageSelectMenuTmp.name = "StageSelectMenu" + mapno;
                GameObject.Find("StageSelectMenuContentTmp").name = "StageSelectMenuContent" + mapno;
                GameObject.Find("StageViewTmp").name = "StageView" + mapno;
                GameObject.Find("StageTmp").name = "Stage" + mapno;
                GameObject.Find("StageTmp_name").name = "Stage" + mapno + "_name";
                GameObject.Find("backTmp").name = "back" + mapno;
                GameObject.Find("StageTmp_name_text").name = "Stage" + mapno + "_name_text";
                GameObject.Find("back" + mapno).GetComponent<StageSelectBack>().MapNum = mapno;
                GameObject.Find("back" + mapno).GetComponent<StageSelectBack>().PlanetNum = 2;
                GameObject.Find("Stage" + mapno + "_name_text").GetComponent<Text>().text = mapname;
            }
            stagemanagertext.text = "StageData Loading";
            // Stage data is fetched only after the map rows succeed.
            StartCoroutine("GetStageData");
        }
        else
        {
            Debug.Log(www.error);
        }
    }
    IEnumerator GetStageData()
    {
        Debug.Log("start getting map.csv");
        WWW www = new WWW(stagecsvUrl);
        yield return www;
        if (www.error == null)
        {
            Debug.Log(www.text);
            string tmp = www.text;

            tmp = tmp.Replace("\\n", "\n");

            //改行毎に分割
            char[] csvs = {
                '\n',
        };
            stagelines = tmp.Split(csvs);
            Debug.Log("stagelines" + stagelines.Length);
            // Row 0 and the final line are skipped. For example, a header, 10 rows and a trailing
            // empty line give 12 lines and AllStageNum 10.
            AllStageNum = stagelines.Length - 2;
            for (int i = 1; i < stagelines.Length - 1; i++)
            {
                // 一行のデータをカンマ毎に分割
                string[] list = stagelines[i].Split(',');
                int mapno = int.Parse(list[0]);
                int stageno = int.Parse(list[1]);
                int stagediff = int.Parse(list[2]);
                int viewflg = int.Parse(list[3]);
                int stagenum = int.Parse(list[4]);

                // Only maps numbered 5 or higher with viewflg 1 get a node, and only when
                // GetMapData has already built that map's content object.
                if (mapno >= 5 && viewflg == 1)
                {
                    if (GameObject.Find("StageSelectMenuContent" + mapno))
                    {

                        GameObject stagenode = Instantiate(Resources.Load("Prefabs/mapselect/StageNode")) as GameObject;
                        stagenode.transform.SetParent(GameObject.Find("StageSelectMenuContent" + mapno).transform);
                        stagenode.name = "StageNode" + stageno;
                        GameObject.Find("StageNodeTmp").name = "Stage" + stageno;
                        // myNum carries the stage id and StageNum carries the map number.
                        GameObject.Find("Stage" + stageno).GetComponent<StageSelect>().myNum = stageno;
                        GameObject.Find("Stage" + stageno).GetComponent<StageSelect>().StageNum = mapno;
                        GameObject.Find("StageNodeTmp_name").name = "Stage" + stageno + "_name";
                        GameObject.Find("StageNodeTmp_num").name = "Stage" + stageno + "_num";
                        // The displayed number comes from the fifth column, not from the stage id.
                        GameObject.Find("Stage" + stageno + "_num").GetComponent<Text>().text = "" + stagenum;
                        GameObject.Find("scoreNodeTmp").name = "score" + stageno;
                        GameObject.Find("StageNodeTmp_flg").name = "Stage" + stageno + "_flg";
                        GameObject.Find("Stage" + stageno + "_flg").GetComponent<StageClearFlgCheck>().StageNum = stageno;
                        GameObject.Find("StageDiffTmp").name = "StageDiff" + stageno;
                        GameObject.Find("trophyNodeTmp").name = "trophy" + stageno;
                    }
                    else
                    {
                        Debug.Log("not fond StageSelectMenuContent" + mapno);
                    }
                }
            }
            stagemanagertext.text = "";
        }
        else
        {
            Debug.Log(www.error);
        }
        // Runs after either outcome. The same string is both the URL suffix and the asset name
        // requested from the bundle.
        StartCoroutine("AssetBundleLoad", "stage0401#enemy11#enemy10");
    }

    IEnumerator AssetBundleLoad(string ABname)
    {

        Debug.Log("ABstart");

        string ABurl2 = ABurl + ABname;

        // Waits each frame until Unity's cache can be used.
        while (!Caching.ready)
            yield return null;

        // キャッシュからもしくはダウンロードしてAssetBundleを読み込む
        using (WWW www = WWW.LoadFromCacheOrDownload(ABurl2, 1))
        {
            // ダウンロードが終わるまで待つ
            yield return www;

            // AssetBundleを取得する
            AssetBundle bundle = www.assetBundle;

            // AssetBundleからモデルを取得する
            AssetBundleRequest request = bundle.LoadAssetAsync(ABname, typeof(GameObject));

            // モデルの読み込みが終わるまで待つ
            yield return request;

            GameObject obj = request.asset as GameObject;

            // アンロードする
            bundle.Unload(false);
        }

    }

}
