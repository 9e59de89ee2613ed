using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    [Serializable]
    public class StageData
    {
        public string id;
        /// <summary>
        /// "-1" on the last stage.
        /// </summary>
        public string nextStageId;
        public int stageNum;
    }

    [Serializable]
    public class StageDataConfig
    {
        public List<StageData> stageDataList;
        public Dictionary<string, StageData> stageDataDictionary;
    }

    [Serializable]
    public class ChapterData
    {
        public int chapter;
        /// <summary>
        /// The ids of the chapter's stages, in order.
        /// </summary>
        public List<string> chapterList;
    }

    [Serializable]
    public class ChapterConfig
    {
        public List<ChapterData> ChapterDataList;
    }

    [Serializable]
    public class CharacterData
    {
        public string Id;
        /// <summary>
        /// Zero-based; 9 is the maximum.
        /// </summary>
        public int Level;
        public int attack;
        public int defence;
        public int hp;
        public float CDTime;
    }

    [Serializable]
    public class CharacterDataConfig
    {
        public List<CharacterData> characterDataList;
        public Dictionary<string, CharacterData> characterDataDictionary;
    }

    /// <summary>
    /// The stats and costs of one level of a hero, keyed by hero id and level, e.g. "107003". A negative
    /// cost means that way of paying is not offered.
    /// </summary>
    [Serializable]
    public class CharacterGrowData
    {
        public string id;
        public int attack;
        public int defence;
        public int hp;
        public int goldNeed;
        public int diamondNeed;
        public int adsNeed;
        public string skeletonName;
    }

    [Serializable]
    public class CharacterGrowDataConfig
    {
        public List<CharacterGrowData> characterGrowDataList;
        public Dictionary<string, CharacterGrowData> characterGrowDataDictionary;
    }

    /// <summary>
    /// The player's progress and purse.
    /// </summary>
    [Serializable]
    public class Profile
    {
        /// <summary>
        /// The id of the stage the player is up to.
        /// </summary>
        public string MainMissionProgress;
        public int gold;
        public int diamond;
    }

    /// <summary>
    /// The game's tables and the player's profile, read from Resources/Data/GameData.
    /// </summary>
    [Serializable]
    public class StrategyGameData
    {
        public static StrategyGameData Instance { get; private set; }

        public StageDataConfig stageDataConfig;
        public ChapterConfig chapterConfig;
        public CharacterDataConfig characterDataConfig;
        public CharacterGrowDataConfig characterGrowDataConfig;
        public Profile profile;
        /// <summary>
        /// The stage fought last.
        /// </summary>
        public string currentStageId;

        public static void Load()
        {
            var data = JsonUtility.FromJson<StrategyGameData>(Resources.Load<TextAsset>("Data/GameData").text);
            data.stageDataConfig.stageDataDictionary = data.stageDataConfig.stageDataList.ToDictionary(stage => stage.id);
            data.characterDataConfig.characterDataDictionary = data.characterDataConfig.characterDataList.ToDictionary(character => character.Id);
            data.characterGrowDataConfig.characterGrowDataDictionary = data.characterGrowDataConfig.characterGrowDataList.ToDictionary(grow => grow.id);
            Instance = data;
        }
    }
}
