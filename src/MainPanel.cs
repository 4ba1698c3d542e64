/*
 * Drives the main menu: a coin counter and four buttons that slide in from off-screen when shown
 * and slide out before another panel opens or a game starts. Awake records each element's resting
 * position, and ShowPanel and HidePanel tween between those positions and fixed offsets.
 * CheckShowPanel picks the side panel shown with the menu and is also called from the bonus flow.
 * When the daily bonus is due, the buttons wait for ShowPlayBtn. Button handlers pass their
 * follow-up action into HidePanel so it runs after the slide-out.
 */
using DG.Tweening;
using DG.Tweening.Plugins;
using UnityEngine;
using UnityEngine.UI;

public class MainPanel : PanelBase
{

	private Transform coinTrans;

	private Button setBtn;
	private Button playBtn;
	private Button changeBtn;
	private Button shopBtn;

	/// <summary>
	/// Indexes 1 to 5 hold the coin counter, settings, play, skin change and shop positions;
	/// HidePanel fills hidePosArr the same way.
	/// </summary>
	private Vector3[] initPosArr = new Vector3[6];
	private Vector3[] hidePosArr = new Vector3[6];

	private void Awake()
	{
		coinTrans = transform.Find ("UICoinContanier");

		setBtn = transform.Find ("SetBtn").GetComponent<Button> ();
		playBtn = transform.Find ("PlayBtn").GetComponent<Button> ();
		changeBtn = transform.Find ("ChangeBtn").GetComponent<Button> ();
		shopBtn = transform.Find ("ShopBtn").GetComponent<Button> ();
		setBtn.onClick.AddListener (SetBtnClick);
		playBtn.onClick.AddListener (PlayBtnClick);
		changeBtn.onClick.AddListener (ChangeBtnClick);
		shopBtn.onClick.AddListener (ShopBtnClick);

		initPosArr [1] = coinTrans.localPosition;
		initPosArr [2] = setBtn.transform.localPosition;
		initPosArr [3] = playBtn.transform.localPosition;
		initPosArr [4] = changeBtn.transform.localPosition;
		initPosArr [5] = shopBtn.transform.localPosition;

		Localization ();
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
	}
	void Start () {
		CheckChangeBtnSkin ();
		// Raised from Start, after the change button's skin sprite is set.
		GameEventMgr.TriggerOnGameInit ();
	}

	public void ShowPanel()
	{
		SmallPanels.Instance.ShowPanel (CheckShowPanel());

		// Undoes the offset applied by StartGame, which parks the panel 1000 units to the right.
		transform.localPosition = Vector3.zero;

		SoundMgr.Instance.PlaySound1 ("sfx_ui_flyin_v02a");
		// Elements jump to the same offsets HidePanel uses (coin 120 up, play 500 down, others 200
		// down) before tweening home.
		coinTrans.localPosition = initPosArr [1] + Vector3.up * 120f;
		setBtn.transform.localPosition = initPosArr [2] + Vector3.down * 200f;
		playBtn.transform.localPosition = initPosArr [3] + Vector3.down * 500f;
		changeBtn.transform.localPosition = initPosArr [4] + Vector3.down * 200f;
		shopBtn.transform.localPosition = initPosArr [5] + Vector3.down * 200f;

		float time = 0.2f;
		Util.DoTweenHandle(mITweenType.MoveTo, Ease.OutBack,time, initPosArr [1], coinTrans.gameObject);

		// When the daily bonus is ready the buttons stay off-screen; ShowPlayBtn slides them in
		// after the bonus card is flipped.
		if (CheckShowPanel () != (int)SmallPanels.PanelType.BonusPanel) {
			Util.DoTweenHandle (mITweenType.MoveTo, Ease.OutBack, time, initPosArr [2], setBtn.gameObject);
			Util.DoTweenHandle (mITweenType.MoveTo, Ease.OutBack, time, initPosArr [3], playBtn.gameObject);
			Util.DoTweenHandle (mITweenType.MoveTo, Ease.OutBack, time, initPosArr [4], changeBtn.gameObject);
			Util.DoTweenHandle (mITweenType.MoveTo, Ease.OutBack, time, initPosArr [5], shopBtn.gameObject);
		}
	}
	/// <summary>
	/// Passed as the callback when BonusCtrl re-shows the left side panel after a daily claim;
	/// moves the four buttons, not the coin counter, back to rest.
	/// </summary>
	public void ShowPlayBtn()
	{
		float time = 0.2f;
		Util.DoTweenHandle(mITweenType.MoveTo, Ease.OutBack, time, initPosArr [2], setBtn.gameObject);
		Util.DoTweenHandle(mITweenType.MoveTo, Ease.OutBack, time, initPosArr [3], playBtn.gameObject);
		Util.DoTweenHandle(mITweenType.MoveTo, Ease.OutBack, time, initPosArr [4], changeBtn.gameObject);
		Util.DoTweenHandle(mITweenType.MoveTo, Ease.OutBack, time, initPosArr [5], shopBtn.gameObject);
	}

	/// <summary>
	/// Checked in priority order: under 3 plays gives the title, bonus ready the daily bonus, coins
	/// enough for the prize game the prize panel. Then the first claimable shop entry, or a pending
	/// prize coin as index 3, opens the coin panel and gives it. Otherwise the prize panel.
	/// </summary>
	public int CheckShowPanel()
	{
		if (ScoreMgr.Instance.playTime < 3)
			return (int)SmallPanels.PanelType.TitleImg;
		if (SmallPanels.Instance.GetBonusState()) {
			return (int)SmallPanels.PanelType.BonusPanel;		
		}
		if (ScoreMgr.Instance.totalCoinNum >= GlobalData.Instance.prizePrice) {
			return (int)SmallPanels.PanelType.PrizePanel;
		}

		bool[] isEnables = PanelMgr.Instance.transform.Find ("ShopPanel").GetComponent<ShopPannel> ().isEnableGet;
		// With isEnableGet set to [false, true, true], entry 1 is passed to the coin panel and the
		// scan stops.
		for (int i = 0; i < isEnables.Length; i++) {
			if (isEnables [i]) {
				SmallPanels.Instance.transform.Find ("CoinPanel").GetComponent<GetCoinCtrl> ().ShowPanel (i);
				return (int)SmallPanels.PanelType.CoinPanel;
			}
		}

		if (SmallPanels.Instance.GetPanel (SmallPanels.PanelType.PrizePanel).GetComponent<PrizeCtrl> ().isShowCoin) {
			SmallPanels.Instance.transform.Find ("CoinPanel").GetComponent<GetCoinCtrl> ().ShowPanel (3);
			return (int)SmallPanels.PanelType.CoinPanel;
		}
		return (int)SmallPanels.PanelType.PrizePanel;
	}

	public void HidePanel(TweenCallback ac = null)
	{
		// Recomputed from initPosArr on each call, so the hidden positions match the offsets
		// ShowPanel starts from.
		hidePosArr [1] = initPosArr [1] + Vector3.up * 120f;
		hidePosArr [2] = initPosArr [2] + Vector3.down * 200f;
		hidePosArr [3] = initPosArr [3] + Vector3.down * 500f;
		hidePosArr [4] = initPosArr [4] + Vector3.down * 200f;
		hidePosArr [5] = initPosArr [5] + Vector3.down * 200f;

		float time = 0.2f;
		SmallPanels.Instance.HidePanel (null);
		Util.DoTweenHandle(mITweenType.MoveTo, Ease.OutBack,time, hidePosArr [1], coinTrans.gameObject);
		Util.DoTweenHandle(mITweenType.MoveTo, Ease.OutBack,time, hidePosArr [2], setBtn.gameObject);
		// Only the play button tween carries the callback. All five tweens last 0.2 s, so it fires
		// as the slide-out ends.
		Util.DoTweenHandle(mITweenType.MoveTo, Ease.OutBack,time, hidePosArr [3], playBtn.gameObject, true, 0f, false, ac);
		Util.DoTweenHandle(mITweenType.MoveTo, Ease.OutBack,time, hidePosArr [4], changeBtn.gameObject);
		Util.DoTweenHandle(mITweenType.MoveTo, Ease.OutBack,time, hidePosArr [5], shopBtn.gameObject);
	}


	void SetBtnClick()
	{
		HidePanel (() => {
			PanelMgr.Instance.ShowSettingPanel(true);
		});
		// The mask shows at once, while the settings panel waits for the slide-out callback.
		PanelMgr.Instance.ShowSwitchPanelMask ();
	}
	public void PlayBtnClick()
	{
		HidePanel (StartGame);

		// After the prize has been opened, each play counts twice, so a count of 4 becomes 6
		// rather than 5.
		if (PlayerPrefs.GetInt ("HasOpenPrize", 0) == 1) {
			PlayerPrefs.SetInt ("PlayGameCount", PlayerPrefs.GetInt ("PlayGameCount", 0) + 1);
		}

		PlayerPrefs.SetInt ("PlayGameCount", PlayerPrefs.GetInt ("PlayGameCount", 0) + 1); 
	}
	void StartGame()
	{
		PanelMgr.Instance.UIBGShow(false);
		// Moved off-screen rather than deactivated; ShowPanel resets it to zero.
		transform.localPosition = Vector3.right * 1000;

		GameEventMgr.TriggerOnGameStart ();
	}
	void ChangeBtnClick()
	{
		HidePanel (() => {
			PanelMgr.Instance.ShowSkinPanel(true);
		});
		PanelMgr.Instance.ShowSwitchPanelMask ();
	}
	void ShopBtnClick()
	{
		HidePanel (() => {
			PanelMgr.Instance.ShowShopPanel(true);
		});
		PanelMgr.Instance.ShowSwitchPanelMask ();
	}

	public void CheckChangeBtnSkin()
	{
		// The sprite name is the current skin's enum name followed by Idle_01.
		changeBtn.transform.Find ("Sprite").GetComponent<UnityEngine.UI.Image> ().sprite = MonoSingleton<ImageLib>.Instance.GetPlayerImg (((SkinType)GlobalData.Instance.GetCurSkin()).ToString()+"Idle_"+"01");
	}

}
