/*
 * Skin selection screen that builds one SkinItem per SkinType value under content on Start, fills
 * each from GlobalData's skin states and marks the current skin with a check icon. Picking a skin
 * through BtnClick saves it, closes this panel, applies it to the player, refreshes the main
 * panel's change button and moves the check. ShowPanel re-runs InitItem, so item states are
 * refreshed each time the panel is shown.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkinPanel : PanelBase
{
    //返回按钮
    private Button backBtn;
    //换肤按钮的父物体
    public Transform content;
    public SkinItem skinItemPre;
    SkinItem skinItemTmp;
    //记录选择的类型
    private int curType;
    //皮肤选中勾
    public Transform checkTrans;
    private List<SkinItem> skinItemList = new List<SkinItem>();

    private Vector3[] itemPosArr = new Vector3[]{
        new Vector3(-90, 90, 0),new Vector3(90, 90, 0),
        new Vector3(-180, -90, 0),new Vector3(0, -90, 0),new Vector3(180, -90, 0)};

    private void Awake()
    {
        backBtn = transform.Find("BackBtn").GetComponent<Button>();
        backBtn.onClick.AddListener(BackBtnClick);
        Localization();
    }

    private void OnEnable()
    {
        GameEventMgr.Localization += Localization;
    }

    private void OnDisable()
    {
        GameEventMgr.Localization -= Localization;
    }

    private void Localization()
    {
        transform.Find("Title/Text").GetComponent<Text>().text = ZHLocalization.GetText("changeTitle");
    }

    void Start()
    {
        CreateItem();
        InitItem();
    }

    /// <summary>
    /// 返回建议
    /// </summary>
    void BackBtnClick()
    {
        Debug.Log("BackBtnClick");
        PanelMgr.Instance.ShowSkinPanel(false);
    }

    /// <summary>
    /// 产生物体
    /// </summary>
    void CreateItem()
    {
        // The item count follows the enum, so GetSkinState() must hold at least as many entries as
        // SkinType has names.
        for (int i = 0; i < System.Enum.GetNames(typeof(SkinType)).Length; i++)
        {
            GameObject itemObj = Instantiate(skinItemPre.gameObject);
            skinItemTmp = itemObj.GetComponent<SkinItem>();
            skinItemTmp.transform.SetParent(content);
            // SetParent keeps world scale by default, so the local scale is reset to stop a scaled
            // content parent from distorting the item.
            skinItemTmp.transform.localScale = Vector3.one;
            skinItemList.Add(skinItemTmp);
        }
    }
    /// <summary>
    /// 初始化物体
    /// </summary>
    void InitItem()
    {
        for (int i = 0; i < skinItemList.Count; i++)
        {
            skinItemList[i].Init(GlobalData.Instance.GetSkinState()[i]);
            // List position, type and index are all i, so a skin type can be used directly as a
            // list index in SetCheckTrans.
            skinItemList[i].SetType(i);
            skinItemList[i].ShowIn(0);
            skinItemList[i].SetIndex(i);
        }

        SetCheckTrans(GlobalData.Instance.GetCurSkin());
    }
    /// <summary>
    /// 设置勾的位置
    /// </summary>
    /// <param name="index"></param>
    void SetCheckTrans(int index)
    {
        // The check is reparented under the chosen item and placed at a fixed local offset, so it
        // moves with that item.
        checkTrans.SetParent(skinItemList[index].transform);//勾位置移动到上一位置
        checkTrans.localPosition = new Vector3(36, -52, 0);
    }

    /// <summary>
    /// 切换类型
    /// </summary>
    /// <param name="index"></param>
    public void BtnClick(int index)
    {
        // This is SkinItem's own GetType, returning an int type code here, not object.GetType.
        int currSkinType = skinItemList[index].GetType();
        ChangeSkin(currSkinType);
    }

    /// <summary>
    /// 切换皮肤
    /// </summary>
    /// <param name="type"></param>
    void ChangeSkin(int type)
    {
        Debug.Log("更换为皮肤：" + (SkinType)type);
        GlobalData.Instance.SetCurSkin(type);
        PanelMgr.Instance.ShowSkinPanel(false);
        PlayerCtrl.Instance.ChangeSkin((SkinType)type);
        // The main panel is found by child name under PanelMgr on each change.
        PanelMgr.Instance.transform.Find("MainPanel").GetComponent<MainPanel>().CheckChangeBtnSkin();
        SetCheckTrans(type);
    }

    public void ShowPanel()
    {
        transform.localPosition = Vector3.zero;
        InitItem();
    }
    public void HidePanel()
    {
        transform.localPosition = Vector3.right * 3000;//发射到天上去
    }
}
