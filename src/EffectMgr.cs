/*
 * Spawns short-lived effect prefabs under this object, at given positions or near the player, and
 * runs a bird-spawning loop tied to game start and end. Other code reaches it through the static
 * Instance set in Awake, so calls must come after this object has awoken. While enabled, its
 * GameStart and GameOver handlers are hooked to GameEventMgr, so the loop runs only between those
 * two events. Effects that follow the player get the player Transform passed to their own
 * component right after instantiation.
 */
using UnityEngine;
using System.Collections;

public class EffectMgr : MonoBehaviour
{
    public GameObject effectCoinPre;
    public GameObject effectBaozhaPre;
    public GameObject effectShuiPre;
    public GameObject effectXingPre;
    public GameObject effectYanPre;

    public GameObject effectBridPre;
    public GameObject effectYuPre;
    public GameObject effectFloatPre;

    public Transform player;

    /// <summary>
    /// Holds the last EffectMgr to run Awake; a second instance would replace the first here.
    /// </summary>
    public static EffectMgr Instance;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        GameEventMgr.GameStart += GameStart;
        GameEventMgr.GameOver += GameOver;
    }

    void OnDisable()
    {
        GameEventMgr.GameStart -= GameStart;
        GameEventMgr.GameOver -= GameOver;
    }

    public void CreateCoinEffect(Vector3 pos)
    {
        // The z of -0.2 here, 0 for the Baozha effect and 0.1 for the Shui effect gives each
        // effect kind a fixed depth whatever the z of pos.
        var coinEffect = Object.Instantiate(effectCoinPre);
        coinEffect.transform.SetParent(transform);
        coinEffect.transform.position = new Vector3(pos.x, pos.y, -0.2f);
    }

    public void CreateCoinEffect5(Vector3 pos)
    {
        StartCoroutine(createCoinEffect5(pos));
    }
    /// <summary>
    /// Spawns five coin effects at the same spot, 0.2 seconds apart, so the last appears 0.8
    /// seconds after the first.
    /// </summary>
    IEnumerator createCoinEffect5(Vector3 pos)
    {
        for (int i = 0; i < 5; i++)
        {
            var coinEffectTmp = Object.Instantiate(effectCoinPre);
            coinEffectTmp.transform.SetParent(transform);
            coinEffectTmp.transform.position = new Vector3(pos.x, pos.y, -0.2f);
            yield return new WaitForSeconds(0.2f);
        }
    }
    public void CreateBaozhaEffect(Vector3 pos)
    {
        var coinEffect = Object.Instantiate(effectBaozhaPre);
        coinEffect.transform.SetParent(transform);
        coinEffect.transform.position = new Vector3(pos.x, pos.y, 0.0f);
    }

    public void CreateShuiEffect(Vector3 pos)
    {
        var coinEffect = Object.Instantiate(effectShuiPre);
        coinEffect.transform.SetParent(transform);
        coinEffect.transform.position = new Vector3(pos.x, pos.y, 0.1f);
    }

    public void CreateXingEffect(Vector3 pos)
    {
        var coinEffect = Object.Instantiate(effectXingPre);
        coinEffect.transform.SetParent(transform);
        coinEffect.transform.position = new Vector3(pos.x, pos.y, -0.2f);
    }

    public void CreateYanEffect(Vector3 pos)
    {
        var coinEffect = Object.Instantiate(effectYanPre);
        coinEffect.transform.SetParent(transform);
        coinEffect.transform.position = new Vector3(pos.x, pos.y, -0.2f);
    }

    void GameStart()
    {
        // Stopping by name first keeps a repeated GameStart from running two spawn loops; the
        // string form of StartCoroutine is what lets StopCoroutine find it by name.
        StopCoroutine("CreateBird");
        StartCoroutine("CreateBird");
    }

    void GameOver()
    {
        StopCoroutine("CreateBird");
    }

    IEnumerator CreateBird()
    {
        while (true)
        {
            // The integer overload excludes the maximum, so the wait is a whole number of seconds
            // from 12 to 29.
            yield return new WaitForSeconds(Random.Range(12, 30));
            GameObject bird = Instantiate(effectBridPre);
            bird.GetComponent<BirdFly>().SetPlayer(player);
            bird.transform.SetParent(transform);
            bird.transform.localScale = Vector3.one * 1.5f;
            // Random.Range(0, 2) yields 0 or 1, choosing the left or right side: 1.88 units off
            // the player's x and 4 below.
            if (Random.Range(0, 2) == 0)
            {
                bird.transform.localPosition = player.position + new Vector3(-1.88f, -4, -0.1f);
            }
            else
            {
                bird.transform.localPosition = player.position + new Vector3(1.88f, -4, -0.1f);
            }
        }
    }

    public void CreateYuEffect()
    {
        var yuEffect = Object.Instantiate(effectYuPre);
        yuEffect.GetComponent<Yuyou>().player = player;
        yuEffect.transform.SetParent(transform);
        yuEffect.transform.localScale = Vector3.one * 1.5f;
        if (Random.Range(0, 2) == 0)
        {
            // The vertical offset is an integer from -2 to 2; for example, 1 puts the effect one
            // unit above the player and 1.8 units to the left.
            yuEffect.transform.localPosition = player.position + new Vector3(-1.8f, Random.Range(-2, 3), -0.1f);
        }
        else
        {
            yuEffect.transform.localPosition = player.position + new Vector3(1.8f, Random.Range(-2, 3), -0.1f);
        }
    }

    public void CreateFloatEffect(Vector3 pos)
    {
        var floatEffect = Object.Instantiate(effectFloatPre);
        floatEffect.GetComponent<FloatEffect>().player = player;
        floatEffect.transform.SetParent(transform);
        // The float overload is inclusive, so the scale is anywhere from 0.25 to 0.5.
        floatEffect.transform.localScale = Vector3.one * Random.Range(0.25f, 0.5f);
        floatEffect.transform.position = pos;
    }

    void Update()
    {

    }
}
