/*
 * Shows the chapter and stage map: one button per chapter in a scroll list, plus one of three map
 * prefabs holding seven stage slots for the chapter on view. InitOnce runs Init, which reads
 * stage, chapter and progress data and builds the chapter buttons. Init then picks the chapter to
 * show (the chapter of the last fight, a chapter just reached, or the highest unlocked one) and
 * calls DisplayMapInfo to mark cleared, current and locked slots. OnChapterButtonClick rebuilds
 * the map for another chapter the same way. Update turns a press, hold and release over a slot's
 * polygon collider into a grey tint and then a pushed LevelInfoContext for that stage, and
 * GuideUse makes the same push when a guide event names a slot. The static tempChapter carries the
 * shown chapter from one instance to the next, and isStopRaycast, set by the pause and resume
 * hooks, stops input while another view covers this one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// InitOnce must run before the first Update, because Update and ColorRestore dereference the seven
/// slot colliders and images that only Init fills.
/// </summary>
public class MapView : BaseView
{
    /// <summary>
    /// Points at the enabled MapView. OnEnable sets it and OnDisable clears it, so it is null
    /// whenever the view's GameObject is inactive.
    /// </summary>
    public static MapView Instance;
    /// <summary>
    /// The slot image's color at the moment of the last press. Update writes it back on drag-off or
    /// release, and GuideUse writes it back before opening a stage, which undoes the grey press
    /// tint.
    /// </summary>
    Color originalColor = Color.white;

	/// <summary>
	/// Dark tint that DisplayMapInfo puts on slots beyond the player's progress. Each slot tinted
	/// this way also has its collider disabled.
	/// </summary>
	Color coverColor = new Color(0.3529412f, 0.3529412f, 0.3529412f);

	/// <summary>
	/// 关闭射线检测
	/// </summary>
	[HideInInspector]
	public bool isStopRaycast = false;

	/// <summary>
	/// Stage and chapter tables from StrategyGameData, read once in Init. The code treats
	/// stageDataList as seven stages per chapter entry, so stage n of chapter entry m sits at index
	/// n + m * 7.
	/// </summary>
	List<ChapterData> chapterDataList;
	List<StageData> stageDataList;
	/// <summary>
	/// Keyed by stage id. It supplies the next stage id and the stageNum of the progress stage.
	/// </summary>
	Dictionary<string, StageData> stageDataDictionary;

	/// <summary>
	/// Chapter that contains the progress stage. Buttons for higher chapters are locked, and
	/// chapterBtnList holds only chapters 1 to this one.
	/// </summary>
	int currentHighChapter;
	/// <summary>
	/// Stage id of the player's main mission progress, from the saved profile.
	/// </summary>
	string currentStageId;
	/// <summary>
	/// Stage id that StrategyGameData holds as its current stage. It is used to find the chapter of
	/// the last fight.
	/// </summary>
	string fightStageId;
	/// <summary>
	/// Next stage after the progress stage. The value "-1" sends Init down a separate branch.
	/// </summary>
	string nextStageId;

	/// <summary>
	/// Starts as the chapter of the progress stage, but Init overwrites it with chapter % 3 when
	/// choosing a prefab. After Init it holds 0, 1 or 2, not a chapter number.
	/// </summary>
	int currentChapter;
	/// <summary>
	/// Chapter of the last fight. Like currentChapter, it is reduced to chapter % 3 when it picks
	/// the prefab.
	/// </summary>
	int fightChapter;
	/// <summary>
	/// Name of the slot collider under the last press. ColorRestore sets it to empty, so a release
	/// after dragging off a slot opens nothing.
	/// </summary>
	string colliderName;

	/// <summary>
	/// Scroll content that the chapter buttons are parented to. Init moves it so that a high
	/// chapter's button is in view.
	/// </summary>
	Transform chapterParent;

	/// <summary>
	/// Number of the chapter now on the map. It is static, so it keeps its value when this
	/// component is recreated. Init compares that old value with the highest chapter to detect a
	/// chapter reached for the first time.
	/// </summary>
	private static int tempChapter;

	/// <summary>
	/// Instance of the map prefab for the shown chapter. OnChapterButtonClick destroys and replaces
	/// it.
	/// </summary>
	GameObject mapObj;

	/// <summary>
	/// Scratch references used only while Init creates the chapter buttons.
	/// </summary>
	Button chapterBtn;
	Text chapterText;
	/// <summary>
	/// Unlocked chapter buttons in chapter order, so index i holds chapter i + 1. Locked buttons
	/// are created but never added.
	/// </summary>
	List<Button> chapterBtnList;
	
	Button buttonReturn;

	/// <summary>
	/// Polygon colliders of the seven slots, found at Button_k/mapk on each new map. Their names
	/// ("map1" to "map7") are what colliderName, ColorRestore and the guide event are compared
	/// against.
	/// </summary>
	PolygonCollider2D map1Collider;
	PolygonCollider2D map2Collider;
	PolygonCollider2D map3Collider;
	PolygonCollider2D map4Collider;
	PolygonCollider2D map5Collider;
	PolygonCollider2D map6Collider;
	PolygonCollider2D map7Collider;

	/// <summary>
	/// Images on Button_1 to Button_7 of the current map. Update tints them while a slot is
	/// pressed.
	/// </summary>
	Image map1Image;
	Image map2Image;
	Image map3Image;
	Image map4Image;
	Image map5Image;
	Image map6Image;
	Image map7Image;	

	/// <summary>
	/// Parent, prefab and instance of the fighting marker. A non-null prefab tells DisplayMapInfo
	/// the marker already exists, which limits it to one per map. OnChapterButtonClick sets prefab
	/// to null so the next map gets its own marker.
	/// </summary>
	Transform parentTran;
	GameObject prefab;
	GameObject obj;

	/// <summary>
	/// Registers GuideUse for guide block events each time the view is enabled.
	/// </summary>
	void OnEnable()
	{
        Instance = this;
		Singleton<XJEventManager>.Instance.AddListener(XJEventType.GUIDE_EVENT_BLOCK, new EventHandler(GuideUse));
	}

    /// <summary>
    /// Mirrors OnEnable. It unsubscribes with a new delegate for the same method and clears
    /// Instance.
    /// </summary>
    void OnDisable()
	{
        Instance = null;
		Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.GUIDE_EVENT_BLOCK, new EventHandler(GuideUse));
	}

	/// <summary>
	/// Builds the whole view from saved progress. currentStageId must be a key of
	/// stageDataDictionary, or the indexer throws KeyNotFoundException before anything is built.
	/// </summary>
	void Init()
    {
		buttonReturn = transform.Find("Button_close").GetComponent<Button>();
		chapterParent = transform.Find("scrollrect/mask/content").transform;
		chapterBtnList = new List<Button>();

		stageDataList = StrategyGameData.Instance.stageDataConfig.stageDataList;
		chapterDataList = StrategyGameData.Instance.chapterConfig.ChapterDataList;
		stageDataDictionary = StrategyGameData.Instance.stageDataConfig.stageDataDictionary;
		currentStageId = StrategyGameData.Instance.profile.MainMissionProgress;
		nextStageId = stageDataDictionary[currentStageId].nextStageId;
		fightStageId = StrategyGameData.Instance.currentStageId;
		//根据id定位到当前章节                                                                     
		for (int i = 0; i < chapterDataList.Count; i++)
		{
			for (int j = 0; j < chapterDataList[i].chapterList.Count; j++)
			{
				if (chapterDataList[i].chapterList[j] == currentStageId)
				{
					currentChapter = chapterDataList[i].chapter;
					currentHighChapter = currentChapter;
				}
				if (chapterDataList[i].chapterList[j] == fightStageId)
				{
					fightChapter = chapterDataList[i].chapter;
				}
			}
		}		

        int chapterCount = 0;
        string path = "View/HomeScene/Button_chapter";
        GameObject tempObj = Resources.Load(path) as GameObject;
		//生成章节按钮                                                                           
		chapterCount = chapterDataList[chapterDataList.Count - 1].chapter;  //通过章节数据的最后一个元素就可以算出总共有多少章
		// Buttons are numbered from 1. The button name "chapter" + i and the position in
		// chapterBtnList both follow that number.
		for (int i = 1; i <= chapterCount; i++)
		{
			chapterBtn = Instantiate(tempObj).GetComponent<Button>();
			chapterBtn.gameObject.name = "chapter" + i;
			chapterBtn.transform.SetParent(chapterParent);
			chapterBtn.transform.localScale = Vector3.one;

			// A chapter beyond progress gets a disabled button with the locked sprite and stays
			// out of chapterBtnList.
			if (i > currentHighChapter)
			{
				chapterBtn.enabled = false;
				chapterBtn.image.sprite = WiardGameData.Instance.UISpriteArray.mySprites[2];
			}
			else if (i == currentHighChapter)
			{
				// Past chapter six, the content is scrolled so the right button shows. With i = 8
				// the y becomes 320 + 7 * 100 = 1020. After a fight the offset uses the fight's
				// chapter instead; fightChapter 7 gives 920.
				if (i > 6)
				{
					if (HomeSceneManager.enterHomeSceneMode == EnterHomeSceneMode.none)
					{
						 chapterParent.localPosition = new Vector3(chapterParent.localPosition.x, 320 + (i - 1) * 100, 0);
					}
					else
					{
						chapterParent.localPosition = new Vector3(chapterParent.localPosition.x, 320 + (fightChapter - 1) * 100, 0);
					}
				}
				// OnChapterButtonClick treats its argument as a chapter number and indexes
				// chapterBtnList with it minus one.
				chapterBtn.GetComponent<MapChapterBtn>().Initialize(i, OnChapterButtonClick);
				chapterBtnList.Add(chapterBtn);
			}
			else
			{
				chapterBtn.GetComponent<MapChapterBtn>().Initialize(i, OnChapterButtonClick);
				chapterBtnList.Add(chapterBtn);
			}

			chapterText = chapterBtn.transform.Find("Text").GetComponent<Text>();
			// Label is the localized text for key "15", a space, and the chapter number.
			chapterText.text = LTLocalization.GetText("15") + " " + i;
		}

		// Receives one of the three map prefab paths. A chapter number maps to a path by chapter %
		// 3.
		string path1 = string.Empty;
		//判断是否从战斗场景返回
		if (HomeSceneManager.enterHomeSceneMode != EnterHomeSceneMode.none)
		{
			// Per-chapter first-pass flags saved under "ChapterFirstPass", one slot for each
			// chapter. The loaded array replaces the freshly allocated one.
			int[] chapterState = new int[chapterCount];
			chapterState = PlayerPrefsX.GetIntArray("ChapterFirstPass", 0, chapterCount);
			// Taken when a next stage exists. The "-1" branch below runs the same first-pass test
			// without comparing ids.
			if (nextStageId != "-1")
			{
				// Both ids must parse as integers, or int.Parse throws FormatException. For
				// example, progress "1008" and fight "1007" differ by 1, meaning the fight moved
				// progress forward by exactly one stage.
				if (int.Parse(currentStageId) - int.Parse(fightStageId) == 1)
				{                                          
					// A chapter is newly reached when the chapter shown before is below the
					// highest and has no first-pass flag yet. For example, with tempChapter 2, a
					// cleared last stage of chapter 2, progress now in chapter 3 and flag[1] at 0,
					// the flag is set and saved and chapter 3 is shown.
					if (tempChapter < currentHighChapter && chapterState[tempChapter - 1] == 0)
					{
						chapterState[tempChapter - 1] = 1;
						PlayerPrefsX.SetIntArray("ChapterFirstPass", chapterState);
						// tempChapter takes the real chapter number before currentChapter is
						// reduced modulo 3, which leaves only tempChapter usable as a chapter
						// afterwards.
						tempChapter = currentChapter;
						currentChapter = currentChapter % 3;
						// Prefabs repeat every three chapters. Chapter 4 gives 4 % 3 = 1, so map1.
						// Chapter 6 gives 0, so map3.
						switch (currentChapter)
						{
							case 1:
								path1 = "View/HomeScene/map1";
								break;
							case 2:
								path1 = "View/HomeScene/map2";
								break;
							case 0:
								path1 = "View/HomeScene/map3";
								break;
						}
					}
					else
					{
						// Otherwise the map reopens on the chapter of the last fight.
						tempChapter = fightChapter;
						fightChapter = fightChapter % 3;
						switch (fightChapter)
						{
							case 1:
								path1 = "View/HomeScene/map1";
								break;
							case 2:
								path1 = "View/HomeScene/map2";
								break;
							case 0:
								path1 = "View/HomeScene/map3";
								break;
						}
					}
				}
				else
				{
					// Progress did not move by exactly one stage, so the fight's own chapter is
					// shown.
					tempChapter = fightChapter;
					fightChapter = fightChapter % 3;
					switch (fightChapter)
					{
						case 1:
							path1 = "View/HomeScene/map1";
							break;
						case 2:
							path1 = "View/HomeScene/map2";
							break;
						case 0:
							path1 = "View/HomeScene/map3";
							break;
					}
				}
			}
			else
			{
				// No next stage exists, so the first-pass test alone decides between the progress
				// chapter and the fight chapter.
				if (tempChapter < currentHighChapter && chapterState[tempChapter - 1] == 0)
				{
					chapterState[tempChapter - 1] = 1;
					PlayerPrefsX.SetIntArray("ChapterFirstPass", chapterState);
					tempChapter = currentChapter;
					currentChapter = currentChapter % 3;
					switch (currentChapter)
					{
						case 1:
							path1 = "View/HomeScene/map1";
							break;
						case 2:
							path1 = "View/HomeScene/map2";
							break;
						case 0:
							path1 = "View/HomeScene/map3";
							break;
					}
				}
				else
				{
					tempChapter = fightChapter;
					fightChapter = fightChapter % 3;
					switch (fightChapter)
					{
						case 1:
							path1 = "View/HomeScene/map1";
							break;
						case 2:
							path1 = "View/HomeScene/map2";
							break;
						case 0:
							path1 = "View/HomeScene/map3";
							break;
					}
				}
			}
			// Gives the shown chapter's button the selected sprite. tempChapter must lie between 1
			// and currentHighChapter, because chapterBtnList holds only unlocked chapters.
			chapterBtnList[tempChapter - 1].image.sprite = WiardGameData.Instance.UISpriteArray.mySprites[5];
			GameObject mapObj1 = Resources.Load(path1) as GameObject;
			// The map is placed under this view at x = -136 as its second child, so the sibling
			// order decides which UI it draws over and under.
			this.mapObj = Instantiate(mapObj1);
			this.mapObj.name = "map" + tempChapter;
			this.mapObj.transform.SetParent(this.transform);
			this.mapObj.transform.localScale = Vector3.one;
			this.mapObj.transform.localPosition = new Vector3(-136, 0, 0);
			this.mapObj.transform.SetSiblingIndex(1);

			// Slot colliders must be fetched from the new map before the loop below and before
			// DisplayMapInfo, because both use them.
			map1Collider = mapObj.transform.Find("Button_1/map1").GetComponent<PolygonCollider2D>();
			map2Collider = mapObj.transform.Find("Button_2/map2").GetComponent<PolygonCollider2D>();
			map3Collider = mapObj.transform.Find("Button_3/map3").GetComponent<PolygonCollider2D>();
			map4Collider = mapObj.transform.Find("Button_4/map4").GetComponent<PolygonCollider2D>();
			map5Collider = mapObj.transform.Find("Button_5/map5").GetComponent<PolygonCollider2D>();
			map6Collider = mapObj.transform.Find("Button_6/map6").GetComponent<PolygonCollider2D>();
			map7Collider = mapObj.transform.Find("Button_7/map7").GetComponent<PolygonCollider2D>();

			// Gives each slot of the shown chapter its global stage index. For example, if the
			// shown chapter is entry m = 2, stage n = 3 goes to map4Collider with index 3 + 2 * 7
			// = 17, and Update and GuideUse later use 17 to index stageDataList.
			for (int m = 0; m < chapterDataList.Count; m++)
			{
				for (int n = 0; n < chapterDataList[m].chapterList.Count; n++)
				{
					if (chapterDataList[m].chapter == tempChapter)
					{
						switch (n % 7)
						{
							case 0:
								map1Collider.GetComponent<MapChoose>().Initialize(n + m * 7);
								break;
							case 1:
								map2Collider.GetComponent<MapChoose>().Initialize(n + m * 7);
								break;
							case 2:
								map3Collider.GetComponent<MapChoose>().Initialize(n + m * 7);
								break;
							case 3:
								map4Collider.GetComponent<MapChoose>().Initialize(n + m * 7);
								break;
							case 4:
								map5Collider.GetComponent<MapChoose>().Initialize(n + m * 7);
								break;
							case 5:
								map6Collider.GetComponent<MapChoose>().Initialize(n + m * 7);
								break;
							case 6:
								map7Collider.GetComponent<MapChoose>().Initialize(n + m * 7);
								break;
						}
					}
				}
			}
			// Images are refreshed with the colliders so that tints land on the new map.
			map1Image = mapObj.transform.Find("Button_1").GetComponent<Image>();
			map2Image = mapObj.transform.Find("Button_2").GetComponent<Image>();
			map3Image = mapObj.transform.Find("Button_3").GetComponent<Image>();
			map4Image = mapObj.transform.Find("Button_4").GetComponent<Image>();
			map5Image = mapObj.transform.Find("Button_5").GetComponent<Image>();
			map6Image = mapObj.transform.Find("Button_6").GetComponent<Image>();
			map7Image = mapObj.transform.Find("Button_7").GetComponent<Image>();

			//还原成没有战斗过的状态
			HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.none;
		}
		//默认显示
		else
		{
			// Default entry highlights the highest unlocked chapter and shows its map.
			chapterBtnList[currentHighChapter - 1].image.sprite = WiardGameData.Instance.UISpriteArray.mySprites[5];

			// Same order as above: the real chapter is kept in tempChapter before currentChapter
			// is reduced modulo 3.
			tempChapter = currentChapter;
			currentChapter = currentChapter % 3;
			switch (currentChapter)
			{
				case 1:
					path1 = "View/HomeScene/map1";
					break;
				case 2:
					path1 = "View/HomeScene/map2";
					break;
				case 0:
					path1 = "View/HomeScene/map3";
					break;
			}
			GameObject mapObj1 = Resources.Load(path1) as GameObject;
			this.mapObj = Instantiate(mapObj1);
			this.mapObj.name = "map" + tempChapter;
			this.mapObj.transform.SetParent(this.transform);
			this.mapObj.transform.localScale = Vector3.one;
			this.mapObj.transform.localPosition = new Vector3(-136, 0, 0);
			this.mapObj.transform.SetSiblingIndex(1);

			map1Collider = mapObj.transform.Find("Button_1/map1").GetComponent<PolygonCollider2D>();
			map2Collider = mapObj.transform.Find("Button_2/map2").GetComponent<PolygonCollider2D>();
			map3Collider = mapObj.transform.Find("Button_3/map3").GetComponent<PolygonCollider2D>();
			map4Collider = mapObj.transform.Find("Button_4/map4").GetComponent<PolygonCollider2D>();
			map5Collider = mapObj.transform.Find("Button_5/map5").GetComponent<PolygonCollider2D>();
			map6Collider = mapObj.transform.Find("Button_6/map6").GetComponent<PolygonCollider2D>();
			map7Collider = mapObj.transform.Find("Button_7/map7").GetComponent<PolygonCollider2D>();

			for (int m = 0; m < chapterDataList.Count; m++)
			{
				for (int n = 0; n < chapterDataList[m].chapterList.Count; n++)
				{
					if (chapterDataList[m].chapter == tempChapter)
					{
						switch (n % 7)
						{
							case 0:
								map1Collider.GetComponent<MapChoose>().Initialize(n + m * 7);
								break;
							case 1:
								map2Collider.GetComponent<MapChoose>().Initialize(n + m * 7);
								break;
							case 2:
								map3Collider.GetComponent<MapChoose>().Initialize(n + m * 7);
								break;
							case 3:
								map4Collider.GetComponent<MapChoose>().Initialize(n + m * 7);
								break;
							case 4:
								map5Collider.GetComponent<MapChoose>().Initialize(n + m * 7);
								break;
							case 5:
								map6Collider.GetComponent<MapChoose>().Initialize(n + m * 7);
								break;
							case 6:
								map7Collider.GetComponent<MapChoose>().Initialize(n + m * 7);
								break;
						}
					}
				}
			}
			map1Image = mapObj.transform.Find("Button_1").GetComponent<Image>();
			map2Image = mapObj.transform.Find("Button_2").GetComponent<Image>();
			map3Image = mapObj.transform.Find("Button_3").GetComponent<Image>();
			map4Image = mapObj.transform.Find("Button_4").GetComponent<Image>();
			map5Image = mapObj.transform.Find("Button_5").GetComponent<Image>();
			map6Image = mapObj.transform.Find("Button_6").GetComponent<Image>();
			map7Image = mapObj.transform.Find("Button_7").GetComponent<Image>();
		}

		// Runs last because it reads mapObj, the colliders and currentHighChapter, all of which
		// are set above.
		DisplayMapInfo(tempChapter);
	}
	/// <summary>
	/// 章节按钮点击事件
	/// </summary>
	public void OnChapterButtonClick(int id)
	{
		// Clears the marker prefab so that DisplayMapInfo creates a fighting marker on the new map
		// when it shows the current stage.
		prefab = null;
		AudioManager.Instance.PlayTone("UI_Click");
		//切换章节按钮显示状态 
		for (int i = 0; i < chapterBtnList.Count; i++)
		{
			// Selected sprite for the clicked chapter, plain sprite for every other unlocked one.
			if (i + 1 == id)
			{
				chapterBtnList[i].image.sprite = WiardGameData.Instance.UISpriteArray.mySprites[5];
			}
			else
			{
				chapterBtnList[i].image.sprite = WiardGameData.Instance.UISpriteArray.mySprites[1];
			}
		}
		// Stores the real chapter before id is reduced modulo 3 for the prefab choice.
		tempChapter = id;
		//动态切换章节加载
		Destroy(mapObj);
		// Destroy removes the old map only at the end of the frame, but nothing below looks the
		// map up by name. Every Find goes through the new this.mapObj.
		string path = string.Empty;
		// Same modulo mapping as in Init. For example, id 5 becomes 2 and loads map2.
		id = id % 3;
		switch (id)
		{
			case 1:
				path = "View/HomeScene/map1";
				break;
			case 2:
				path = "View/HomeScene/map2";
				break;
			case 0:
				path = "View/HomeScene/map3";
				break;
		}
		GameObject mapPrefab = Resources.Load(path) as GameObject;
		this.mapObj = Instantiate(mapPrefab);
		this.mapObj.name = "map" + tempChapter;
		this.mapObj.transform.SetParent(this.transform);
		this.mapObj.transform.localScale = Vector3.one;
		this.mapObj.transform.localPosition = new Vector3(-136, 0, 0);			
		this.mapObj.transform.SetSiblingIndex(1);

		map1Collider = this.mapObj.transform.Find("Button_1/map1").GetComponent<PolygonCollider2D>();
		map2Collider = this.mapObj.transform.Find("Button_2/map2").GetComponent<PolygonCollider2D>();
        map3Collider = this.mapObj.transform.Find("Button_3/map3").GetComponent<PolygonCollider2D>();
        map4Collider = this.mapObj.transform.Find("Button_4/map4").GetComponent<PolygonCollider2D>();
        map5Collider = this.mapObj.transform.Find("Button_5/map5").GetComponent<PolygonCollider2D>();
        map6Collider = this.mapObj.transform.Find("Button_6/map6").GetComponent<PolygonCollider2D>();
        map7Collider = this.mapObj.transform.Find("Button_7/map7").GetComponent<PolygonCollider2D>();

		// Same slot-to-stage assignment as in Init, using the clicked chapter.
		for (int m = 0; m < chapterDataList.Count; m++)
		{
			for (int n = 0; n < chapterDataList[m].chapterList.Count; n++)
			{
				if (chapterDataList[m].chapter == tempChapter)
				{
					switch (n % 7)
					{
						case 0:
							map1Collider.GetComponent<MapChoose>().Initialize(n + m * 7);
							break;
						case 1:
							map2Collider.GetComponent<MapChoose>().Initialize(n + m * 7);
							break;
						case 2:
							map3Collider.GetComponent<MapChoose>().Initialize(n + m * 7);
							break;
						case 3:
							map4Collider.GetComponent<MapChoose>().Initialize(n + m * 7);
							break;
						case 4:
							map5Collider.GetComponent<MapChoose>().Initialize(n + m * 7);
							break;
						case 5:
							map6Collider.GetComponent<MapChoose>().Initialize(n + m * 7);
							break;
						case 6:
							map7Collider.GetComponent<MapChoose>().Initialize(n + m * 7);
							break;
					}
				}
			}
		}
		map1Image = this.mapObj.transform.Find("Button_1").GetComponent<Image>();
		map2Image = this.mapObj.transform.Find("Button_2").GetComponent<Image>();
		map3Image = this.mapObj.transform.Find("Button_3").GetComponent<Image>();
		map4Image = this.mapObj.transform.Find("Button_4").GetComponent<Image>();
		map5Image = this.mapObj.transform.Find("Button_5").GetComponent<Image>();
		map6Image = this.mapObj.transform.Find("Button_6").GetComponent<Image>();
		map7Image = this.mapObj.transform.Find("Button_7").GetComponent<Image>();

		DisplayMapInfo(tempChapter);
	}
	/// <summary>
	/// Hooks up the return button. It depends on Init having found buttonReturn.
	/// </summary>
	private void Register()
    {
		buttonReturn.onClick.AddListener(OnClickButtonReturn);
	}
    /// <summary>
    /// Init must come before Register, because Register uses the button that Init looks up.
    /// </summary>
    public override void InitOnce()
    {
		this.Init();
		this.Register();
	}
    /// <summary>
    /// Reactivates the view and re-enables slot input when it is entered.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        gameObject.SetActive(true);
        isStopRaycast = false;
	}
    /// <summary>
    /// Deactivating the GameObject triggers OnDisable, which clears Instance and drops the guide
    /// listener.
    /// </summary>
    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Blocks slot input while another context, such as the LevelInfoContext pushed from here, sits
    /// on top.
    /// </summary>
    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        isStopRaycast = true;
    }
    /// <summary>
    /// Lets Update handle presses again once this view is back on top.
    /// </summary>
    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        isStopRaycast = false;
    }

	/// <summary>
	/// Lets the guide open a stage while Update ignores input because GuideView_.Instance exists.
	/// Four guide ids share the same handling, and any other id is ignored.
	/// </summary>
	void GuideUse(object sender, EventArgs e)
	{
		// The cast throws InvalidCastException if the event args are not a GuideEvent.
		GuideEvent guideEvent = (GuideEvent)e;
		string name = guideEvent.GuideGameObj;
		// The guided object is matched to a slot by comparing GuideGameObj with the collider
		// names, from map1 to map7 in turn.
		switch (guideEvent.GuideId)
		{
			case "11003":
				if (name == map1Collider.name)
				{
					// originalColor is the untinted color saved by the last press in Update, or
					// white when there has been no press yet.
					map1Image.color = originalColor;
					int index = map1Collider.GetComponent<MapChoose>().mapIndex;
					// mapIndex is the global index that Init or OnChapterButtonClick gave the
					// slot. It selects the stage whose id opens the level info context.
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map2Collider.name)
				{
					map2Image.color = originalColor;
					int index = map2Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map3Collider.name)
				{
					map3Image.color = originalColor;
					int index = map3Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map4Collider.name)
				{
					map4Image.color = originalColor;
					int index = map4Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map5Collider.name)
				{
					map5Image.color = originalColor;
					int index = map5Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map6Collider.name)
				{
					map6Image.color = originalColor;
					int index = map6Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map7Collider.name)
				{
					map7Image.color = originalColor;
					int index = map7Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				break;
			// Handled exactly like the first guide id.
			case "14003":
				if (name == map1Collider.name)
				{
					map1Image.color = originalColor;
					int index = map1Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map2Collider.name)
				{
					map2Image.color = originalColor;
					int index = map2Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map3Collider.name)
				{
					map3Image.color = originalColor;
					int index = map3Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map4Collider.name)
				{
					map4Image.color = originalColor;
					int index = map4Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map5Collider.name)
				{
					map5Image.color = originalColor;
					int index = map5Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map6Collider.name)
				{
					map6Image.color = originalColor;
					int index = map6Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map7Collider.name)
				{
					map7Image.color = originalColor;
					int index = map7Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				break;
			case "16003":
				if (name == map1Collider.name)
				{
					map1Image.color = originalColor;
					int index = map1Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map2Collider.name)
				{
					map2Image.color = originalColor;
					int index = map2Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map3Collider.name)
				{
					map3Image.color = originalColor;
					int index = map3Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map4Collider.name)
				{
					map4Image.color = originalColor;
					int index = map4Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map5Collider.name)
				{
					map5Image.color = originalColor;
					int index = map5Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map6Collider.name)
				{
					map6Image.color = originalColor;
					int index = map6Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map7Collider.name)
				{
					map7Image.color = originalColor;
					int index = map7Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				break;
			case "17003":
				if (name == map1Collider.name)
				{
					map1Image.color = originalColor;
					int index = map1Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map2Collider.name)
				{
					map2Image.color = originalColor;
					int index = map2Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map3Collider.name)
				{
					map3Image.color = originalColor;
					int index = map3Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map4Collider.name)
				{
					map4Image.color = originalColor;
					int index = map4Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map5Collider.name)
				{
					map5Image.color = originalColor;
					int index = map5Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map6Collider.name)
				{
					map6Image.color = originalColor;
					int index = map6Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				else if (name == map7Collider.name)
				{
					map7Image.color = originalColor;
					int index = map7Collider.GetComponent<MapChoose>().mapIndex;
					Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
				}
				break;
		}
	}

    /// <summary>
    /// Tracks one left-button press per gesture: press records the slot, hold tints or restores it,
    /// and release on the same slot opens its stage.
    /// </summary>
    void Update()
	{
		// No input is handled while paused under another view or while a guide view exists. During
		// that time GuideUse opens stages instead.
		if (isStopRaycast || GuideView_.Instance != null)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			// The Vector3 becomes a Vector2 for OverlapPoint, so only the x and y of the world
			// point matter.
			Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Slots are tested from 1 to 7, and the first overlap wins. A press outside every slot
			// leaves colliderName unchanged.
			if (map1Collider.OverlapPoint(mousePos))
			{
				AudioManager.Instance.PlayTone("UI_Click");
				// Saves the slot's untinted color before the hold branch greys it.
				originalColor = map1Image.color;
				colliderName = map1Collider.name;
			}
			else if (map2Collider.OverlapPoint(mousePos))
			{
				AudioManager.Instance.PlayTone("UI_Click");
				originalColor = map2Image.color;
                colliderName = map2Collider.name;
            }
			else if (map3Collider.OverlapPoint(mousePos))
			{
				AudioManager.Instance.PlayTone("UI_Click");
				originalColor = map3Image.color;
                colliderName = map3Collider.name;
			}
			else if (map4Collider.OverlapPoint(mousePos))
			{
				AudioManager.Instance.PlayTone("UI_Click");
				originalColor = map4Image.color;
                colliderName = map4Collider.name;
			}
			else if (map5Collider.OverlapPoint(mousePos))
			{
				AudioManager.Instance.PlayTone("UI_Click");
				originalColor = map5Image.color;
                colliderName = map5Collider.name;
			}
			else if (map6Collider.OverlapPoint(mousePos))
			{
				AudioManager.Instance.PlayTone("UI_Click");
				originalColor = map6Image.color;
                colliderName = map6Collider.name;
			}
			else if (map7Collider.OverlapPoint(mousePos))
			{
				AudioManager.Instance.PlayTone("UI_Click");
				originalColor = map7Image.color;
                colliderName = map7Collider.name;
			}
		}
		else if (Input.GetMouseButton(0))
		{
			// While held, the pressed slot stays grey only while the pointer is over that same
			// slot. Any other slot, or empty space, restores it and clears colliderName.
			Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			if (map1Collider.OverlapPoint(mousePos))
			{
				if (this.colliderName == map1Collider.name)
				{
					// 180 / 255 is about 0.706 on each channel, a light grey pressed tint.
					map1Image.color = new Color(180.0f / 255, 180.0f / 255, 180.0f / 255);
				}
				else
				{
					ColorRestore();
				}
			}
			else if (map2Collider.OverlapPoint(mousePos))
			{
				if (this.colliderName == map2Collider.name)
				{
					map2Image.color = new Color(180.0f / 255, 180.0f / 255, 180.0f / 255);
				}
				else
				{
					ColorRestore();
				}
			}
			else if (map3Collider.OverlapPoint(mousePos))
			{
				if (this.colliderName == map3Collider.name)
				{
					map3Image.color = new Color(180.0f / 255, 180.0f / 255, 180.0f / 255);
				}
				else
				{
					ColorRestore();
				}
			}
			else if (map4Collider.OverlapPoint(mousePos))
			{
				if (this.colliderName == map4Collider.name)
				{
					map4Image.color = new Color(180.0f / 255, 180.0f / 255, 180.0f / 255);
				}
				else
				{
					ColorRestore();
				}
			}
			else if (map5Collider.OverlapPoint(mousePos))
			{
				if (this.colliderName == map5Collider.name)
				{
					map5Image.color = new Color(180.0f / 255, 180.0f / 255, 180.0f / 255);
				}
				else
				{
					ColorRestore();
				}
			}
			else if (map6Collider.OverlapPoint(mousePos))
			{
				if (this.colliderName == map6Collider.name)
				{
					map6Image.color = new Color(180.0f / 255, 180.0f / 255, 180.0f / 255);
				}
				else
				{
					ColorRestore();
				}
			}
			else if (map7Collider.OverlapPoint(mousePos))
			{
				if (this.colliderName == map7Collider.name)
				{
					map7Image.color = new Color(180.0f / 255, 180.0f / 255, 180.0f / 255);
				}
				else
				{
					ColorRestore();
				}
			}
			else
            {
                // Pointer is outside all seven slots, so the pressed slot loses its tint and the
                // gesture is cancelled.
                ColorRestore();
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// A stage opens only when the release is over the slot that was pressed and the drag
			// has not cleared colliderName.
			if (map1Collider.OverlapPoint(mousePos) && this.colliderName == map1Collider.name)
			{
				map1Image.color = originalColor;
				int index = map1Collider.GetComponent<MapChoose>().mapIndex;
				// Pushes the stage info view. The push normally triggers OnPause, which sets
				// isStopRaycast.
				Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
			}
			else if (map2Collider.OverlapPoint(mousePos) && this.colliderName == map2Collider.name)
			{
				map2Image.color = originalColor;
                int index = map2Collider.GetComponent<MapChoose>().mapIndex;
				Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
			}
			else if (map3Collider.OverlapPoint(mousePos) && this.colliderName == map3Collider.name)
			{
				map3Image.color = originalColor;
                int index = map3Collider.GetComponent<MapChoose>().mapIndex;
				Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
			}
			else if (map4Collider.OverlapPoint(mousePos) && this.colliderName == map4Collider.name)
			{
				map4Image.color = originalColor;
                int index = map4Collider.GetComponent<MapChoose>().mapIndex;
				Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
			}
			else if (map5Collider.OverlapPoint(mousePos) && this.colliderName == map5Collider.name)
			{
				map5Image.color = originalColor;
                int index = map5Collider.GetComponent<MapChoose>().mapIndex;
				Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
			}
			else if (map6Collider.OverlapPoint(mousePos) && this.colliderName == map6Collider.name)
			{
				map6Image.color = originalColor;
                int index = map6Collider.GetComponent<MapChoose>().mapIndex;
				Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
			}
			else if (map7Collider.OverlapPoint(mousePos) && this.colliderName == map7Collider.name)
			{
				map7Image.color = originalColor;
                int index = map7Collider.GetComponent<MapChoose>().mapIndex;
				Singleton<ContextManager>.Instance.Push(new LevelInfoContext(stageDataList[index].id));
			}
		}
	}

    /// <summary>
    /// Puts originalColor back on the slot named by colliderName and empties the name. An empty or
    /// unmatched name does nothing.
    /// </summary>
    void ColorRestore()
    {
        switch (this.colliderName)
        {
            case "map1":
				map1Image.color = originalColor;
                this.colliderName = string.Empty;
                break;
            case "map2":
				map2Image.color = originalColor;
                this.colliderName = string.Empty;
                break;
            case "map3":
				map3Image.color = originalColor;
                this.colliderName = string.Empty;
                break;
            case "map4":
				map4Image.color = originalColor;
                this.colliderName = string.Empty;
                break;
            case "map5":
				map5Image.color = originalColor;
                this.colliderName = string.Empty;
                break;
            case "map6":
				map6Image.color = originalColor;
                this.colliderName = string.Empty;
                break;
            case "map7":
				map7Image.color = originalColor;
                this.colliderName = string.Empty;
                break;
        }
    }

	/// <summary>
	/// Plays the click sound and pops this view's context off the stack.
	/// </summary>
	void OnClickButtonReturn()
	{
		AudioManager.Instance.PlayTone("UI_Click");
		Singleton<ContextManager>.Instance.Pop();			
	}

	/// <summary>
	/// Marks the slots of the shown chapter. A chapter below the highest gets all seven cleared
	/// flags. The highest chapter is marked stage by stage. Any higher chapter is left unmarked.
	/// </summary>
	void DisplayMapInfo(int currentDisplayChapter)
	{
		if (currentDisplayChapter < currentHighChapter)
		{
			mapObj.transform.Find("flag/flag1").gameObject.SetActive(true);
			mapObj.transform.Find("flag/flag2").gameObject.SetActive(true);
			mapObj.transform.Find("flag/flag3").gameObject.SetActive(true);
			mapObj.transform.Find("flag/flag4").gameObject.SetActive(true);
			mapObj.transform.Find("flag/flag5").gameObject.SetActive(true);
			mapObj.transform.Find("flag/flag6").gameObject.SetActive(true);
			mapObj.transform.Find("flag/flag7").gameObject.SetActive(true);
		}
		else if (currentDisplayChapter == currentHighChapter)
		{
			// The outer loop repeats the whole scan once per stage in stageDataList. i matters
			// only in the last-pass test below, and the prefab check keeps the marker from being
			// created more than once.
			for (int i = 0; i < stageDataList.Count; i++)
			{
				for (int j = 0; j < chapterDataList.Count; j++)
				{
					for (int k = 0; k < chapterDataList[j].chapterList.Count; k++)
					{
						// Only the entry for the highest chapter is marked. Its stage k lives at
						// slot k % 7 and global index k + j * 7.
						if (currentHighChapter == chapterDataList[j].chapter)
						{
							int index = k % 7;
							// A stage with a lower stageNum than the progress stage counts as
							// cleared, so its slot's flag is shown.
							if (stageDataList[k + j * 7].stageNum < stageDataDictionary[currentStageId].stageNum)
							{
								switch (index)
								{
									case 0:
										mapObj.transform.Find("flag/flag1").gameObject.SetActive(true);
										break;
									case 1:
										mapObj.transform.Find("flag/flag2").gameObject.SetActive(true);
										break;
									case 2:
										mapObj.transform.Find("flag/flag3").gameObject.SetActive(true);
										break;
									case 3:
										mapObj.transform.Find("flag/flag4").gameObject.SetActive(true);
										break;
									case 4:
										mapObj.transform.Find("flag/flag5").gameObject.SetActive(true);
										break;
									case 5:
										mapObj.transform.Find("flag/flag6").gameObject.SetActive(true);
										break;
									case 6:
										mapObj.transform.Find("flag/flag7").gameObject.SetActive(true);
										break;
								}
							}
							else if (stageDataList[k + j * 7].stageNum == stageDataDictionary[currentStageId].stageNum)
							{
								// On the final pass, every slot after the progress stage is tinted
								// and its collider disabled. For example, a progress stage in slot
								// index 3 (Button_4) covers Button_5 to Button_7. Slot index 6 has
								// no later slots, so it has no case.
								if (i == stageDataList.Count - 1)
								{
									switch (index)
									{
										case 0:
											mapObj.transform.Find("Button_2").GetComponent<Image>().color = coverColor;
											map2Collider.enabled = false;
											mapObj.transform.Find("Button_3").GetComponent<Image>().color = coverColor;
											map3Collider.enabled = false;
											mapObj.transform.Find("Button_4").GetComponent<Image>().color = coverColor;
											map4Collider.enabled = false;
											mapObj.transform.Find("Button_5").GetComponent<Image>().color = coverColor;
											map5Collider.enabled = false;
											mapObj.transform.Find("Button_6").GetComponent<Image>().color = coverColor;
											map6Collider.enabled = false;
											mapObj.transform.Find("Button_7").GetComponent<Image>().color = coverColor;
											map7Collider.enabled = false;
											break;
										case 1:
											mapObj.transform.Find("Button_3").GetComponent<Image>().color = coverColor;
											map3Collider.enabled = false;
											mapObj.transform.Find("Button_4").GetComponent<Image>().color = coverColor;
											map4Collider.enabled = false;
											mapObj.transform.Find("Button_5").GetComponent<Image>().color = coverColor;
											map5Collider.enabled = false;
											mapObj.transform.Find("Button_6").GetComponent<Image>().color = coverColor;
											map6Collider.enabled = false;
											mapObj.transform.Find("Button_7").GetComponent<Image>().color = coverColor;
											map7Collider.enabled = false;
											break;
										case 2:
											mapObj.transform.Find("Button_4").GetComponent<Image>().color = coverColor;
											map4Collider.enabled = false;
											mapObj.transform.Find("Button_5").GetComponent<Image>().color = coverColor;
											map5Collider.enabled = false;
											mapObj.transform.Find("Button_6").GetComponent<Image>().color = coverColor;
											map6Collider.enabled = false;
											mapObj.transform.Find("Button_7").GetComponent<Image>().color = coverColor;
											map7Collider.enabled = false;
											break;
										case 3:
											mapObj.transform.Find("Button_5").GetComponent<Image>().color = coverColor;
											map5Collider.enabled = false;
											mapObj.transform.Find("Button_6").GetComponent<Image>().color = coverColor;
											map6Collider.enabled = false;
											mapObj.transform.Find("Button_7").GetComponent<Image>().color = coverColor;
											map7Collider.enabled = false;
											break;
										case 4:
											mapObj.transform.Find("Button_6").GetComponent<Image>().color = coverColor;
											map6Collider.enabled = false;
											mapObj.transform.Find("Button_7").GetComponent<Image>().color = coverColor;
											map7Collider.enabled = false;
											break;
										case 5:
											mapObj.transform.Find("Button_7").GetComponent<Image>().color = coverColor;
											map7Collider.enabled = false;
											break;
									}
								}
								// PlayerPrefs.GetInt returns 0 when "ClearanceStage" is missing.
								// In that case the progress slot gets the animated fighting
								// marker; otherwise it gets a flag like a cleared stage.
								if (PlayerPrefs.GetInt("ClearanceStage") == 0)
								{
									switch (index)
									{
										case 0:
											parentTran = mapObj.transform.Find("flag/fight1").transform;
											// The marker is created only while prefab is null.
											// After the first load it stays set, so later passes
											// and other slots add no second marker.
											if (prefab == null)
											{
												prefab = Resources.Load("View/HomeScene/fighting") as GameObject;
												obj = Instantiate(prefab);
												obj.transform.SetParent(parentTran);
												obj.transform.localPosition = Vector3.zero;
												// The marker is a Spine SkeletonAnimation scaled by
												// 120 under the slot's fight anchor, and it plays
												// the animation named "animation".
												obj.transform.localScale = Vector3.one * 120;
												obj.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "animation";
											}
											break;
										case 1:
											parentTran = mapObj.transform.Find("flag/fight2").transform;
											if (prefab == null)
											{
												prefab = Resources.Load("View/HomeScene/fighting") as GameObject;
												obj = Instantiate(prefab);
												obj.transform.SetParent(parentTran);
												obj.transform.localPosition = Vector3.zero;
												obj.transform.localScale = Vector3.one * 120;
												obj.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "animation";
											}
											break;
										case 2:
											parentTran = mapObj.transform.Find("flag/fight3").transform;
											if (prefab == null)
											{
												prefab = Resources.Load("View/HomeScene/fighting") as GameObject;
												obj = Instantiate(prefab);
												obj.transform.SetParent(parentTran);
												obj.transform.localPosition = Vector3.zero;
												obj.transform.localScale = Vector3.one * 120;
												obj.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "animation";
											}
											break;
										case 3:
											parentTran = mapObj.transform.Find("flag/fight4").transform;
											if (prefab == null)
											{
												prefab = Resources.Load("View/HomeScene/fighting") as GameObject;
												obj = Instantiate(prefab);
												obj.transform.SetParent(parentTran);
												obj.transform.localPosition = Vector3.zero;
												obj.transform.localScale = Vector3.one * 120;
												obj.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "animation";
											}
											break;
										case 4:
											parentTran = mapObj.transform.Find("flag/fight5").transform;
											if (prefab == null)
											{
												prefab = Resources.Load("View/HomeScene/fighting") as GameObject;
												obj = Instantiate(prefab);
												obj.transform.SetParent(parentTran);
												obj.transform.localPosition = Vector3.zero;
												obj.transform.localScale = Vector3.one * 120;
												obj.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "animation";
											}
											break;
										case 5:
											parentTran = mapObj.transform.Find("flag/fight6").transform;
											if (prefab == null)
											{
												prefab = Resources.Load("View/HomeScene/fighting") as GameObject;
												obj = Instantiate(prefab);
												obj.transform.SetParent(parentTran);
												obj.transform.localPosition = Vector3.zero;
												obj.transform.localScale = Vector3.one * 120;
												obj.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "animation";
											}
											break;
										case 6:
											parentTran = mapObj.transform.Find("flag/fight7").transform;
											if (prefab == null)
											{
												prefab = Resources.Load("View/HomeScene/fighting") as GameObject;
												obj = Instantiate(prefab);
												obj.transform.SetParent(parentTran);
												obj.transform.localPosition = Vector3.zero;
												obj.transform.localScale = Vector3.one * 120;
												obj.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "animation";
											}
											break;
									}
								}
								else
								{
									// With "ClearanceStage" non-zero, the progress slot shows a
									// cleared flag instead of the marker.
									switch (index)
									{
										case 0:							
											mapObj.transform.Find("flag/flag1").gameObject.SetActive(true);								
											break;
										case 1:
											mapObj.transform.Find("flag/flag2").gameObject.SetActive(true);
											break;
										case 2:
											mapObj.transform.Find("flag/flag3").gameObject.SetActive(true);
											break;
										case 3:
											mapObj.transform.Find("flag/flag4").gameObject.SetActive(true);
											break;
										case 4:
											mapObj.transform.Find("flag/flag5").gameObject.SetActive(true);							
											break;
										case 5:
											mapObj.transform.Find("flag/flag6").gameObject.SetActive(true);
											break;
										case 6:
											mapObj.transform.Find("flag/flag7").gameObject.SetActive(true);
											break;
									}
								}
							}
							else
							{
								// A stage beyond the progress stage is locked: its button is
								// tinted and its collider is disabled.
								switch (index)
								{
									case 0:
										mapObj.transform.Find("Button_1").GetComponent<Image>().color = coverColor;
										map1Collider.enabled = false;
										break;
									case 1:
										mapObj.transform.Find("Button_2").GetComponent<Image>().color = coverColor;
										map2Collider.enabled = false;
										break;
									case 2:
										mapObj.transform.Find("Button_3").GetComponent<Image>().color = coverColor;
										map3Collider.enabled = false;
										break;
									case 3:
										mapObj.transform.Find("Button_4").GetComponent<Image>().color = coverColor;
										map4Collider.enabled = false;
										break;
									case 4:
										mapObj.transform.Find("Button_5").GetComponent<Image>().color = coverColor;
										map5Collider.enabled = false;
										break;
									case 5:
										mapObj.transform.Find("Button_6").GetComponent<Image>().color = coverColor;
										map6Collider.enabled = false;
										break;
									case 6:
										mapObj.transform.Find("Button_7").GetComponent<Image>().color = coverColor;
										map7Collider.enabled = false;
										break;
								}
							}
						}
					}
				}
			}
		}
	}

}
