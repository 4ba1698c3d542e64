/*
 * Sets up the hint dialog's two buttons and texts: continue only hides the dialog, while shop
 * hides it and then, from the hide callback, shows the switch mask, collapses the main panel and
 * opens the shop when that finishes. Texts come from ZHLocalization and refresh on every
 * Localization event until OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Hint dialog that either closes or leads to the shop.
/// </summary>
public class HintCtrl : MonoBehaviour
{
    Button continueBtn;
    Button shopBtn;

    Text titleText;
    Text contentText;

    private void Awake()
    {
        // Find returns null for a missing child, so these paths must exist or Awake throws before
        // any listener is added.
        continueBtn = transform.Find("Continue/Button").GetComponent<Button>();
        shopBtn = transform.Find("Shop/Button").GetComponent<Button>();
        continueBtn.onClick.AddListener(ContinueBtnClick);
        shopBtn.onClick.AddListener(ShopBtnClick);

        titleText = transform.Find("Title").GetComponent<Text>();
        contentText = transform.Find("ContentText").GetComponent<Text>();
        Localization();
        GameEventMgr.Localization += Localization;
    }

    private void OnDestroy()
    {
        GameEventMgr.Localization -= Localization;
    }

    // Use this for initialization
    void Start()
    {

    }

    void Localization()
    {
        titleText.text = ZHLocalization.GetText("hintPanelTitle");
        contentText.text = ZHLocalization.GetText("hintPanelContent");
        continueBtn.transform.parent.Find("Text").GetComponent<Text>().text = ZHLocalization.GetText("hintPanelContinue");
        shopBtn.transform.parent.Find("Text").GetComponent<Text>().text = ZHLocalization.GetText("hintPanelShop");
    }

    void ContinueBtnClick()
    {
        SmallPanels.Instance.HideHintPanel();
    }

    void ShopBtnClick()
    {
        // Nested callbacks keep the order: hint fully hidden, then main panel hidden, then shop
        // shown.
        SmallPanels.Instance.HideHintPanel(() =>
        {
            PanelMgr.Instance.ShowSwitchPanelMask();
            // 收起主界面
            PanelMgr.Instance.ShowMainPanel(false, () =>
            {
                // 显示商店界面
                PanelMgr.Instance.ShowShopPanel(true);
            });
        });
    }
}
