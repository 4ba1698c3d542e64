/*
 * Runs a four-card bonus pick, used both for the once-a-day bonus and for a prize reward.
 * ShowDaily or ShowReward resets the cards and sets where control goes next. A click reveals one
 * coin value, saves the claim date that isReady reads back, and credits the coins. HidePanel,
 * passed as the coin-adding callback, then returns to the main panel or opens the result panel
 * with the stored callback. An idle coroutine pulses the cards until one is picked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Globalization;
using DG.Tweening;

public class BonusCtrl : MonoBehaviour {
	Text titleText;

	Transform[] items = new Transform[4];
	UnityEngine.UI.Image[] itemBGs = new UnityEngine.UI.Image[4];
	UnityEngine.UI.Image[] itemSprites = new UnityEngine.UI.Image[4];
	Button[] itemBtns = new Button[4];

	/// <summary>
	/// Null means the daily bonus. ShowReward sets it, and it is handed to the result panel once
	/// the coins are added.
	/// </summary>
	System.Action rewardAct;
	bool isReady
	{
		get{ 
			// The date is written with ToString and read with Parse, both under the invariant
			// culture. With no key saved, it falls back to 1970, so the bonus is ready.
			DateTime date = DateTime.Parse(PlayerPrefs.GetString("BonusTime" , new DateTime(1970 , 1 , 1).ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
			// Compares calendar days only: a date saved yesterday at any hour gives Days 1 and
			// ready, while one saved today gives 0.
			if ((DateTime.Today - date.Date).Days >= 1) {
				return true;
			}
			return false;
		}
	}

	void Awake()
	{
		titleText = transform.Find ("Title").GetComponent<Text> ();

		for (int i = 0; i < items.Length; i++) {
			items [i] = transform.Find ("Content/Item_" + i);
			itemBtns [i] = items [i].GetComponent<Button> ();
			itemBGs [i] = items [i].Find ("BG").GetComponent<UnityEngine.UI.Image> ();
			itemSprites [i] = items [i].Find ("Sprite").GetComponent<UnityEngine.UI.Image> ();
		}

		foreach (Button btn in itemBtns) {
			// Declared inside the loop, so each listener passes its own card to ItemBtnClick.
			GameObject go = btn.gameObject;
			btn.onClick.AddListener (() => ItemBtnClick (go));
		}

		Localization ();
		GameEventMgr.Localization += Localization;
	}

	void OnDestroy()
	{
		GameEventMgr.Localization -= Localization;
	}

	void Localization()
	{
		transform.Find ("Hint/Text").GetComponent<Text> ().text = ZHLocalization.GetText ("dailyBonusTapHint");
	}
	void Start () {
		// Started by name so ItemBtnClick can stop it with the same string.
		StartCoroutine ("ShowAni");
	}
	void Init()
	{
		for (int i = 0; i < items.Length; i++) {
			itemBGs [i].sprite = MonoSingleton<ImageLib>.Instance.GetUIImg ("card");
			itemSprites [i].enabled = false;
			itemBtns [i].enabled = true;
		}
	}

	public bool getState()
	{
		return isReady;
	}

	public void ShowDaily()
	{
		titleText.text = ZHLocalization.GetText ("dailyBonusTitle");
		Init ();
		rewardAct = null;
	}
	public void ShowReward(System.Action act)
	{
		titleText.text = ZHLocalization.GetText ("prizeBonusTitle");
		Init ();
		rewardAct = act;
	}

	void ItemBtnClick(GameObject go)
	{
		for (int i = 0; i < items.Length; i++) {
			if (go == items [i].gameObject) {
				StopCoroutine ("ShowAni");
				SoundMgr.Instance.PlaySound1 ("sfx_revealcard_v01");

				// The card picked does not affect the reward. The int overload excludes 8, giving
				// an index from 0 to 7 into the bonus values.
				int rand = UnityEngine.Random.Range(0, 8);

				// On the very first claim, while the counter is still 0, the reward index is fixed
				// at 5.
				if (PlayerPrefs.GetInt ("GetBonus", 0) == 0) {
					rand = 5;
				}
				PlayerPrefs.SetInt ("GetBonus", PlayerPrefs.GetInt ("GetBonus", 0) +1);
				itemBGs [i].sprite = MonoSingleton<ImageLib>.Instance.GetUIImg ("card_flipped");
				itemSprites [i].sprite = MonoSingleton<ImageLib>.Instance.GetUIImg ("coin_prize_" + GlobalData.Instance.GetBonusValue() [rand]);
				itemSprites [i].enabled = true;

				// All cards are locked so only one reveal happens per showing; Init re-enables
				// them.
				for (int j = 0; j < itemBtns.Length; j++) {
					itemBtns [j].enabled = false;
				}

				PlayerPrefs.SetString ("BonusTime" , DateTime.Today.ToString(CultureInfo.InvariantCulture));
				// HidePanel runs only as this callback, so the panel stays up until the coins are
				// credited.
				ScoreMgr.Instance.AddCoinInMain (GlobalData.Instance.GetBonusValue()[rand] , HidePanel);
				break;
			}
		}
	}

	void HidePanel()
	{
		// The daily path returns to the main flow and recomputes the side panel; the reward path
		// brings the result panel back and hands over the stored callback.
		if (rewardAct == null) {
			SmallPanels.Instance.HideLeftInPanel ();
			SmallPanels.Instance.ShowPanelLeftIn (PanelMgr.Instance.transform.Find ("MainPanel").GetComponent<MainPanel> ().CheckShowPanel (), () => {
				PanelMgr.Instance.transform.Find ("MainPanel").GetComponent<MainPanel> ().ShowPlayBtn ();
			});
		} else {
			SmallPanels.Instance.HideRightInPanel ();
			SmallPanels.Instance.ShowPanelRightIn ((int)SmallPanels.PanelType.ResultPanel , rewardAct);
		}
	}

	IEnumerator ShowAni()
	{
		while (true) {
			// Each cycle waits 3 s, then pulses cards 0 to 3 in turn at 0.14 s each, about 0.56 s
			// for all four.
			yield return new WaitForSeconds (3f);
			for (int i = 0; i < items.Length; i++) {
				Util.DoTweenHandle (mITweenType.ScaleTo , Ease.OutCubic , 0.1f , Vector3.one * 1.2f ,items[i].gameObject , false);
				yield return new WaitForSeconds (0.07f);
				Util.DoTweenHandle (mITweenType.ScaleTo , Ease.OutCubic , 0.1f , Vector3.one * 1.0f ,items[i].gameObject , false);
				yield return new WaitForSeconds (0.07f);
			}

		}
	}
}
