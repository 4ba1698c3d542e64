/*
 * Runs the tutorial when GlobalData reports guide mode: after one second it shows a tap hint, and
 * each Release moves the hint to the next spot until the fourth release completes the guide.
 * TapDown and TapUp track the press, while GuideHeadTrigger calls EnterTrigger and ExitTrigger to
 * show or hide a release prompt during slow motion. Finishing marks the guide done, fires GameInit
 * and switches to the main panel. While enabled, the Localization event refreshes the texts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class GuideCtrl : MonoBehaviour
{
    Button tapBtn;

    Transform tapHintTrans;
    Transform completeTrans;

    /// <summary>
    /// Hint positions in UI units, read by guideStep after each Release; with guideStep starting at
    /// 0, steps 1 to 3 read entries 1 to 3.
    /// </summary>
    private Vector3[] tapPosArr = new Vector3[5] {
        new Vector3(0, -366, 0),
        new Vector3(-120, -356, 0),
        new Vector3(78, -351, 0),
        new Vector3(0, -366, 0),
        new Vector3(0, -366, 0)
    };

    private Image tapFingerSprite;
    private Text tapText;

    private Text releaseText;

    public Vector3 GetTapPos()
    {
        return tapHintTrans.localPosition;
    }

    public static GuideCtrl Instance;

    public bool isDown;
    public int guideStep;
    void Awake()
    {
        Instance = this;
        // Forces Chinese before the first text fill, so the labels start in that language.
        ZHLocalization.ManualSetLanguage(SystemLanguage.Chinese);
        Localization();
    }
    void OnEnable()
    {
        GameEventMgr.Localization += Localization;
    }

    void OnDisable()
    {
        GameEventMgr.Localization -= Localization;
    }

    void Localization()
    {
        transform.Find("TapHint/Text").GetComponent<Text>().text = ZHLocalization.GetText("guideHint1");
        transform.Find("ReleaseText").GetComponent<Text>().text = ZHLocalization.GetText("guideHint2");
        transform.Find("Complete/Text").GetComponent<Text>().text = ZHLocalization.GetText("guideHint3");
    }

	void Start ()
    {
        if (!GlobalData.Instance.isGuideMode) return;
        // Adds a trigger BoxCollider to the guide head image only if it has none, so the head can
        // raise trigger events; the completion branch removes it again.
        if (!GuideLine.Instance.headImg.gameObject.GetComponent<BoxCollider>())
        {
            GuideLine.Instance.headImg.gameObject.AddComponent<BoxCollider>();
            GuideLine.Instance.headImg.gameObject.GetComponent<BoxCollider>().isTrigger = true;
            GuideLine.Instance.headImg.gameObject.GetComponent<BoxCollider>().center = new Vector3(0, 0, 0.1f);
            GuideLine.Instance.headImg.gameObject.GetComponent<BoxCollider>().size = new Vector3(0.68f, 0.68f, 0.1f);
        }
        PlayerCtrl.Instance.ChangeSkin(SkinType.Bird);

        tapHintTrans = transform.Find("TapHint");
        completeTrans = transform.Find("Complete");


        tapFingerSprite = tapHintTrans.Find("Hand").GetComponent<Image>();
        tapText = tapHintTrans.Find("Text").GetComponent<Text>();

        releaseText = transform.Find("ReleaseText").GetComponent<Text>();
        tapBtn = tapHintTrans.Find("Btn").GetComponent<Button>();

        StartCoroutine(ShowHand());
	}

    IEnumerator ShowHand()
    {
        yield return new WaitForSeconds(1);
        tapHintTrans.gameObject.SetActive(true);
        tapHintTrans.DOShakeScale(0.3f, new Vector3(0.3f, 0.4f, 0));
    }

    public void TapDown()
    {
        Debug.Log("TapDown");
        isDown = true;
    }

    public void TapUp()
    {
        Debug.Log("TapUp");
        isDown = false;
        // Undoes the half-speed slow motion that GuideHeadTrigger sets on entering a trigger.
        if (Time.timeScale != 1)
        {
            Time.timeScale = 1;
        }
    }


    public void EnterTrigger(Vector3 pos)
    {
        // Converts a world offset from the camera into UI units at 100 per unit, raised 60 to sit
        // above the point: an offset of (1.2, -0.5) gives (120, 10).
        releaseText.transform.localPosition = new Vector3(pos.x * 100, pos.y * 100 + 60, 0);
        releaseText.gameObject.AlphaTo(0, 1,0.2f);
    }

    public void ExitTrigger()
    {
        // Fades from the current alpha, so a prompt that has only partly faded in does not jump.
        releaseText.gameObject.AlphaTo(releaseText.color.a, 0, 0.2f);
    }

    public void Release()
    {
        releaseText.gameObject.AlphaTo(releaseText.color.a, 0, 0.2f);
        tapFingerSprite.gameObject.AlphaTo(1, 0, 0.2f);
        tapText.gameObject.AlphaTo(1, 0, 0.2f);
        // Each Release advances one step; the hint reappears two seconds later, and the fourth
        // release reaches the completion branch.
        guideStep++;
        StartCoroutine(WaitForShowFinger());
    }

    IEnumerator WaitForShowFinger()
    {
        yield return new WaitForSeconds(2);
        if (guideStep < 4)
        {
            tapFingerSprite.color = Color.white;
            tapText.color = Color.white;
            tapHintTrans.localPosition = tapPosArr[guideStep];
            tapHintTrans.DOShakeScale(0.3f, new Vector3(0.3f, 0.4f, 0));
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            completeTrans.gameObject.SetActive(true);
            SoundMgr.Instance.PlaySound1("sfx_tutorial_fanfare_v01");
            if (GuideLine.Instance.headImg.gameObject.GetComponent<BoxCollider>()) 
                Object.Destroy(GuideLine.Instance.headImg.gameObject.GetComponent<BoxCollider>());
            yield return new WaitForSeconds(2);
            // Completion order: mark the guide done, fire GameInit, then switch panels behind the
            // mask and deactivate this object.
            GlobalData.Instance.SetGuide(true);
            GameEventMgr.TriggerOnGameInit();
            PanelMgr.Instance.ShowSwitchPanelMask(() => PanelMgr.Instance.ShowMainPanel());
            gameObject.SetActive(false);
            PanelMgr.Instance.UIBGShow(true);
        }
    }
}
