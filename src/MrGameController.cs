/*
 * Runs the level flow. Awake fits the camera to the screen aspect and loads the JSON save from the
 * persistent data path, or creates and writes a fresh one. LoadLevelById then instantiates a level
 * prefab, gives it its bullet counts, updates the UI and background, and records the id. NextLevel
 * reloads currentLevelId and wraps to 1 past the last prefab, while SuccessLevel stops play and
 * shows the result panel. The static mrSave and currentLevelId are shared with other classes.
 */
using DALVANIX.MyBoyLogic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public class MrGameController : MonoBehaviour
{
    public static MrGameController Instance;

    private MrUIManager mrUIMng;

    /// <summary>
    /// Fetched from MrUIManager.Instance on first use, so this Awake does not depend on MrUIManager
    /// having set Instance yet.
    /// </summary>
    public MrUIManager MrUIMng
    {
        get
        {
            if (mrUIMng == null)
            {
                mrUIMng = MrUIManager.Instance;
            }
            return mrUIMng;
        }
    }
    /// <summary>
    /// Index id - 1 holds the prefab for level id; totalBulletNum and goldBulletNum are read at
    /// that same index.
    /// </summary>
    public GameObject[] LevelObjs;

    public Sprite[] bgSprites;

    public GameObject currentLevelObj;
    public MrLevel currentMrLevel;

    public Camera mainCam;

    public static bool isStart = false;

    public bool ISTEST = false;

    public Vector3 initPos;

    public float UIScreenHeight;
    public static MrSave mrSave;//新 对数据的管理

    public int totalChapterNum;//记录总章节数

    public int[] totalBulletNum;//记录总子弹数
    public int[] goldBulletNum;//记录金色子弹数

    private void Awake()
    {
        Instance = this;

        //根据屏幕比例更改游戏的分辨率
        float currentSS = Screen.width * 1.00f / Screen.height;

        float css = mainCam.orthographicSize;

        // Scales by the 9:16 design ratio over the actual ratio. On a 0.5 screen a size of 10
        // becomes 11.25, and the visible width 11.25 × 0.5 matches the design's 10 × 0.5625.
        mainCam.orthographicSize = css * (0.5625f / currentSS);

        //根据设计UI的大小 变换的屏幕比例比例更改
        UIScreenHeight = 0.5625f / currentSS * 1920;

        //检测游戏已有数据
        if (File.Exists(Application.persistentDataPath + "/gamesave.txt"))
        {
            //Load saved game   数据序列化
            string json = File.ReadAllText(Application.persistentDataPath + "/gamesave.txt");
            mrSave = JsonConvert.DeserializeObject<MrSave>(json);
        }
        else//进行数据初始化  
        {
            mrSave = new MrSave();
            mrSave.DefaultNormalLevelDataInit(totalChapterNum);

            //基本数据初始化
            mrSave.totalLevelNum = totalChapterNum * 16;

            //记录总碰撞关数到达数 ， 默认为0
            mrSave.arriveLevelNum = 0;

            mrSave.totalStars = 0;

            mrSave.currentLevelId = 1;//从第一关开始 
            mrSave.coinNum = 0;//初始拥有的金币
            // Seven skins, of which only the first is owned and selected.
            mrSave.skinState = new int[7] { 1, 0, 0, 0, 0, 0, 0 };
            mrSave.currentSkinIndex = 0;
            Debug.Log("++++");

            //保存游戏
            SaveGameData();
        }
    }

    // Use this for initialization
    void Start()
    {
        // Copies the saved level into the static currentLevelId that LoadLevelById and NextLevel
        // read.
        currentLevelId = mrSave.currentLevelId;
        MrAudioManager.Instance.PlayBGM();
    }

    public void ClearAsset()
    {
        if (currentLevelObj != null)
        {
            Destroy(currentLevelObj);
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }

    public static int currentLevelId = 1;

    /// <summary>
    /// 根据ID 选择对应关卡
    /// </summary>
    public void LoadLevelById(int id)
    {
        // The previous level is destroyed and unused assets are released before the new prefab is
        // created.
        if (currentLevelObj != null)
        {
            Destroy(currentLevelObj);
            Resources.UnloadUnusedAssets();//释放掉当前关卡图片资源
            System.GC.Collect();
        }

        // An id past the prefab count only logs, and by then the previous level has already been
        // destroyed.
        if (id - 1 < LevelObjs.Length)
        {
            //加载对应关卡
            currentLevelObj = Instantiate(LevelObjs[id - 1]);
            currentMrLevel = currentLevelObj.GetComponent<MrLevel>();
            currentMrLevel.totalBullets = totalBulletNum[id - 1];
            currentMrLevel.glodBullets = goldBulletNum[id - 1];

            //管理UI
            MrUIMng.mrGamePanel.UpdateBulletInfo(totalBulletNum[id - 1], goldBulletNum[id - 1]);


            //加载章节对应背景 每章包含16关
            int chapterNum = id % 16 > 0 ? (id / 16) + 1 : id / 16;

            int convertNum;
            // A chapter beyond totalChapterNum falls back to background sprite 0.
            if (chapterNum <= totalChapterNum)
            {
                convertNum = chapterNum - 1;//从第一个章节开始，依次更换
            }
            else
            {
                convertNum = 0;//超过背景设置数量则 不变
            }
            Debug.Log("关卡id:" + id);
            MrUIMng.mrBgControl.ConvertUIPos(currentMrLevel.bgTarget, bgSprites[convertNum]);


            currentLevelId = id;

            // The event id is "Level", then the id, then "B"; level 5 gives "Level5B".
            MrAdManager.Event("Level" + id + "B", "火柴人先生第" + id + "关", "火柴人先生第" + id + "关");
        }
        else
        {
            Debug.Log("全部通关");
        }
    }

    /// <summary>
    /// 迭代游戏关卡
    /// </summary>
    public void NextLevel()
    {
        // Does not increment currentLevelId; it reloads whatever value it holds, and it updates
        // mrSave.currentLevelId without writing the file.
        if (currentLevelId - 1 < LevelObjs.Length)
        {
            Debug.Log("当前关卡Id:" + currentLevelId);
            mrSave.currentLevelId = currentLevelId;
            LoadLevelById(currentLevelId);
        }
        else
        {
            Debug.Log("全部通关");
            //当通关后回到第一关
            currentLevelId = 1;
            mrSave.currentLevelId = currentLevelId;
            LoadLevelById(currentLevelId);
        }
    }

    /// <summary>
    /// 游戏通关后的操作
    /// </summary>
    public void SuccessLevel()
    {
        // Clears the static isStart flag before the result panel is shown.
        isStart = false;

        MrUIMng.mrResultPanel.Display();
    }

    public void SaveGameData()
    {
        // Overwrites the whole save file with the serialized mrSave.
        File.WriteAllText(Application.persistentDataPath + "/gamesave.txt", JsonConvert.SerializeObject(mrSave));

        Debug.Log("保存数据");
    }



    //加载本来的越狱场景
    public void LoadYueYuScene()
    {
        // Sends an analytics event, starts loading MainGameScene, and seeds selectedLevel from the
        // "unLockedLevel" key, which defaults to 1.
        TJGsa.Param param = new TJGsa.Param();
        param.id = "new_start_gameA";
        param.dic.Add("启动火柴人越狱", "启动火柴人越狱");
        TJGsa.Event(param);

        LoadingUIForm.ins.PlayLoadingSceneByName("MainGameScene");
        LevelSelectController.selectedLevel = PlayerPrefs.GetInt("unLockedLevel", 1);
    }
}
