/*
 * Builds and extends the column of pads the player hops along, all parented under this object. On
 * the GameInit event the map is cleared and seeded with three pads, or in guide mode with the five
 * fixed guidePosts; after that, Update adds pads whenever the newest one is less than 10 units
 * above the player. CreatePost is the only place pads are instantiated, and it records the newest
 * pad in prePost, which CreateRandomPost reads to place the next one. index counts the pads made
 * and drives type weights, shrinking size and move speed.
 */
using UnityEngine;

public class MapManger : MonoBehaviour
{
    public PostBase[] postBasePres;

    PostBase tmpPost;

    PostBase prePost;


    int index = 0;

    public Transform player;

    Transform mapContent;

    public Theme mapTheme;

    public static MapManger Instance;

    int type;

    private Vector3 initPos = Vector3.down * 2f;

    float postOffsetY = 4;
    float postOffsetY_f = 0.5f;
    float baseModeRange = 0.8f;
    float coinModeRange = 1.5f;

    /// <summary>
    /// Fixed pad positions for guide mode; PlayerCtrl aims at the entry after the current guide
    /// step.
    /// </summary>
    public Vector3[] guidePosts = new Vector3[]
    {
        new Vector3(0,-2,0),
        new Vector3(0,3.2f,0),
        new Vector3(1.45f,7.76f,0),
        new Vector3(-0.11f,12.06f,0),
        new Vector3(-0.11f,17f,0),

    };

    private void Awake()
    {
        Instance = this;

        mapContent = transform;

    }

    private void OnEnable()
    {
        GameEventMgr.GameInit += GameInit;
    }

    private void OnDisable()
    {
        GameEventMgr.GameInit -= GameInit;
    }


    private void GameInit()
    {
        ClearMap();
        if(GlobalData.Instance.levelType==LevelType.Base)
        {
            Init();
        }else if(GlobalData.Instance.levelType == LevelType.Coin)
        {
            CoinLevelInit();
        }
    }
    private void GameStart() {}
    private void GameOver() {}

    void Start()
    {



    }

    void Update()
    {
        if (GlobalData.Instance.isGuideMode)
        {
            return;
        }

        if (prePost.transform.position.y < player.position.y + 10)
        {
            //生成随机类型的荷叶
             if(GlobalData.Instance.levelType == LevelType.Base)
            {
                type = GetPostType(index);
            }else
            {
                // Random.Range with ints excludes the upper bound, so this rolls 0, 1 or 2: one
                // time in three type 2, otherwise type 1.
                type = Random.Range(0, 3) == 0 ? 2 : 1;
            }


            // Types 4 to 6 are raft types that carry a move direction; type 4 spawns two pads, the
            // first moving left and right and the second with a random direction from 2 to 4.
            if (type < 4)
            {
                CreateRandomPost(type);
            }
            else if (type == 4)
            {
                CreateRandomPost(type, (int)PostRaft.MoveDirection.leftRight);
                // This second pad is placed relative to the first one, since CreatePost has
                // already made that one prePost.
                CreateRandomPost(type, Random.Range(2, 5));
            }
            else if (type == 5)
            {
                CreateRandomPost(type, Random.Range(1,5));
            }
            else if (type == 6)
            {
                // Type 6 always circles.
                CreateRandomPost(type, (int)PostRaft.MoveDirection.circular);
            }
        }

    }

    public void Init()
    {
        index = 0;

        mapTheme = (Theme)Random.Range(0, System.Enum.GetNames(typeof(Theme)).Length);
        BGMove.Instance.ChangeTheme(mapTheme);

        if (GlobalData.Instance.isGuideMode)
        {
            mapTheme = Theme.Grass;
            BGMove.Instance.ChangeTheme(mapTheme);
            CreateGuidePost();
        }
        else
        {
            //创建出第一个固定位置的荷叶
            for (int i = 0; i < 3; i++)
            {
                if (i == 0)
                {
                    CreatePost(0, initPos);
                    // CreatePost does not advance index, so the fixed first pad is counted here
                    // and the following pads' weights start at index 1.
                    index++;
                }
                else
                {
                    int type = GetPostType(index);
                    CreateRandomPost(type);
                }
            }
        }
  
    }

    /// <summary>
    /// 金币模式的初始化
    /// </summary>
    public void CoinLevelInit()
    {
        ClearMap();
        index = 0;

        for (int i = 0; i < 3; i++)
        {
            if (i == 0)
            {
                PostBase p = CreatePost(1, initPos);
                p.GetComponent<PostAniPlay>().SetOff();

                index++;
            }
            else
            {
                //金币模式 2：1±
                int type = Random.Range(0, 3) == 0 ? 2 : 1;
                CreateRandomPost(type);
            }
        }
    }

    #region 随机生成逻辑

    /// <summary>
    /// Weighted pick of a pad type. Each positive weight in the level data takes the half-open
    /// interval after the previous ones, and the type whose interval holds the roll wins. For
    /// weights {0.5, 0, 0.3, 0.2} and a roll of 0.6, type 0 covers [0, 0.5), type 1 is skipped, and
    /// type 2 covers [0.5, 0.8) and is returned. A roll past the summed weights falls back to type
    /// 0.
    /// </summary>
    int GetPostType(int postIndex)
    {
        float roll = Random.Range(0f, 1f);

        float total = 0;

  
        float[] mapData = GlobalData.Instance.GetMapData(postIndex);
        for (int i = 0; i < mapData.Length; i++)
        {
            if(mapData[i] > 0)
            {
                randomKey key = new randomKey();
                key.start = total;
                key.weight = mapData[i];
                total += mapData[i];

                if (key.Contains(roll))
                {
                    return i;
                }
            }
           
        }

        return 0;
    }

    void CreateGuidePost()
    {
        CreatePost(0, guidePosts[0]);
        CreatePost(0, guidePosts[1]);
        CreatePost(0, guidePosts[2]);
        CreatePost(0, guidePosts[3]);
        CreatePost(1, guidePosts[4]);

    }

    void CreateRandomPost(int type = -1, int moveType = -1)
    {
        Vector3 pos = Vector3.zero;

        if (type == 4 ||type==5 ||type==6)
        {
            // Rafts keep the previous pad's x and sit 3.8 to 4.2 units higher, a narrower gap than
            // other pads.
            pos = Vector3.up * (prePost.transform.position.y + Random.Range(postOffsetY - 0.2f, postOffsetY + 0.2f))
                + Vector3.right * prePost.transform.position.x;

        }
        else if (GlobalData.Instance.levelType == LevelType.Base)
        {
            // Other pads rise 3.5 to 4.5 units and take a fresh x within ±0.8 in base levels or
            // ±1.5 in coin levels.
            pos = Vector3.up * (prePost.transform.position.y + Random.Range(postOffsetY - postOffsetY_f, postOffsetY + postOffsetY_f))
                + Vector3.right * Random.Range(-baseModeRange, baseModeRange);
        }
        else if (GlobalData.Instance.levelType == LevelType.Coin)
        {
            pos = Vector3.up * (prePost.transform.position.y + Random.Range(postOffsetY - postOffsetY_f, postOffsetY + postOffsetY_f))
                + Vector3.right * Random.Range(-coinModeRange, coinModeRange);
        }
     
 

        CreatePost(type, pos);
        // prePost is now the pad just created, so the move direction goes to it; moveType is cast
        // straight to the enum.
        if (prePost.type == PostBase.PostType.Raft
            || prePost.type == PostBase.PostType.RaftTimed)
        {
            prePost.GetComponent<PostRaft>().moveDirction = (PostRaft.MoveDirection)moveType;
        }
        index++;

        // After the tenth pad, each new pad has a one in five chance of spawning this effect.
        if(index> 10 && Random.Range(0, 5) == 0)
        {
            EffectMgr.Instance.CreateYuEffect();
        }

        CreateFloat(prePost.transform);

    }

    void CreateFloat(Transform trans)
    {
        Vector3 pos  = Vector3.zero;
        // Half of the pads get a floating decoration, 1.6 to 2.4 units to the left or right,
        // within 1.2 units up or down, and 0.1 further along z.
        if (Random.Range(0, 2) == 0)
        {
            if(Random.Range(0, 2) == 0)
            {
                pos = trans.position + new Vector3(-Random.Range(1.6f, 2.4f), Random.Range(-1.2f, 1.2f), 0.1f);
            }
            else
            {
                pos = trans.position + new Vector3( Random.Range(1.6f, 2.4f), Random.Range(-1.2f, 1.2f), 0.1f);
            }
            EffectMgr.Instance.CreateFloatEffect(pos);
        }
    }
    #endregion

    public void ClearMap()
    {
        for (int i = 0; i < mapContent.childCount; i++)
        {
            Destroy(mapContent.GetChild(i).gameObject);
        }
    }

    private PostBase CreatePost(int type, Vector3 pos)
    {
        tmpPost = Instantiate(postBasePres[type]);
        tmpPost.transform.SetParent(mapContent);
        tmpPost.transform.localPosition = pos;
        // The size cap shrinks by 0.0066 per pad down to a floor of 0.5, and the pad takes a
        // random scale from 75% of the cap up to the cap. At index 30 the cap is 0.802, giving
        // 0.60 to 0.80; from index 76 on, the floor applies.
        float randomScale = 1 - index * 0.0066f;
        if(randomScale < 0.5f)
        {
            randomScale = 0.5f;
        }
        tmpPost.initScale = Random.Range(randomScale * 0.75f, randomScale);
        tmpPost.theme = mapTheme;
        tmpPost.moveSpeed = GetSpeed(index);
        tmpPost.GetComponent<PostAniPlay>().SetSkin(mapTheme, type);



        // In guide mode every pad above y = 0 is enlarged to 1.25, which leaves only the starting
        // pad at its random size.
        if (GlobalData.Instance.isGuideMode && pos.y > 0)
        {
            tmpPost.initScale = 1.25f;
        }

        prePost = tmpPost;

        return tmpPost;
    }

    /// <summary>
    /// Pad move speed is the reciprocal of a base value that steps down as index grows; the bounds
    /// are inclusive, so index 5 gives about 0.67 and index 20 about 1.11.
    /// </summary>
    float GetSpeed(int index)
    {
        //难度曲线优化
        if (index <= 5)
        {
            return 1 / 1.5f;
        }
        else if (index <= 18)
        {
            return 1 / 1.2f;
        }
        else if (index <= 25)
        {
            return 1 / 0.9f;
        }
        else if (index <= 40)
        {
            return 1 / 0.6f;
        }
        else
        {
            return 1 / 0.4f;
        }
    }


    class randomKey
    {
        public float start;
        public float weight;
        public bool Contains(float value)
        {
            if (value >= start && value < start + weight)
            {
                return true;
            }
            return false;
        }
    }
}
