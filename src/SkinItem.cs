/*
 * One entry in the skin panel, showing a skin animated by ItemAni. A click forwards its index to
 * SkinPanel, and the panel drives the unlock, highlight and end-state calls, as with PrizeItem but
 * with no card flip.
 */
using DG.Tweening;
using DG.Tweening.Plugins;
using UnityEngine;
using UnityEngine.UI;
public class SkinItem : MonoBehaviour {
	public int mType;
	private int mIndex;

	private Button btn;
	private bool mIsOpen;

	private UnityEngine.UI.Image postSprite , skinSprite;

	ItemAni ani;

	private void Awake()
	{
		btn = GetComponent<Button>();
		btn.onClick.AddListener(BtnClick);

		postSprite = transform.Find("Post").GetComponent<UnityEngine.UI.Image>();
		skinSprite = transform.Find("Sprite").GetComponent<UnityEngine.UI.Image>();

		ani = GetComponent<ItemAni>();
	}

	void BtnClick()
	{
		PanelMgr.Instance.transform.Find ("SkinPanel").GetComponent<SkinPanel> ().BtnClick (mIndex);
	}

	void Start()
	{
	}

	public void Init(bool isOpen)
	{
		mIsOpen = isOpen;
		// Locked skins are drawn as a black silhouette and cannot be clicked.
		if (mIsOpen) {
			skinSprite.color = Color.white;
			btn.enabled = true;
		} else {
			skinSprite.color = Color.black;
			btn.enabled = false;
		}

	}
	public void ShowIn(float delayTime)
	{
		Util.DoTweenHandle (mITweenType.ScaleTo, Ease.OutBack, 0.3f, Vector3.one, gameObject , true , delayTime);
	}

	public void SetType(int type)
	{
		mType = type;
		ani.SetSkin ((SkinType)mType);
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
		return mIsOpen;
	}

	/// <summary>
	/// Marks the skin unlocked but leaves its button disabled and its colour as Init set it.
	/// </summary>
	public void Open()
	{
		skinSprite.enabled = true;
		btn.enabled = false;

		mIsOpen = true;
	}

	public void CheckType(int type)
	{
		if (type == mType && mIsOpen) {
			// Grows to 2.4, then ToSmall brings it back to 2.0.
			Util.DoTweenHandle (mITweenType.ScaleTo, Ease.OutCubic, 0.1f, Vector3.one * 2.4f, skinSprite.gameObject, ToSmall);
		}
	}

	void ToSmall()
	{
		Util.DoTweenHandle (mITweenType.ScaleTo, Ease.OutCubic, 0.1f, Vector3.one * 2.0f, skinSprite.gameObject, false);
	}

	public void CheckEndType(int type)
	{
		// Open entries of another type dim to half alpha; every button is turned off.
		if (type != mType && mIsOpen) {
			skinSprite.color = new Color (1 , 1 , 1 , 0.5f);
		}
		btn.enabled = false;
	}
}
