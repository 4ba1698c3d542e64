/*
 * Settings screen with back, language, sound and music buttons; each toggle flips a flag on
 * GlobalData and shows a "Close" overlay image while that option is off. Labels are written once
 * in Awake and again on every Localization event while the panel is enabled. Showing and hiding
 * move the panel to the origin or 3000 units to the right instead of deactivating it, so the event
 * subscription stays live while hidden.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 设置
/// </summary>
public class SettingPanel : PanelBase
{
    //返回按钮
    private Button backBtn;
    //语言
    private Button languageBtn;
    //音效
    private Button soundBtn;
    //音乐
    private Button musicBtn;

    private void Awake()
    {
        backBtn = transform.Find("BackBtn").GetComponent<Button>();
        languageBtn = transform.Find("BtnPannel/Language").GetComponent<Button>();
        soundBtn = transform.Find("BtnPannel/Sound").GetComponent<Button>();
        musicBtn = transform.Find("BtnPannel/Music").GetComponent<Button>();
        backBtn.onClick.AddListener(BackBtnClick);
        languageBtn.onClick.AddListener(LanguageBtnClick);
        soundBtn.onClick.AddListener(SoundBtnClick);
        musicBtn.onClick.AddListener(MusicBtnClick);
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
      transform.Find("Title/Text").GetComponent<Text>().text = ZHLocalization.GetText("settngTitle");
      languageBtn.transform.Find("Text").GetComponent<Text>().text = ZHLocalization.GetText("settingLanguage");
    }
    void Start()
    {
        // Syncs the overlays with the saved flags once; later changes go through the click
        // handlers, which update flag and overlay together.
        soundBtn.transform.Find("Close").GetComponent<Image>().enabled = !GlobalData.Instance.IsSoundOn;
        musicBtn.transform.Find("Close").GetComponent<Image>().enabled = !GlobalData.Instance.IsMusicOn;
    }
    /// <summary>
    /// 返回建议
    /// </summary>
    void BackBtnClick()
    {
        Debug.Log("BackBtnClick");
        PanelMgr.Instance.ShowSettingPanel(false);
    }
    /// <summary>
    /// 语言
    /// </summary>
    void LanguageBtnClick()
    {
        Debug.Log("LanguageBtnClick");
        GlobalData.Instance.SwitchLanguage();
    }
    /// <summary>
    /// 音效
    /// </summary>
    void SoundBtnClick()
    {
        Debug.Log("SoundBtnClick");
        GlobalData.Instance.IsSoundOn = !GlobalData.Instance.IsSoundOn;
        soundBtn.transform.Find("Close").GetComponent<Image>().enabled = !GlobalData.Instance.IsSoundOn;
    }
    /// <summary>
    /// 音乐
    /// </summary>
    void MusicBtnClick()
    {
        Debug.Log("MusicBtnClick");
        GlobalData.Instance.IsMusicOn=!GlobalData.Instance.IsMusicOn;
        musicBtn.transform.Find("Close").GetComponent<Image>().enabled = !GlobalData.Instance.IsMusicOn;
        // The flag is flipped before this check because PlayMusic2 returns early while music is
        // off.
        if (GlobalData.Instance.IsMusicOn)
        {
            SoundMgr.Instance.PlayMusic2("sfx_ocean_loop_v01");
            PlayerCtrl.Instance.PlayMusic(true);
        }
        else
        {
            // These only fade both channels to zero; the sources keep playing silently, so turning
            // music back on finds them playing, skips Play and fades them back in.
            SoundMgr.Instance.StopMusic1();
            SoundMgr.Instance.StopMusic2();
        }
    }

    public void ShowPanel()
    {
        transform.localPosition = Vector3.zero;
    }
    public void HidePanel()
    {
        transform.localPosition = Vector3.right * 3000;//发射到天上去
    }
}
