/*
 * Shows the in-game coin and score displays at game start and hides them at game over, using the
 * game events it subscribes to while enabled. Guide mode skips the showing. Showing reactivates a
 * container and fades its children in; hiding just deactivates it.
 */
using DG.Tweening;
using DG.Tweening.Plugins;
using UnityEngine;


public class UpMenuMgr : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so the most recently awakened instance is the one reachable here.
	/// </summary>
	public static UpMenuMgr Instance;

	private Transform GameCoinContanier , ScoreContanier;
	private Vector3 GameCoinContanierPos, ScoreContanierPos;

	float showGameUITime = 0.1f;
	void Awake()
	{
		Instance = this;

		GameCoinContanier = transform.Find ("GameCoinContanier");
		ScoreContanier = transform.Find ("ScoreContanier");

		GameCoinContanierPos = GameCoinContanier.localPosition;
		ScoreContanierPos = ScoreContanier.localPosition;

		Localization ();
	}

	void OnEnable()
	{
		GameEventMgr.GameInit += GameInit;
		GameEventMgr.GameStart += GameStart;
		GameEventMgr.GameOver += GameOver;

		GameEventMgr.Localization += Localization;
	}
	void OnDisable()
	{
		GameEventMgr.GameInit -= GameInit;
		GameEventMgr.GameStart -= GameStart;
		GameEventMgr.GameOver -= GameOver;

		GameEventMgr.Localization -= Localization;
	}
	void Localization()
	{
		ScoreContanier.Find ("BestText").GetComponent<UnityEngine.UI.Text> ().text = ZHLocalization.GetText ("gameUI");
	}
	/// <summary>
	/// Subscribed but empty, so the init event raised by the main panel has no effect here.
	/// </summary>
	void GameInit()
	{
	}
	void GameStart()
	{
		if (GlobalData.Instance.isGuideMode)
			return;
		ShowGameCoinContanier (true);
		ShowScoreContanier (true);
	}
	void GameOver()
	{
		ShowGameCoinContanier (false);
		ShowScoreContanier (false);
	}


	public void ShowGameCoinContanier(bool show)
	{
		if (show) {
			if(!GameCoinContanier.gameObject.activeSelf)
				GameCoinContanier.gameObject.SetActive (true);

			// Alpha goes from 0 to 1 over showGameUITime, 0.1 s, on every show, even when the
			// container is already visible.
			Util.AlphaTo (GameCoinContanier.Find ("CoinSprite").gameObject, 0, 1, showGameUITime);
			Util.AlphaTo (GameCoinContanier.Find ("NumText").gameObject, 0, 1, showGameUITime);

		} else {
			// Deactivation is immediate, with no fade.
			GameCoinContanier.gameObject.SetActive (false);
		}
	}

	public void ShowScoreContanier(bool show)
	{
		if (show) {
			if(!ScoreContanier.gameObject.activeSelf)
				ScoreContanier.gameObject.SetActive (true);
			Util.AlphaTo (ScoreContanier.Find ("BestText").gameObject, 0, 1, showGameUITime);
			Util.AlphaTo (ScoreContanier.Find ("BestNum").gameObject, 0, 1, showGameUITime);
			Util.AlphaTo (ScoreContanier.Find ("ScoreNum").gameObject, 0, 1, showGameUITime);

		} else {
			ScoreContanier.gameObject.SetActive (false);
		}
	}
}
