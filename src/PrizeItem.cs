/*
 * One card in the prize panel. Its click forwards the card's index to PrizePanel, which decides
 * what happens, and the card has calls to reset, reveal, highlight a matching type and dim the
 * rest at the end.
 */
using DG.Tweening;
using DG.Tweening.Plugins;
using UnityEngine;
using UnityEngine.UI;


public class PrizeItem : MonoBehaviour {
	public int mType;
	private int mIndex;

	private Button btn;
	private bool isOpen;

	private UnityEngine.UI.Image BG , skinSprite;

	private ItemAni ani;

	private void Awake()
	{
		btn = GetComponent<Button>();
		btn.onClick.AddListener(BtnClick);

		BG = transform.Find("BG").GetComponent<UnityEngine.UI.Image>();
		skinSprite = transform.Find("Sprite").GetComponent<UnityEngine.UI.Image>();

		ani = GetComponent<ItemAni> ();
	}

	void BtnClick()
	{
		PanelMgr.Instance.transform.Find ("PrizePanel").GetComponent<PrizePanel> ().BtnClick (mIndex);
	}

	void Start()
	{
	}

	public void Init()
	{
		BG.sprite = MonoSingleton<ImageLib>.Instance.GetUIImg ("card");
		skinSprite.enabled = false;
		skinSprite.color = Color.white;

		isOpen = false;
		btn.enabled = true;
	}

	public void ShowIn(float delayTime)
	{
		Util.DoTweenHandle (mITweenType.ScaleTo, Ease.OutBack, 0.3f, Vector3.one, gameObject, true, delayTime);
	}

	public void SetType(int type)
	{
		mType = type;

		// A non-negative type is a skin animated by ItemAni. A negative one is a coin prize mapped
		// as -1 - type, so -1 reads bonus value 0 and -3 reads value 2.
		if (type >= 0) {
			ani.isPlay = true;
			ani.SetSkin ((SkinType)mType);
		} else {
			ani.isPlay = false;
			ani.image.sprite = MonoSingleton<ImageLib>.Instance.GetUIImg ("coin_prize_" + GlobalData.Instance.GetBonusValue () [-1 - mType]);
		}
	}
	public void SetIndex(int index)
	{ 
		mIndex = index;
	}
	public int GetType()
	{ 
		return mType;
	}

	public bool GetOpen()
	{
		return isOpen;
	}

	public void Open()
	{
		skinSprite.enabled = true;
		btn.enabled = false;

		isOpen = true;

		BG.sprite = MonoSingleton<ImageLib>.Instance.GetUIImg("card_flipped");
	}
	public void CheckType(int type)
	{
		if (type == mType && isOpen) {
			// Pops the sprite to 2.4, and ToSmall settles it at 2.0 when that tween completes.
			Util.DoTweenHandle (mITweenType.ScaleTo, Ease.OutCubic, 0.1f, Vector3.one * 2.4f, skinSprite.gameObject, ToSmall);
		}
	}

	void ToSmall()
	{
		Util.DoTweenHandle (mITweenType.ScaleTo, Ease.OutCubic, 0.1f, Vector3.one * 2.0f, skinSprite.gameObject, false);
	}

	public void CheckEndType(int type)
	{
		// Open cards of another type fade to half alpha; every card's button is disabled
		// regardless.
		if (type != mType && isOpen) {
			skinSprite.color = new Color (1 , 1 , 1 , 0.5f);
		}
		btn.enabled = false;
	}
}
