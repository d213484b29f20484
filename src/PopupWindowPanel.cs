/*
 * Persistent popup that offers a random uncollected skin in exchange for watching an ad. Show
 * creates the instance from a Resources prefab on first use and only reports closing. On later
 * calls it opens the window if GetShowBool allows it and the level is at least 3, and SetData then
 * picks the skin. Every path that leaves no window open invokes CloseCallBack, as does closing the
 * window, and a successful ad collects and equips the skin before closing.
 */
using UnityEngine;
using UnityEngine.UI;
using TalraTia.Tech;
using TalraTia.Tech.Items;
using TalroDor.Internal.Settings;
using Obdatec;
using Obdatec.Extend;
using System.Collections.Generic;

public class PopupWindowPanel : MonoBehaviour
{
    public static PopupWindowPanel Instance;
    public static System.Action CloseCallBack;
    public GameObject mGO;
    public Toggle mPlayAdToggle;
    public GameObject mWindow;
    public GameObject mAdButton;
    public GameObject mCloseButton;
    public Image mIcon;
    [SerializeField]
    TalraTia.Tool.Shop.SubCategoryData mRVSkinData;//在Unity中赋值
    TalraTia.Tech.Items.Skin currentSkin;
    List<TalraTia.Tech.Items.Skin> skins = new List<TalraTia.Tech.Items.Skin>();
    public static int ShowNum;

    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    public static void Show()
    {
        if (!Instance)
        {
            Instance = (Instantiate(Resources.Load("PopupWindowCanvas")) as GameObject).GetComponent<PopupWindowPanel>();

            CloseCallBack?.Invoke();
            ShowNum = 0;
            return;
        }

        // GetShowBool runs first, so it can reset ShowNum and set its level-3 flag even when the
        // level check then refuses the popup.
        if (!Instance.GetShowBool() || CurrentLevel.instance.currentLevel < 3)
        {
            CloseCallBack?.Invoke();
            return;
        }
        Instance.SetData();

    }


    //激励视频是否有皮肤
    void SetData()
    {
        if (!MonoSingleton<ADManager, ADBase>.Instance.IsAdReady("skin_mfzs"))
        {
            CloseCallBack?.Invoke();
            return;
        }
        skins.Clear();
        if (mRVSkinData is TalraTia.Tool.Shop.SubCategorySkinData)
        {
            TalraTia.Tool.Shop.SubCategorySkinData rvSkinData = mRVSkinData as TalraTia.Tool.Shop.SubCategorySkinData;
            // Candidates are enabled skins that are not yet collected. If the data asset is not
            // the skin subtype, the list stays empty and the popup closes.
            skins = rvSkinData.skins.FindAll(x => !x.IsCollected && x.enabled);

        }

        if (skins.Count == 0) { CloseCallBack?.Invoke(); return; }
        int index = Random.Range(0, skins.Count);
        currentSkin = skins[index];
        mIcon.sprite = currentSkin.icon;


        PlayerPrefs.SetInt("IsPlayAd", 1);
        // The pref is set to 1 just above, so the toggle always opens switched on and the ad
        // button enabled.
        mPlayAdToggle.isOn = PlayerPrefs.GetInt("IsPlayAd", 0) == 1;
        // Removing the listener first keeps repeated openings from stacking the same listener.
        mPlayAdToggle.onValueChanged.RemoveListener(OnClickToggle);
        mPlayAdToggle.onValueChanged.AddListener(OnClickToggle);

        mWindow.SetActive(true);
        mCloseButton.SetActive(false);
        mAdButton.GetComponent<Button>().interactable = true;
        // The close button appears only after a one-second delay queued on the global task queue.
        GlobalTaskQueue.AddTask(new GlobalTaskQueue.DelegateTask(() =>
        {
            mCloseButton.SetActive(true);
        }), 1f, "");
    }

    // Update is called once per frame
    void Update()
    {
    }


    public void OnClickCloseButton()
    {
        mWindow.SetActive(false);
        CloseCallBack?.Invoke();
    }

    public void OnClickToggle(bool isOn)
    {
        PlayerPrefs.SetInt("IsPlayAd", isOn ? 1 : 0);
        mAdButton.GetComponent<Button>().interactable = isOn;
    }

    public void OnClickPlayAd()
    {
        mAdButton.GetComponent<Button>().interactable = false;
        MonoSingleton<ADManager, ADBase>.Instance.OpenAd("skin_mfzs", CallBack);
    }

    void CallBack(bool isTrue)
    {
        mAdButton.GetComponent<Button>().interactable = true;
        if (!isTrue)
        {
            return;
        }
        SkinManager.Instance.RestIsUsed();
        SkinManager.Instance.CollectSkin(currentSkin);
        currentSkin.IsUsed = true;
        OnClickCloseButton();
    }

    //判断是否显示激励视频
    bool GetShowBool()
    {
        bool showBool = false;

        // Allows the popup when ShowNum is 0 or above 3 and restarts the count; values 1 to 3
        // block it unless the level-3 rule below applies.
        if (ShowNum > 3 || ShowNum == 0)
        {
            ShowNum = 0;
            showBool = true;
        }

        // On level 3, a PlayerPrefs flag lets this rule force the popup only once for the stored
        // prefs.
        if ((CurrentLevel.instance.currentLevel == 3) && PlayerPrefs.GetInt($"CurrentLevel.instance.currentLevel==3", 0) == 0)
        {
            PlayerPrefs.SetInt($"CurrentLevel.instance.currentLevel==3", 1);
            ShowNum = 0;
            showBool = true;
        }

        return showBool;

    }





}
