/*
 * Runs a match-three card game for prizes: four candidate prizes are each spread over three of
 * twelve cards, and opening three cards of one prize awards it. Candidates are stored in
 * PlayerPrefs under prizeType_0..3; a value of 0 or more is a skin index and a negative value -k
 * picks bonus coin entry k - 1. ShowPanel shuffles the card types from prizeArr, refreshes the
 * hint icons and resets the cards. BtnClick counts matches, and WaitForOpen grants the prize,
 * draws a new candidate set and refreshes the PrizeCtrl icons. prizeArr must be loaded through
 * GetPrizeArr or FreshPrizeArr before ShowPanel reads it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PrizePanel : PanelBase
{
    public PrizeItem prizeItemPre;
    PrizeItem prizeItemTmp;
    public Transform itemContent;
    Transform getPanel;
    Image getSkinImage;
    Image getPostImage;
    Text getSkinText;
    Button getContinueBtn;

    /// <summary>
    /// The four current candidates; prizeImages shows one icon per candidate in the same order.
    /// </summary>
    int[] prizeArr = new int[4];
    Image[] prizeImages = new Image[4];

    List<PrizeItem> prizeItemList = new List<PrizeItem>();
    /// <summary>
    /// The shuffled type of each of the twelve cards, filled by RandomPrizeType and read by
    /// InitItem by card index.
    /// </summary>
    int[] prizeTypeArr = new int[12];

    void Awake()
    {
        for (int i = 0; i < prizeImages.Length; i++)
        {
            prizeImages[i] = transform.Find("HintPanel/Content/Item_" + i).GetComponent<Image>();
        }
        getPanel = transform.Find("GetPanel");
        getSkinImage = getPanel.Find("SkinItem/Sprite").GetComponent<Image>();
        getPostImage = getPanel.Find("SkinItem/Post").GetComponent<Image>();
        getSkinText = getPanel.Find("NameText").GetComponent<Text>();
        getContinueBtn = getPanel.Find("Continue").GetComponent<Button>();
        getContinueBtn.onClick.AddListener(GetContinueBtnClick);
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

    void Localization()
    {
        transform.Find("Title/Text").GetComponent<Text>().text = ZHLocalization.GetText("prizePlayTitle");
        transform.Find("HintPanel/Text").GetComponent<Text>().text = ZHLocalization.GetText("prizePlayAvailable");
        transform.Find("HintPanel/Text2").GetComponent<Text>().text = ZHLocalization.GetText("prizePlayHint");
        transform.Find("GetPanel/Title").GetComponent<Text>().text = ZHLocalization.GetText("prizePlayWin");
    }

    void Start()
    {
        CreateItem();
    }

    void CheckprizeArr()
    {
        List<int> prizeList = new List<int>();
        // Bonus entries are encoded as -1, -2, ... so they never collide with skin indices; with
        // three bonus values the list starts -1, -2, -3, followed by the index of each skin not
        // yet owned.
        for (int i = 1; i <= GlobalData.Instance.GetBonusValue().Length; i++)
        {
            prizeList.Add(-1 * i);
        }
        for (int i = 0; i < GlobalData.Instance.GetSkinState().Length; i++)
        {
            if (!GlobalData.Instance.GetSkinState()[i])
            {
                prizeList.Add(i);
            }
        }
        // Draws four distinct candidates without replacement, so the list needs at least four
        // entries; each pick is written straight to PlayerPrefs.
        for (int i = 0; i < prizeArr.Length; i++)
        {
            int prize = prizeList[UnityEngine.Random.Range(0, prizeList.Count)];
            PlayerPrefs.SetInt("prizeType_" + i, prize);
            prizeList.Remove(prize);
        }
    }

    public int[] FreshPrizeArr()
    {
        CheckprizeArr();
        return GetPrizeArr();
    }

    public int[] GetPrizeArr()
    {
        for (int i = 0; i < prizeArr.Length; i++)
        {
            prizeArr[i] = PlayerPrefs.GetInt("prizeType_" + i,0);
        }
		// When all four stored values read 0, the default passed to GetInt for unsaved keys, a
		// fresh set is drawn and read back before returning.
		if(prizeArr[0]==0 && prizeArr[1]==0 && prizeArr[2]==0 && prizeArr[3] == 0)
		{
			CheckprizeArr(); 
			for (int i = 0; i < prizeArr.Length; i++) {
				prizeArr[i] = PlayerPrefs.GetInt ("prizeType_" + i, 0);
			}
		}
        // The returned array is the field itself, so callers share it with this panel.
        return prizeArr;
    }

    void RandomPrizeType()
    {
        List<int> typeList = new List<int>();
        // Three copies of each candidate go into the pool, making twelve types for twelve cards.
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                typeList.Add(prizeArr[i]);
            }
        }
        int index = 0;
        // Reseeds Unity's random generator with the current millisecond, a value from 0 to 999.
        UnityEngine.Random.seed = System.DateTime.Now.Millisecond;
        while (typeList.Count > 0)
        {
            prizeTypeArr[index] = typeList[UnityEngine.Random.Range(0, typeList.Count)];
            // Remove drops only the first equal entry, so each pick removes one copy and every
            // candidate ends up in exactly three slots.
            typeList.Remove(prizeTypeArr[index]);
            index++;
        }
    }

    void CreateItem()
    {
        // Builds the twelve cards once, at scale zero under itemContent; InitItem later addresses
        // them by index 0..11.
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                GameObject item = GameObject.Instantiate(prizeItemPre.gameObject);
                prizeItemTmp = item.GetComponent<PrizeItem>();
                prizeItemTmp.transform.SetParent(itemContent);
                prizeItemTmp.transform.localScale = Vector3.zero;
                prizeItemList.Add(prizeItemTmp);
            }
        }
    }

    void FreshPrizeSprite()
    {
        for (int i = 0; i < prizeImages.Length; i++)
        {
            if (prizeArr[i] >= 0)
            {
                Debug.Log("prizeArr[i]:" + i + "," + prizeImages[i]);
                // Skin icons are looked up by the skin's name plus Idle_01, coin icons by the
                // bonus value; -1 - prize turns -1 into entry 0 and -3 into entry 2.
                prizeImages[i].sprite = ImageLib.Instance.GetPlayerImg(string.Format("{0}{1}_{2}", (SkinType)prizeArr[i], "Idle", "01"));
            }
            else
            {
                prizeImages[i].sprite = ImageLib.Instance.GetUIImg(string.Format("coin_prize_{0}", GlobalData.Instance.GetBonusValue()[-1 - prizeArr[i]]));
            }
        }
    }

    void InitItem()
    {
        for (int i = 0; i < 12; i++)
        {
            prizeItemList[i].Init();
            prizeItemList[i].SetType(prizeTypeArr[i]);
            // The argument grows by 0.15 per card, from 0 for the first card to 1.65 for the
            // twelfth.
            prizeItemList[i].ShowIn(i * 0.15f);
            prizeItemList[i].SetIndex(i);
        }
    }

    public void BtnClick(int index)
    {
        SoundMgr.Instance.PlaySound1("sfx_revealcard_v01");
        prizeItemList[index].Open();
        int openType = 0;
        // GetType here is PrizeItem's own method returning the card's prize int, not the object
        // type.
        int type = prizeItemList[index].GetType();
        for (int i = 0; i < 12; i++)
        {
            prizeItemList[i].CheckType(type);
            if (prizeItemList[i].GetOpen() && prizeItemList[i].GetType() == type)
            {
                openType++;
            }
        }
        // Each prize appears on three cards, so three open matches means all of its cards are
        // open.
        if (openType >= 3)
        {
            for (int i = 0; i < 12; i++)
            {
                prizeItemList[i].CheckEndType(type);
            }
            GetPrize(type);
        }
    }

    void GetPrize(int type)
    {
        StartCoroutine(WaitForOpen(type));
    }

    IEnumerator WaitForOpen(int type)
    {
        // Records in PlayerPrefs that a prize has been opened before the reward is applied.
        PlayerPrefs.SetInt("HasOpenPrize", 1);
        if (type >= 0)
        {
            getSkinImage.sprite = ImageLib.Instance.GetPlayerImg(string.Format("{0}{1}_{2}", (SkinType)type, "Idle", "01"));
            getSkinText.text = ((SkinType)type).ToString();
            // Skins are unlocked through GlobalData; coin prizes are decoded the same way as the
            // icons and added straight to the coin total.
            GlobalData.Instance.SetSkinState((SkinType)type, true);
        }
        else
        {
            int prizeCoin = GlobalData.Instance.GetBonusValue()[-1 - type];
            getSkinImage.sprite = ImageLib.Instance.GetUIImg(string.Format("coin_prize_{0}", prizeCoin));
            getSkinText.text = prizeCoin.ToString();    
            ScoreMgr.Instance.AddCoinInMain(prizeCoin);

        }
        SoundMgr.Instance.StopMusic1();
        // The win panel appears one second after the match, and then a new candidate set is drawn
        // for the next round.
        yield return new WaitForSeconds(1f);
        getPanel.gameObject.SetActive(true);
        FreshPrizeArr();
        SmallPanels.Instance.transform.Find("PrizePanel").GetComponent<PrizeCtrl>().FreshPrizeSprite();
        SoundMgr.Instance.PlaySound1("MiniGameShowStingerDraft1");
    }

    void GetContinueBtnClick()
    {
        getPanel.gameObject.SetActive(false);
        // Closing goes through PanelMgr, which hides this panel, restores the map and returns to
        // the main panel after the mask sweep.
        PanelMgr.Instance.ShowPrizePanel(false);
    }

    public void ShowPanel()
    {
        transform.localPosition = Vector3.zero;
        // Card types are built from prizeArr before the cards are reset, because InitItem hands
        // each card its type from prizeTypeArr.
        RandomPrizeType();
        FreshPrizeSprite();
        InitItem();
    }

    public void HidePanel()
    {
        // Hides the panel by moving it 3000 units to the right rather than deactivating it.
        transform.localPosition = Vector3.right * 3000;
    }
}
