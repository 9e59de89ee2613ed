/*
 * Shows the upgrade panel for the character whose ID is read from UpgradePlayerContext.ID: current
 * and next attack, defence and hp, a localized description, and a display-only copy of the
 * character model. Stats come from grow rows keyed by ID plus a three-digit number, where row
 * Level+1 holds the current stats and row Level+2 the next ones. The coin, ads and diamond buttons
 * are initialized with a row and call Success after an upgrade. Success writes the new stats and
 * Level into the shared StrategyGameData entry, raises the context's characterUpgradeEvent and
 * refreshes the panel. The code treats Level 9 as the top, with a reduced, disabled layout.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class UpgradePlayerView : BaseView
{
    Text txt_atkBefore;
    Text txt_atkAfter;
    Text txt_defBefore;
    Text txt_defAfter;
    Text txt_liveBefore;
    Text txt_liveAfter;
    Text txt_cdBefore;
    Text txt_cdAfter;
    Text txt_level;
    Text txt_information;
    Text txt_coinUp;
    Text txt_videoUp;
    Text txt_diamondUp;

    Image img_character;

    ZendaRa.ButtonCoin btn_coinUpgrade;
    ZendaRa.ButtonAds btn_videoUpgrade;
    ZendaRa.ButtonDiamond btn_diamondUpgrade;
    Button btn_close;

    /// <summary>
    /// Parent of the instantiated model; ModelLoad clears it before each load, and pausing hides
    /// it.
    /// </summary>
    UnityEngine.Transform stage;

    Transform up_after;
    Transform up_before;

    Transform Shadow;


    PlayerScrollHelper scroller;
    /// <summary>
    /// Character key, used for the character entry, as the prefix of grow-row keys and in the model
    /// prefab path.
    /// </summary>
    string ID;

    /// <summary>
    /// Layout of the three payment containers; CheckButton sets its spacing.
    /// </summary>
    HorizontalLayoutGroup hlg;

    public override void InitOnce()
    {
        base.InitOnce();

        // ID must be set before CheckButton, which looks up grow rows through it, and GetElements
        // must run before CheckButton because CheckButton writes to hlg.
        ID = UpgradePlayerContext.ID;
        GetElements();
        CheckButton();
        // Already at Level 9: the buttons get the character entry instead of a grow row, the coin
        // and ads buttons are hidden, all three are disabled, and only the before column is shown,
        // moved to x 135. Its stats come from row ID+"010", and the label reads LV.10.
        if (StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].Level == 9)
        {
            btn_coinUpgrade.Init(StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID], Success, true);
            btn_videoUpgrade.Init(StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID], Success, true);
            btn_diamondUpgrade.Init(StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID], Success, true);
            if (btn_coinUpgrade.gameObject.activeSelf)
                btn_coinUpgrade.gameObject.SetActive(false);
            if (btn_videoUpgrade.gameObject.activeSelf)
                btn_videoUpgrade.gameObject.SetActive(false);
            up_after.gameObject.SetActive(false);
            up_before.GetComponent<RectTransform>().localPosition = new Vector3(135, 0, 0);
            btn_coinUpgrade.gameObject.GetComponent<Button>().interactable = false;
            btn_diamondUpgrade.gameObject.GetComponent<Button>().interactable = false;
            btn_videoUpgrade.gameObject.GetComponent<Button>().interactable = false;

            btn_close.onClick.AddListener(OnClikClose);
            txt_atkBefore.text = StrategyGameData.Instance.characterGrowDataConfig.characterGrowDataDictionary[ID + "010"].attack.ToString();
            txt_defBefore.text = StrategyGameData.Instance.characterGrowDataConfig.characterGrowDataDictionary[ID + "010"].defence.ToString();
            txt_liveBefore.text = StrategyGameData.Instance.characterGrowDataConfig.characterGrowDataDictionary[ID + "010"].hp.ToString();
            RefreshStaticInfo();
            txt_level.text = "LV." + (StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].Level + 1).ToString();
        }
        else
        {
            // Below Level 9 the buttons are given row Level+2 through GetGrowData, then stats,
            // description and model are filled in.
            AddListener();
            RefreshDynamicInfo();
            RefreshStaticInfo();
        }
    }

    /// <summary>
    /// A negative cost in the next grow row hides that payment option's whole container. The button
    /// list spacing is then reset from which of the three containers are active.
    /// </summary>
    void CheckButton()
    {
        // Each check re-reads the next-level row, which is row Level+2 or its fallback.
        if (GetGrowData().diamondNeed < 0)
        {
            btn_diamondUpgrade.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            btn_diamondUpgrade.transform.parent.gameObject.SetActive(true);
        }
        if (GetGrowData().goldNeed < 0)
        {
            btn_coinUpgrade.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            btn_coinUpgrade.transform.parent.gameObject.SetActive(true);
        }
        if (GetGrowData().adsNeed < 0)
        {
            btn_videoUpgrade.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            btn_videoUpgrade.transform.parent.gameObject.SetActive(true);
        }


        var diamondActive = btn_diamondUpgrade.transform.parent.gameObject.activeSelf;
        var coinActive = btn_coinUpgrade.transform.parent.gameObject.activeSelf;
        var adsActive = btn_videoUpgrade.transform.parent.gameObject.activeSelf;
        // Checked case by case, spacing ends at 100 when exactly two containers are visible or
        // when none is, and at 0 when one or all three are; the last test is evaluated as
        // (diamondActive == coinActive) == adsActive.
        hlg.spacing = 0;
        if(diamondActive==coinActive && adsActive==false)
        {
            hlg.spacing = 100;
        }
        else if(adsActive==coinActive && diamondActive==false)
        {
            hlg.spacing = 100;
        }
        else if(adsActive==diamondActive  && coinActive==false)
        {
            hlg.spacing = 100;
        }
        if (diamondActive == coinActive == adsActive)
            hlg.spacing = 0;
    }
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        gameObject.SetActive(true);
    }
    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        // The view destroys itself on exit, so a later visit needs a new instance.
        Destroy(gameObject);
    }
    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        // Pausing hides only the model stage; the rest of the panel stays as it is.
        stage.gameObject.SetActive(false);
    }
    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        stage.gameObject.SetActive(true);
    }

    void GetElements()
    {
        // Every path must match the prefab hierarchy: Find returns null for a missing child, and
        // the GetComponent call on it then throws.
        hlg = transform.Find("bg/ButtonList").GetComponent<HorizontalLayoutGroup>();
        txt_atkBefore = transform.Find("bg/upgrade_before/attack/Text").GetComponent<Text>();
        txt_defBefore = transform.Find("bg/upgrade_before/defense/Text").GetComponent<Text>();
        txt_liveBefore = transform.Find("bg/upgrade_before/live/Text").GetComponent<Text>();

        txt_atkAfter = transform.Find("bg/upgrade_after/attack (1)/Text").GetComponent<Text>();
        txt_defAfter = transform.Find("bg/upgrade_after/defense (1)/Text").GetComponent<Text>();
        txt_liveAfter = transform.Find("bg/upgrade_after/live (1)/Text").GetComponent<Text>();

        txt_cdBefore = transform.Find("bg/upgrade_before/cd/Text").GetComponent<Text>();
        txt_cdAfter = transform.Find("bg/upgrade_after/cd/Text").GetComponent<Text>();

        txt_information = transform.Find("bg/Image/Text").GetComponent<Text>();

        btn_coinUpgrade = transform.Find("bg/ButtonList/gold/ButtonUP_Unlock").GetComponent<ZendaRa.ButtonCoin>();
        btn_videoUpgrade = transform.Find("bg/ButtonList/ads/ButtonUP_Unlock (1)").GetComponent<ZendaRa.ButtonAds>();
        btn_diamondUpgrade = transform.Find("bg/ButtonList/diamond/ButtonUP_Unlock (2)").GetComponent<ZendaRa.ButtonDiamond>();
        btn_close = transform.Find("bg/Button_close").GetComponent<Button>();

        up_before = transform.Find("bg/upgrade_before");
        up_after = transform.Find("bg/upgrade_after");

        stage = transform.Find("Len/Stage");
        Shadow = transform.Find("bg/Shadow");


        txt_level = transform.Find("bg/LV").GetComponent<Text>();

        txt_coinUp = transform.Find("bg/ButtonList/gold/ButtonUP_Unlock/Text (1)").GetComponent<Text>();
        txt_videoUp = transform.Find("bg/ButtonList/ads/ButtonUP_Unlock (1)/Text (1)").GetComponent<Text>();
        txt_diamondUp = transform.Find("bg/ButtonList/diamond/ButtonUP_Unlock (2)/Text (1)").GetComponent<Text>();
        //多语言贡献
        switch (LTLocalization.LanguageType)
        {
            // Only CN and EN swap the description font from Resources; any other language keeps
            // the prefab's font.
            case LanguageType.CN:
                txt_information.font = Resources.Load<Font>("fonts/汉仪粗圆简");
                break;
            case LanguageType.EN:
                txt_information.font = Resources.Load<Font>("fonts/Berlin Sans FB Demi");
                break;
        }

        // All three button labels use the same text key, 1014.
        txt_coinUp.text = LTLocalization.GetText("1014");
        txt_videoUp.text = LTLocalization.GetText("1014");
        txt_diamondUp.text = LTLocalization.GetText("1014");
    }

    private void AddListener()
    {
        // Each button gets the next-level row and Success as its callback; the false flag is the
        // one that InitOnce and Success set to true for the top level.
        btn_coinUpgrade.Init(GetGrowData(), Success,false);
        btn_videoUpgrade.Init(GetGrowData(), Success, false);
        btn_diamondUpgrade.Init(GetGrowData(), Success, false);
        btn_close.onClick.AddListener(OnClikClose);
    }

    private void Success()
    {
        // Level here is still the value before the upgrade, so 8 means this upgrade reaches 9. The
        // buttons switch to the top-level state as in InitOnce, except that the after column is
        // scaled to zero instead of being deactivated.
        if (StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].Level == 8)
        {
            btn_coinUpgrade.Init(StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID], Success, true);
            btn_videoUpgrade.Init(StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID], Success, true);
            btn_diamondUpgrade.Init(StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID], Success, true);
            if (btn_coinUpgrade.gameObject.activeSelf)
                btn_coinUpgrade.gameObject.SetActive(false);
            if (btn_videoUpgrade.gameObject.activeSelf)
                btn_videoUpgrade.gameObject.SetActive(false);
            up_after.localScale = Vector3.zero;
            up_before.GetComponent<RectTransform>().localPosition = new Vector3(135, 0, 0);
            btn_coinUpgrade.gameObject.GetComponent<Button>().interactable = false;
            btn_diamondUpgrade.gameObject.GetComponent<Button>().interactable = false;
            btn_videoUpgrade.gameObject.GetComponent<Button>().interactable = false;
        }
        else
        {
            // The buttons need the row for the following upgrade. Read before Level++, Level+3
            // equals the new Level+2: Level 3 gives row 006, which GetGrowData returns once Level
            // becomes 4.
            btn_coinUpgrade.Init(GetNextGrowData(), Success, false);
            btn_videoUpgrade.Init(GetNextGrowData(), Success, false);
            btn_diamondUpgrade.Init(GetNextGrowData(), Success, false);
        }
        // Stats are copied from row Level+2 before Level is incremented, so the new level L ends
        // up with row L+1; swapping these steps would copy the row one level too far.
        StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].attack = GetGrowData().attack;
        StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].defence = GetGrowData().defence;
        StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].hp = GetGrowData().hp;
        StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].Level++;

        // Character 107 also copies its new level into entry 999.
        if (ID == "107")
        {
            StrategyGameData.Instance.characterDataConfig.characterDataDictionary["999"].Level = StrategyGameData.Instance.characterDataConfig.characterDataDictionary["107"].Level;
        }

        // The new level is passed to the context's csi, which is then sent with
        // characterUpgradeEvent.
        UpgradePlayerContext.Instance.csi.AddPlayerLevel(StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].Level);
        UpgradePlayerContext.Instance.characterUpgradeEvent.Invoke(UpgradePlayerContext.Instance.csi);
        RefreshDynamicInfo();
        RefreshStaticInfo();
    }

    private void OnClikClose()
    {
        ZendaRa.AudioManager.Instance.PlayTone("UI_Click");
        ZendaRa.Singleton<ZendaRa.ContextManager>.Instance.Pop();
    }

    void RefreshDynamicInfo()
    {
        // CheckButton runs first so the payment containers follow the costs in the new next-level
        // row.
        CheckButton();
        // Level 0 shows the character entry's own stats, Levels 1 to 8 show row Level+1 (ID 107 at
        // Level 4 reads 107005), and Level 9 shows GetGrowData's row, so the before and after
        // columns match there.
        if (StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].Level == 0)
        {
            txt_atkBefore.text = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].attack.ToString();
            txt_defBefore.text = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].defence.ToString();
            txt_liveBefore.text = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].hp.ToString();
            txt_cdBefore.text = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].CDTime.ToString();
        }
        else if (StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].Level != 9)
        {
            int a = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].Level;
            txt_atkBefore.text = StrategyGameData.Instance.characterGrowDataConfig.characterGrowDataDictionary[ID + (a + 1).ToString("D3")].attack.ToString();
            txt_defBefore.text = StrategyGameData.Instance.characterGrowDataConfig.characterGrowDataDictionary[ID + (a + 1).ToString("D3")].defence.ToString();
            txt_liveBefore.text = StrategyGameData.Instance.characterGrowDataConfig.characterGrowDataDictionary[ID + (a + 1).ToString("D3")].hp.ToString();
            txt_cdBefore.text = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].CDTime.ToString();
        }
        else
        {
            txt_atkBefore.text = GetGrowData().attack.ToString();
            txt_defBefore.text = GetGrowData().defence.ToString();
            txt_liveBefore.text = GetGrowData().hp.ToString();
            txt_cdBefore.text = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].CDTime.ToString();
        }
        txt_atkAfter.text = GetGrowData().attack.ToString();
        txt_defAfter.text = GetGrowData().defence.ToString();
        txt_liveAfter.text = GetGrowData().hp.ToString();
        // CD is read from the character entry for both columns; nothing in this upgrade path
        // changes it.
        txt_cdAfter.text = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].CDTime.ToString();

        // Level is shown one-based: a stored Level 0 reads LV.1.
        txt_level.text = "LV." + (StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].Level + 1).ToString();
    }

    void RefreshStaticInfo()
    {
        string csd_id = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].Id;

        // The description key is the numeric Id plus 1901, so Id 107 gives key 2008; a non-numeric
        // Id makes Convert.ToInt32 throw.
        csd_id = (System.Convert.ToInt32(csd_id) + 1901).ToString();

        txt_information.text = LTLocalization.GetText(csd_id);

        ModelLoad();
    }

    /// <summary>
    /// 加载载入这个界面的ecs
    /// </summary>
    void ModelLoad()
    {
        // The previous model is removed so the stage holds only the newly loaded copy.
        if (stage.transform.childCount != 0)
        {
            stage.transform.DestroyChildren();
        }

        var csi = Resources.Load("Prefab/Character/Mx-" + ID) as GameObject;
        var ran = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].Level;
        ran++;
        // ran is the one-based level. From Level 2 on (ran 3 and up) the skin name comes from row
        // ID+ran, so Level 4 reads row 005. The name is written onto the loaded prefab's skeletons
        // before Instantiate, so the new copy starts with that skin.
        if (ran > 2)
        {
            var ss = csi.transform.Find("Skeleton").GetComponentsInChildren<Spine.Unity.SkeletonAnimation>();
            for (int i = 0; i < ss.Length; i++)
            {
                ss[i].initialSkinName = StrategyGameData.Instance.characterGrowDataConfig.characterGrowDataDictionary[ID + ran.ToString("D3")].skeletonName;
            }
        }


        // The model is parented without keeping world position, then its local position and scale
        // are reset, so it sits at the stage origin at unit scale.
        GameObject character = GameObject.Instantiate(csi, stage, false);
        character.transform.localPosition = Vector3.zero;
        character.transform.localScale = Vector3.one;


        //升级界面将用来加载模型的删除 
        GameObject.Destroy(character.GetComponent<BlastUpMovement_Common>());
        // Object.Destroy removes these components at the end of the frame, not at once.
        GameObject.Destroy(character.GetComponent<AI_Mx100>());

        GameObject.Destroy(character.GetComponent<GroundMovement_Mx100>());
        GameObject.Destroy(character.GetComponent<Attacks_Mx100>());
        GameObject.Destroy(character.GetComponent<DamageMovement_Common>());
        GameObject.Destroy(character.GetComponent<IdleMovement_Common>());
        GameObject.Destroy(character.GetComponent<DodgeMovement_Common>());
        GameObject.Destroy(character.GetComponent<DeathMovement_Common>());
        GameObject.Destroy(character.GetComponent<ZendaRa.StrategyGameKit.Character>());

        // The animation change runs in a coroutine owned by this view.
        StartCoroutine(PlayAni(character));
    }

    IEnumerator PlayAni(GameObject character)
    {
        var skAni = character.transform.Find("Skeleton").GetComponentsInChildren<Spine.Unity.SkeletonAnimation>();

        // After one second, each skeleton switches to IDLE1 and plays it once without looping.
        yield return Yielders.GetWaitForSeconds(1f);

        for (int i = 0; i < skAni.Length; i++)
        {
            skAni[i].loop = false;
            skAni[i].AnimationName = "IDLE1";
        }
    }

    CharacterGrowData GetNextGrowData()
    {
        int level = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].Level;
        // Row Level+3 has no fallback, so a missing key throws KeyNotFoundException; Success calls
        // this only when Level is not 8.
        level += 3;
        var nextKey = ID + level.ToString("D3");
        var currentGrowData = StrategyGameData.Instance.characterGrowDataConfig.characterGrowDataDictionary[nextKey];
        return currentGrowData;
    }

    CharacterGrowData GetGrowData()
    {
        int level = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[ID].Level;
        // The next-level row is Level+2, and row Level+1 is used when that key is missing: ID 107
        // at Level 9 tries 107011 and, if it is absent, returns 107010.
        level += 2;
        var nextKey = ID + level.ToString("D3");
        if (StrategyGameData.Instance.characterGrowDataConfig.characterGrowDataDictionary.ContainsKey(nextKey))
        {
            var currentGrowData = StrategyGameData.Instance.characterGrowDataConfig.characterGrowDataDictionary[nextKey];
            return currentGrowData;
        }
        else
        {
            nextKey = ID + (level - 1).ToString("D3");
            return StrategyGameData.Instance.characterGrowDataConfig.characterGrowDataDictionary[nextKey];
        }
    }
}
