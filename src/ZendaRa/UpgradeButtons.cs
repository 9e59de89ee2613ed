using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using ZendaRa.StrategyGameKit;

namespace ZendaRa
{
    /// <summary>
    /// A payment button of the upgrade screen. Init sets what the next click buys: a grow row, or at max
    /// level the character itself, when a click does nothing. A later Init replaces the earlier one.
    /// </summary>
    public abstract class ButtonUpgrade : MonoBehaviour
    {
        protected CharacterGrowData growData;
        protected Action success;
        protected bool isMax;

        void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        public void Init(CharacterGrowData growData, Action success, bool isMax)
        {
            this.growData = growData;
            this.success = success;
            this.isMax = isMax;
        }

        public void Init(CharacterData characterData, Action success, bool isMax)
        {
            this.growData = null;
            this.success = success;
            this.isMax = isMax;
        }

        void OnClick()
        {
            if (isMax) return;
            AudioManager.Instance.PlayTone("UI_Click");
            Pay();
        }

        /// <summary>
        /// Pays for the upgrade and calls success, or does not.
        /// </summary>
        protected abstract void Pay();
    }

    /// <summary>
    /// Pays goldNeed; with too little gold nothing happens.
    /// </summary>
    public class ButtonCoin : ButtonUpgrade
    {
        protected override void Pay()
        {
            Profile profile = StrategyGameData.Instance.profile;
            if (profile.gold < growData.goldNeed) return;
            profile.gold -= growData.goldNeed;
            success();
        }
    }

    /// <summary>
    /// Pays diamondNeed; with too few diamonds the no-diamond tip opens instead.
    /// </summary>
    public class ButtonDiamond : ButtonUpgrade
    {
        protected override void Pay()
        {
            Profile profile = StrategyGameData.Instance.profile;
            if (profile.diamond < growData.diamondNeed)
            {
                Singleton<ContextManager>.Instance.Push(new NoDiamondTipContext());
                return;
            }
            profile.diamond -= growData.diamondNeed;
            success();
        }
    }

    /// <summary>
    /// Pays by watching one rewarded video to the end.
    /// </summary>
    public class ButtonAds : ButtonUpgrade
    {
        protected override void Pay()
        {
            Advertisement.Show("rewardedVideo", new ShowOptions
            {
                resultCallback = result =>
                {
                    if (result == ShowResult.Finished) success();
                }
            });
        }
    }
}
