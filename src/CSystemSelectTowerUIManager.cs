/*
 * Drives the pre-battle hero-selection window. OnEnable loads the level's scene data,
 * asynchronously downloads the level's small map, and registers message and input listeners;
 * OnDisable removes them. When the map arrives, CompleteCallBack fills the level, task, owned-hero
 * and slot views. Hero picks, slot refreshes and tower-info requests come in as Messenger events,
 * while a chosen hero's 3D model is downloaded on demand. The flag IsComplete blocks input while a
 * download is pending. Start Battle passes checks for resource packs and stamina, then plays the
 * stamina animation, whose end closes the window and starts the game through OnTweenEndCallBack.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CSystemSelectTowerUIManager : CBaseWindow
{
    public GameObject InfoObj;
    public UILabel LevelNumber;
    public UISprite SceneType;
    /// <summary>
    /// Map texture taken from the downloaded bundle in CompleteCallBack and assigned to
    /// SmallMapTexture by SetSceneLevelShow.
    /// </summary>
    Texture2D SmallMap;
    public UITexture SmallMapTexture;

    public UIToggle TowerBtn;
    public UIToggle TaskBtn;

    public CTowerInfoManager TowerInfo;
    public GameObject TaskInfo;

    /// <summary>
    /// Live instance of the selected hero's model, named after its PrefabName_, so InitTowerInfo
    /// can tell whether the shown model already matches the selection.
    /// </summary>
    GameObject ModelObj;
    /// <summary>
    /// Prefab loaded from the model bundle; ReleaseAssets destroys it together with ModelObj.
    /// </summary>
    UnityEngine.Object ModelPrefab;
    /// <summary>
    /// Template of the hero whose details and model are shown, set by SetSelectTowerInfo.
    /// </summary>
    Calratec.CTowerTemplete SelectTower;
    /// <summary>
    /// True while the hero-info tab is shown, false while the task tab is shown.
    /// </summary>
    bool isTowerInfo = false;
    /// <summary>
    /// False only while a model download started by InitTowerInfo is pending; presses and clicks
    /// are ignored until OnModelInit sets it back.
    /// </summary>
    bool IsComplete = false;
    public CTaskItemManager[] TaskItem;
    /// <summary>
    /// True when every task of the level is done, computed in SetTaskInfoShow.
    /// </summary>
    bool isTaskComplete = false;

    /// <summary>
    /// Hero icons cloned by SetTowerShow; OnDisable destroys and clears them so reopening does not
    /// duplicate them.
    /// </summary>
    List<GameObject> TowerObjList = new List<GameObject>();

    public GameObject TowerPanel;
    public GameObject TowerItem;
    /// <summary>
    /// Team slots in order; slot indices at or above the scene's MaxTower are treated as locked.
    /// </summary>
    public CSelectTowerItemManager[] SelectTowerItem;

    public GameObject LevelModel;

    public GameObject StartBattleButton;
    public GameObject RecommendtButton;
    /// <summary>
    /// Blocks the recommend button until a fly-in animation finishes in OnPositionFinished.
    /// </summary>
    bool IsRecommendt = true;
    /// <summary>
    /// Set by SetStartButton; while true, Start Battle ignores both press and click.
    /// </summary>
    bool isStartDisable_ = false;

    public GameObject LifeObj_;
    public GameObject CloseButton;
    /// <summary>
    /// Last clicked button, read by OnTweenEndCallBack after the closing tween to decide between
    /// starting the game and closing.
    /// </summary>
    GameObject SelectButton_ = null;

    public UIGrid TowerGrid;

    public GameObject Tips;

    public UIPanel LifePanel;

    public GameObject SelectedFlag;
    /// <summary>
    /// Single highlight instance cloned in OnEnable and re-parented under whichever hero icon is
    /// selected.
    /// </summary>
    GameObject SelectedFlag_;
    Calratec.CSceneData SceneData_;
    SpringPanel SpringPanelTop;
    /// <summary>
    /// Progress of the current level, fetched in SetTaskInfoShow; its isCpl flag decides whether
    /// CompleteCallBack opens the hero tab.
    /// </summary>
    Calratec.CLevelProcess LevelProcess;
    // Use this for initialization
    void Start()
    {
        // Stacks the panels above the window: with a window depth of 10, the hero grid gets 11,
        // the stamina panel 12 and the tips 13, so tips draw over everything.
        TowerGrid.transform.parent.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 1;
        LifePanel.depth = gameObject.GetComponent<UIPanel>().depth + 2;
        Tips.GetComponent<UIPanel>().depth = LifePanel.depth + 1;

        // Start runs once, after the first OnEnable, so SceneData_ has already been loaded there.
        if (SceneData_ != null)
        {
            SetSelectTower();
        }
    }

    //每次打开系统选择界面时调用
    void OnEnable()
    {
        // Input is allowed at once; it only becomes blocked while a model download is pending.
        IsComplete = true;
        IsScroll_ = false;
        // Data must be initialised before GetSceneData and the scene and level numbers below are
        // read.
        ISingleton<CSystemSelectTowerDataManager>.Instance().InitData();
        SceneData_ = ISingleton<CSystemSelectTowerDataManager>.Instance().GetSceneData();
        SelectedFlag_ = Instantiate(SelectedFlag) as GameObject;
        SpringPanelTop = TowerPanel.GetComponent<SpringPanel>();
        if (SpringPanelTop == null)
        {
            SpringPanelTop = TowerPanel.AddComponent<SpringPanel>();
        }
        SpringPanelTop.target = Vector3.zero;
        SpringPanelTop.enabled = true;
        // The bundle name is built from the scene and level numbers, e.g. scene 2 level 5 gives
        // "Texture_SceneMap_Small_2_5". The call passes false as a third argument only when the
        // scene ID is at most 1 and the level is at most 10.
        if (SceneData_.SceneID > 1)
        {
            CDownLoadResources.Instance().AssetBundleDownload("Texture_SceneMap_Small_" + ISingleton<CSystemSelectTowerDataManager>.Instance().GetSceneNumber() + "_" + ISingleton<CSystemSelectTowerDataManager>.Instance().GetLevelNumber(), CompleteCallBack);
        }
        else
        {
            if (SceneData_.Level <= 10)
            {
                CDownLoadResources.Instance().AssetBundleDownload("Texture_SceneMap_Small_" + ISingleton<CSystemSelectTowerDataManager>.Instance().GetSceneNumber() + "_" + ISingleton<CSystemSelectTowerDataManager>.Instance().GetLevelNumber(), CompleteCallBack, false);
            }
            else
            {
                CDownLoadResources.Instance().AssetBundleDownload("Texture_SceneMap_Small_" + ISingleton<CSystemSelectTowerDataManager>.Instance().GetSceneNumber() + "_" + ISingleton<CSystemSelectTowerDataManager>.Instance().GetLevelNumber(), CompleteCallBack);
            }
        }
        // Each listener added here has a matching removal in OnDisable; keep the two lists in
        // step, or handlers will fire twice after a reopen.
        Messenger.AddListener<GameObject>(OnButtonClickCallBack, EUIEventType.EN_UI_NEWBIEGUIDE_CALLBACK);
        Messenger.AddListener(UpdateSelectedTower, EUIEventType.EN_UI_UNSELECTTOWER_UPDATESELECTED);
        Messenger.AddListener<GameObject>(ReceiveSelectedTower, EUIEventType.EN_UI_SELECTTOWER_UPDATESELECTED);
        Messenger.AddListener<int, GameObject>(SetSelectTowerInfo, EUIEventType.EN_UI_SELECTTOWER_TOWERINFO);

        UIEventListener.Get(StartBattleButton).onPress += OnPressHandleEvent;
        UIEventListener.Get(RecommendtButton).onPress += OnPressHandleEvent;
        UIEventListener.Get(CloseButton).onPress += OnPressHandleEvent;
        UIEventListener.Get(LevelModel).onPress += OnPressHandleEvent;
        // Locked slots get a press handler so OnPressHandleEvent can show their unlock tip.
        for (int i = 0; i < SelectTowerItem.Length; i++)
        {
            UIEventListener.Get(SelectTowerItem[i].gameObject).onPress += OnPressHandleEvent;
        }

        UIEventListener.Get(TowerBtn.gameObject).onClick += OnButtonClickCallBack;
        UIEventListener.Get(TaskBtn.gameObject).onClick += OnButtonClickCallBack;
        UIEventListener.Get(StartBattleButton).onClick += OnButtonClickCallBack;
        UIEventListener.Get(RecommendtButton).onClick += OnButtonClickCallBack;
        UIEventListener.Get(CloseButton).onClick += OnButtonClickCallBack;
    }

    //每次关闭系统选择界面时调用
    void OnDisable()
    {
        // Destroys the hero icons and empties the shared selection lists, so the next opening
        // starts from nothing.
        for (int i = 0; i < TowerObjList.Count; i++)
        {
            Destroy(TowerObjList[i]);
        }
        TowerObjList.Clear();
        ISingleton<CSystemSelectTowerDataManager>.Instance().SelectTowerList.Clear();
        ISingleton<CSystemSelectTowerDataManager>.Instance().MustTowerList.Clear();
        Messenger.RemoveListener<GameObject>(OnButtonClickCallBack, EUIEventType.EN_UI_NEWBIEGUIDE_CALLBACK);
        Messenger.RemoveListener(UpdateSelectedTower, EUIEventType.EN_UI_UNSELECTTOWER_UPDATESELECTED);
        Messenger.RemoveListener<GameObject>(ReceiveSelectedTower, EUIEventType.EN_UI_SELECTTOWER_UPDATESELECTED);
        Messenger.RemoveListener<int, GameObject>(SetSelectTowerInfo, EUIEventType.EN_UI_SELECTTOWER_TOWERINFO);

        UIEventListener.Get(StartBattleButton).onPress -= OnPressHandleEvent;
        UIEventListener.Get(RecommendtButton).onPress -= OnPressHandleEvent;
        UIEventListener.Get(CloseButton).onPress -= OnPressHandleEvent;
        UIEventListener.Get(LevelModel).onPress -= OnPressHandleEvent;
        for (int i = 0; i < SelectTowerItem.Length; i++)
        {
            UIEventListener.Get(SelectTowerItem[i].gameObject).onPress -= OnPressHandleEvent;
        }

        UIEventListener.Get(TowerBtn.gameObject).onClick -= OnButtonClickCallBack;
        UIEventListener.Get(TaskBtn.gameObject).onClick -= OnButtonClickCallBack;
        UIEventListener.Get(StartBattleButton).onClick -= OnButtonClickCallBack;
        UIEventListener.Get(RecommendtButton).onClick -= OnButtonClickCallBack;
        UIEventListener.Get(CloseButton).onClick -= OnButtonClickCallBack;

        // Frees the model and its prefab when the window closes.
        ReleaseAssets();
    }

    void CompleteCallBack(SAssetResult obj, EDownLoadResult result)
    {
        // On failure nothing is filled in and the Start button keeps whatever state it had.
        if (obj.AssetBundleObj != null && result == EDownLoadResult.EN_SUCCESS)
        {
            // The texture has the same name as its bundle; Unload(false) frees the bundle while
            // keeping the loaded texture.
            SmallMap = obj.AssetBundleObj.Load("Texture_SceneMap_Small_" + ISingleton<CSystemSelectTowerDataManager>.Instance().GetSceneNumber() + "_" + ISingleton<CSystemSelectTowerDataManager>.Instance().GetLevelNumber(), typeof(Texture2D)) as Texture2D;
            obj.AssetBundleObj.Unload(false);
            if (SceneData_ != null)
            {
                // Order matters: SetTaskInfoShow sets LevelProcess and isTaskComplete, which the
                // check below reads, and SetStartButton(-1) disables Start before SetSelectedShow
                // re-evaluates it through UpdateSelectedTower.
                SetSceneLevelShow();
                SetTaskInfoShow();
                SetPanelShow();
                SetStartButton(-1);
                SetTowerShow();
                SetSelectedShow();

                if (LevelProcess != null)
                {
                    // Opens the hero tab when the level is not yet cleared, or when it is cleared
                    // and all its tasks are done; otherwise the task tab stays open.
                    if (!LevelProcess.isCpl || (LevelProcess.isCpl && isTaskComplete))
                    {
                        SetTowerInfoShow();
                    }
                }
            }

            // During the newbie guide, the window's key widgets are registered by name so the
            // guide can point at them.
            if (!Calratec.CGameData.Instance().GetNewbieGuideProgress().IsOverNewbieGuide)
            {
                ISingleton<CUIWindowManager>.Instance().AddGuideObj("selecttower_Task", InfoObj);
                ISingleton<CUIWindowManager>.Instance().AddGuideObj("selecttower_SceneType", SceneType.gameObject);
                ISingleton<CUIWindowManager>.Instance().AddGuideObj("selecttower_TowerAndTaskBtn", TaskBtn.gameObject);
                ISingleton<CUIWindowManager>.Instance().AddGuideObj("selecttower_StartButton", StartBattleButton);
                ISingleton<CSystemNewbieGuideDataManager>.Instance().InitNewbieGuide(GuideModelTriggerType.SelectTower_Choice);
            }
        }
    }

    //设置选中的英雄
    void SetSelectTower()
    {
        // For each icon whose hero is in OldTowerList, the selection gate is opened and a click is
        // simulated, so that hero is picked again.
        for (int i = 0; i < TowerObjList.Count; i++)
        {
            CTowerItemManager tower = TowerObjList[i].GetComponent<CTowerItemManager>();
            if (ISingleton<CSystemSelectTowerDataManager>.Instance().OldTowerList.Contains(tower.TowerID))
            {
                ISingleton<CSystemSelectTowerDataManager>.Instance().isCanSelectTower = true;
                tower.IsOldTower = true;
                tower.OnButtonClickCallBack(tower.gameObject);
            }
        }
    }

    //设置关卡信息
    void SetSceneLevelShow()
    {
        // Shows "scene-level", e.g. "3-7".
        LevelNumber.text = ISingleton<CSystemSelectTowerDataManager>.Instance().GetSceneNumber() + "-" + ISingleton<CSystemSelectTowerDataManager>.Instance().GetLevelNumber();
        SmallMapTexture.mainTexture = SmallMap;

        // Scene types other than these three leave the sprite unchanged.
        if (SceneData_.SceneType == ESceneType.EN_SCENE_NORMAL)
        {
            SceneType.spriteName = "texture_selecttower_Normal";
            SceneType.MakePixelPerfect();
        }
        else if (SceneData_.SceneType == ESceneType.EN_SCENE_FORTMODE)
        {
            SceneType.spriteName = "texture_selecttower_Fortmode";
            SceneType.MakePixelPerfect();
        }
        else if (SceneData_.SceneType == ESceneType.EN_SCENE_LIMITTIME)
        {
            SceneType.spriteName = "texture_selecttower_Limittime";
            SceneType.MakePixelPerfect();
        }
    }

    //设置任务信息
    void SetTaskInfoShow()
    {
        // Switches both toggles and hides the hero model so only the task panel shows.
        TowerBtn.value = false;
        TaskBtn.value = true;
        isTowerInfo = false;
        TaskInfo.SetActive(true);
        TowerInfo.gameObject.SetActive(false);
        if (ModelObj != null)
        {
            ModelObj.SetActive(false);
        }
        //任务赋值
        LevelProcess = ISingleton<CSystemSelectTowerDataManager>.Instance().GetLevelProcess();
        if (LevelProcess != null)
        {
            int completeCount = 0;
            // One task row per task in the scene; each row gets the task's data plus its
            // completion flag from LevelProcess.Task.
            for (int i = 0; i < SceneData_.TaskList_.Count; i++)
            {
                if (TaskItem[i] != null)
                {
                    TaskItem[i].SetTaskInfo(SceneData_.TaskList_[i].Desc, SceneData_.TaskList_[i].Type, SceneData_.TaskList_[i].GetDiamond_, SceneData_.TaskList_[i].TaskData1_, LevelProcess.Task[i]);

                    if (LevelProcess.Task[i])
                    {
                        completeCount++;
                    }
                }
            }

            // All tasks must be done: with 3 tasks and 2 done, isTaskComplete stays false.
            if (completeCount == LevelProcess.Task.Length)
                isTaskComplete = true;
            else
                isTaskComplete = false;
        }
    }

    //设置英雄信息
    void SetTowerInfoShow()
    {
        TowerBtn.value = true;
        TaskBtn.value = false;
        isTowerInfo = true;
        TaskInfo.SetActive(false);
        TowerInfo.gameObject.SetActive(true);

        if (ModelObj != null)
        {
            ModelObj.SetActive(true);
        }

        // Refreshes details and model for the currently selected hero.
        InitTowerInfo();
    }

    //设置小关卡面板信息
    void SetPanelShow()
    {
        // The level panel is shown only in random-hero scenes.
        if (SceneData_.isRandomTower)
        {
            LevelModel.SetActive(true);
        }
        else
        {
            LevelModel.SetActive(false);
        }
    }

    /// <summary>
    /// -1 greys the button and blocks it, 1 restores white and unblocks it; any other value leaves
    /// it unchanged.
    /// </summary>
    void SetStartButton(int type)
    {
        if (type == -1)
        {
            StartBattleButton.GetComponent<UISprite>().color = Color.black;
            // The label child "Name" is tinted together with the button.
            StartBattleButton.transform.FindChild("Name").GetComponent<UISprite>().color = Color.black;
            isStartDisable_ = true;
        }
        else if (type == 1)
        {
            StartBattleButton.GetComponent<UISprite>().color = Color.white;
            StartBattleButton.transform.FindChild("Name").GetComponent<UISprite>().color = Color.white;
            isStartDisable_ = false;
        }
    }

    //设置拥有的英雄
    void SetTowerShow()
    {
        // One icon is cloned per owned hero ID, under the template's parent; the template itself
        // stays unchanged.
        List<int> AllTowerList = Calratec.CGameData.Instance().GetHaveTowerList();
        if (AllTowerList != null)
        {
            Transform TowerParent = TowerItem.transform.parent;
            for (int i = 0; i < AllTowerList.Count; i++)
            {
                GameObject Tower = Instantiate(TowerItem) as GameObject;
                // The name is the ID padded to two digits, e.g. 7 becomes "07".
                Tower.name = AllTowerList[i].ToString().PadLeft(2, '0');
                Tower.SetActive(true);
                Tower.transform.parent = TowerParent;
                Tower.transform.localScale = Vector3.one;

                if (!TowerObjList.Contains(Tower))
                {
                    TowerObjList.Add(Tower);
                }

                // Hero 1 starts highlighted and becomes SelectTower, so the hero tab has something
                // to show.
                if (AllTowerList[i] == 1)
                {
                    SetSelectTowerInfo(AllTowerList[i], Tower);
                }

                CTowerItemManager TowerInfo = Tower.GetComponent<CTowerItemManager>();
                if (TowerInfo != null)
                {
                    // A first required entry of 0 is treated as "no required heroes". Otherwise
                    // the inner loop marks the icon true as soon as its ID matches a required ID;
                    // for IDs not in the list, the last call made passes false.
                    if (SceneData_.MustTowerList_.Count > 0)
                    {
                        if (SceneData_.MustTowerList_[0] != 0)
                        {
                            for (int j = 0; j < SceneData_.MustTowerList_.Count; j++)
                            {
                                if (SceneData_.MustTowerList_[j] == AllTowerList[i])
                                {
                                    TowerInfo.SetTowerInfo(AllTowerList[i], true);
                                    break;
                                }
                                else
                                {
                                    TowerInfo.SetTowerInfo(AllTowerList[i], false);
                                }
                            }
                        }
                        else
                        {
                            TowerInfo.SetTowerInfo(AllTowerList[i], false);
                        }
                    }
                    else
                    {
                        TowerInfo.SetTowerInfo(AllTowerList[i], false);
                    }
                }

                // Only the first cloned icon is registered for the newbie guide.
                if (!Calratec.CGameData.Instance().GetNewbieGuideProgress().IsOverNewbieGuide)
                {
                    if (i == 0)
                    {
                        ISingleton<CUIWindowManager>.Instance().AddGuideObj("selecttower_1", Tower);
                    }
                }
            }

            // Lays out the new icons in the grid.
            TowerGrid.Reposition();
        }
    }

    //设置已选择的英雄类表
    void SetSelectedShow()
    {
        for (int i = 0; i < SelectTowerItem.Length; i++)
        {
            // Slots below MaxTower are opened and those above are locked, e.g. with MaxTower 3,
            // slot 3 gets true.
            if (i < SceneData_.MaxTower)
            {
                SelectTowerItem[i].SetSelectInfo(false);
            }
            else
            {
                SelectTowerItem[i].SetSelectInfo(true);
            }
        }

        // Copies the scene's required heroes into the data manager's MustTowerList, skipping them
        // once the manager reports the team full, and again a first entry of 0 means none.
        if (SceneData_.MustTowerList_.Count > 0)
        {
            if (SceneData_.MustTowerList_[0] != 0)
            {
                for (int i = 0; i < SceneData_.MustTowerList_.Count; i++)
                {
                    if (!ISingleton<CSystemSelectTowerDataManager>.Instance().isSelectedOver())
                    {
                        ISingleton<CSystemSelectTowerDataManager>.Instance().MustTowerList.Add(SceneData_.MustTowerList_[i]);
                    }
                }
            }
        }

        UpdateSelectedTower();
    }

    //接收选中的英雄图标
    void ReceiveSelectedTower(GameObject obj)
    {
        if (obj != null)
        {
            // The new hero has already been counted, so the index is count - 1: with 3 heroes
            // chosen, the icon flies to slot 2.
            int alreadlySelectNum = ISingleton<CSystemSelectTowerDataManager>.Instance().GetSelectTowerNum() - 1;
            Vector3 TempsPos = Vector3.zero;

            // Flying copy of the clicked icon. Setting its position under the original parent and
            // then re-parenting to the root "Panel" keeps its world position, so it starts exactly
            // over the icon.
            GameObject TempTower = Instantiate(obj) as GameObject;
            TempTower.transform.parent = obj.transform.parent;
            TempTower.transform.localPosition = obj.transform.localPosition;
            TempTower.transform.parent = ISingleton<CUIWindowManager>.Instance().uiRoot_.transform.FindChild("Panel").transform;
            TempTower.transform.localScale = Vector3.one;
            TempTower.GetComponent<UISprite>().color = Color.white;

            // A temporary copy of the target slot's icon, moved the same way, only gives the
            // destination in "Panel" space and is destroyed right away.
            GameObject TempTower2 = Instantiate(SelectTowerItem[alreadlySelectNum].Tower.gameObject) as GameObject;
            TempTower2.transform.parent = SelectTowerItem[alreadlySelectNum].Tower.transform.parent;
            TempTower2.transform.localPosition = SelectTowerItem[alreadlySelectNum].Tower.transform.localPosition;
            TempTower2.transform.parent = ISingleton<CUIWindowManager>.Instance().uiRoot_.transform.FindChild("Panel").transform;
            TempTower2.transform.localScale = Vector3.one;
            TempsPos = TempTower2.transform.localPosition;
            Destroy(TempTower2);

            // The copy flies there in 0.4 s with ease-out, once; OnPositionFinished runs at the
            // end.
            TweenPosition tweenPos = TempTower.AddComponent<TweenPosition>();
            if (tweenPos != null)
            {
                tweenPos.from = TempTower.transform.localPosition;
                tweenPos.to = TempsPos;
                tweenPos.method = UITweener.Method.EaseOut;
                tweenPos.style = UITweener.Style.Once;
                tweenPos.duration = 0.4f;
                tweenPos.delay = 0;
                tweenPos.enabled = true;
                EventDelegate.Add(tweenPos.onFinished, OnPositionFinished);
            }
        }
    }

    void OnPositionFinished()
    {
        // Runs when the fly-in ends: it reopens selection, removes the flying copy (the tweener
        // that just finished), refreshes the slots and re-enables the recommend button.
        ISingleton<CSystemSelectTowerDataManager>.Instance().isCanSelectTower = true;
        Destroy(UITweener.current.gameObject);
        UpdateSelectedTower();
        IsRecommendt = true;
    }

    //更新选中英雄的图标,若只选择了一个位置，则从required添加，之后在挑选
    void UpdateSelectedTower()
    {
        // Slots are filled with the required heroes first, then the chosen ones. E.g. MaxTower 4,
        // 1 required and 2 chosen: slot 0 is required, slots 1 and 2 are chosen, and slot 3 is
        // cleared.
        int RequiredTowerNum = ISingleton<CSystemSelectTowerDataManager>.Instance().MustTowerList.Count;
        int AlreadlySelectNum = ISingleton<CSystemSelectTowerDataManager>.Instance().SelectTowerList.Count;
        int TotalNum = RequiredTowerNum + AlreadlySelectNum;
        if (TotalNum > 0)
        {
            // In random-hero scenes, Start is enabled only with a full team (3 of 4 stays
            // disabled); elsewhere any single hero is enough.
            if (SceneData_.isRandomTower)
            {
                if (TotalNum == SceneData_.MaxTower)
                {
                    SetStartButton(1);
                }
                else
                {
                    SetStartButton(-1);
                }
            }
            else
            {
                SetStartButton(1);
            }
        }
        else
        {
            SetStartButton(-1);
        }

        // Required heroes are drawn only when they leave at least one free slot.
        if (RequiredTowerNum > 0 && RequiredTowerNum < SceneData_.MaxTower)
        {
            for (int i = 0; i < RequiredTowerNum; i++)
            {
                SelectTowerItem[i].SetTowerInfo(ISingleton<CSystemSelectTowerDataManager>.Instance().MustTowerList[i], true);
            }
        }

        for (int i = 0; i < AlreadlySelectNum; i++)
        {
            SelectTowerItem[i + RequiredTowerNum].SetTowerInfo(ISingleton<CSystemSelectTowerDataManager>.Instance().SelectTowerList[i], false);
        }

        // Remaining open slots up to MaxTower are reset to empty.
        for (int i = TotalNum; i < SceneData_.MaxTower; i++)
        {
            SelectTowerItem[i].SetSelectInfo(false);
        }
    }

    /// <summary>
    /// Moves the single highlight onto the clicked icon and makes that hero the selected one;
    /// details only refresh if the hero tab is open.
    /// </summary>
    void SetSelectTowerInfo(int id, GameObject obj)
    {
        SelectedFlag_.transform.parent = obj.transform;
        SelectedFlag_.transform.localPosition = Vector3.zero;
        SelectedFlag_.transform.localScale = Vector3.one;
        SelectedFlag_.gameObject.SetActive(true);
        SelectTower = ISingleton<CTowerTempleteConfig>.Instance().GetTowerTempleteByItemID(id);

        if (isTowerInfo)
        {
            InitTowerInfo();
        }
    }

    void InitTowerInfo()
    {
        // Skipped while a model download is pending, so one download at a time is in flight.
        if (!IsComplete)
            return;

        TowerInfo.IntiInfo(SelectTower);

        // ModelObj carries the prefab name, so a new download starts only when another hero is
        // chosen; the old model and prefab are released first.
        if (ModelObj == null || (ModelObj != null && ModelObj.name != SelectTower.PrefabName_))
        {
            ReleaseAssets();
            IsComplete = false;
            // This ID test also appears in OnButtonClickCallBack and OnModelInit: IDs that pass
            // download without the third argument, the rest pass false.
            if (SelectTower.ID_ > 4 && SelectTower.ID_ != 6 && SelectTower.ID_ != 8 && SelectTower.ID_ != 19 && SelectTower.ID_ != 20 && SelectTower.ID_ != 14 && SelectTower.ID_ != 16)
            {
                CDownLoadResources.Instance().AssetBundleDownload(SelectTower.PrefabName_, OnModelInit);
            }
            else
            {
                CDownLoadResources.Instance().AssetBundleDownload(SelectTower.PrefabName_, OnModelInit, false);
            }
        }
    }

    /// <summary>
    /// Confirming the "not enough heroes" dialog spends one stamina and starts the exit animation.
    /// </summary>
    void OnDialogClickHandleEvent(int index)
    {
        if (index == 1)
        {
            Calratec.CGameData.Instance().UserLife(1);
            ScrollLifeObj();
        }
    }

    /// <summary>
    /// Confirming the low-diamond dialog opens the ingot shop.
    /// </summary>
    void OnDialogGoldClickHandleEvent(int index)
    {
        if (index == 1)
        {
            ISingleton<CSystemShopDataManager>.Instance().EnterShop(ShopKindType.Shop_Ingot);
            Debug.Log("进入商城界面");
        }
    }

    void OnBuyLifeClickHandleEvent(int index)
    {
        if (index == 1)
        {
            // Buying needs 20 diamonds; with fewer, a dialog offers the shop instead.
            if (Calratec.CGameData.Instance().GetAllDiamond() < 20)
            {
                CSimpleDialog SelectLevelDiglog = ISingleton<CDialogManager>.Instance().CreateNormalDialog(transform, EDialogType.EN_DIALOG_TYPE_TIPS);
                SelectLevelDiglog.ShowDialog("钻石不足,是否购买？", "提示");
                SelectLevelDiglog.SetStyle(EDialogStyle.EN_DIALOG_TYPE_DOUBLE_BUTTON);
                SelectLevelDiglog.delegate_ = OnDialogGoldClickHandleEvent;
                SelectLevelDiglog.DestoryOnClick(true);
            }
            else
            {
                // Pays 20 diamonds, adds one stamina and spends one stamina on this battle, then
                // starts the exit animation.
                Calratec.CGameData.Instance().CoustDiamond(20);
                Calratec.CGameData.Instance().AddLife(1);
                Calratec.CGameData.Instance().UserLife(1);
                ISingleton<CAudioManager>.Instance().PlayBackgroundAudio(string.Empty);
                ScrollLifeObj();
            }
        }
    }

    //回调函数
    public override void OnTweenEndCallBack()
    {
        base.OnTweenEndCallBack();
        // Runs after the window's closing tween. For Start Battle, random-hero scenes pass a
        // single 0 as the battle list and the player's picks as the random pool; other scenes pass
        // the picks as the battle list.
        if (SelectButton_ == StartBattleButton)
        {
            if (SceneData_.isRandomTower)
            {
                List<int> SelectTowerList = new List<int>();
                SelectTowerList.Add(0);
                ISingleton<CGameSceneControl>.Instance().SelectTowerList_ = SelectTowerList;
                ISingleton<CGameSceneControl>.Instance().RandomTowerList_ = ISingleton<CSystemSelectTowerDataManager>.Instance().GetSelectTowerList();
            }
            else
            {
                ISingleton<CGameSceneControl>.Instance().SelectTowerList_ = ISingleton<CSystemSelectTowerDataManager>.Instance().GetSelectTowerList();
            }
            if (SceneData_ != null)
            {
                ISingleton<CGameSceneControl>.Instance().SceneData_ = SceneData_;

                // The active window is closed before the battle scene starts.
                ISingleton<CUIWindowManager>.Instance().CloseActiveWindow(true);
                ISingleton<CGameSceneControl>.Instance().StartGame();
            }
        }
        else if (SelectButton_ == CloseButton)
        {
            // The close button just closes this window.
            ISingleton<CUIWindowManager>.Instance().CloseWindow(EUIWindowID.EN_UIWID_SELECTTOWER_PANEL, true);
        }
    }

    void OnPressHandleEvent(GameObject obj, bool press)
    {
        // Presses are ignored while a model download is pending; a disabled Start button gets no
        // press feedback.
        if (!IsComplete)
            return;

        if (obj == StartBattleButton)
        {
            if (isStartDisable_)
                return;

            CGlobleConfig.OnPressHandleEvent(obj, press);
        }
        else
        {
            CGlobleConfig.OnPressHandleEvent(obj, press);
        }

        for (int i = 0; i < SelectTowerItem.Length; i++)
        {
            if (obj == SelectTowerItem[i].gameObject)
            {
                if (press)
                {
                    // Pressing an open slot does nothing; a locked slot shows the unlock tip.
                    if (i < SceneData_.MaxTower)
                    {
                        return;
                    }

                    Tips.SetActive(true);
                    Tips.transform.parent = SelectTowerItem[i].transform;
                    Tips.transform.localPosition = new Vector3(-55, 80, 0);
                    Tips.transform.localScale = Vector3.one;
                    Tips.transform.FindChild("title").gameObject.SetActive(false);
                    Tips.transform.FindChild("desc1").gameObject.SetActive(false);
                    // Unlock level for slot i is i + 2^(i-1): slot 2 gives 2 + 2 = 4, slot 3 gives
                    // 3 + 4 = 7.
                    double level = i + System.Math.Pow(2, i - 1);
                    Tips.transform.FindChild("desc2").GetComponent<UILabel>().text = "[97f096]关卡" + level + "[-] 开启";
                    // The one Tips object is re-parented and resized for each use; releasing the
                    // press hides it.
                    Tips.transform.FindChild("Bg").GetComponent<UISprite>().width = 165;
                }
                else
                {
                    Tips.SetActive(false);
                }
            }
        }

        if (obj == LevelModel)
        {
            if (press)
            {
                // The level panel's tip shows the title and first description and hides the level
                // line.
                Tips.SetActive(true);
                Tips.transform.parent = LevelModel.transform;
                Tips.transform.localPosition = new Vector3(-95, 80, 0);
                Tips.transform.localScale = Vector3.one;
                Tips.transform.FindChild("title").gameObject.SetActive(true);
                Tips.transform.FindChild("desc1").gameObject.SetActive(true);
                Tips.transform.FindChild("desc2").gameObject.SetActive(false);
                Tips.transform.FindChild("Bg").GetComponent<UISprite>().width = 245;
            }
            else
            {
                Tips.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Confirming opens the later-download panel.
    /// </summary>
    void OnChoseDownloadHandleEvent(int index)
    {
        if (index == 1)
        {
            ISingleton<CUIWindowManager>.Instance().AddShowWindow(EUIWindowType.EN_UI_Other, EUIWindowID.EN_UIWID_LATERDOWNLOAD_PANEL);
        }
    }

    void OnDialogDownloadResourceHandleEvent(int index)
    {
        if (index == 1)
        {
            // NetWorkType 1 opens the download panel directly; 0 first shows a dialog warning that
            // mobile data will be used; any other value shows a dialog saying a network is
            // required. Both dialogs lead to OnChoseDownloadHandleEvent.
            if (CGlobleConfig.NetWorkType == 1)
            {
                ISingleton<CUIWindowManager>.Instance().AddShowWindow(EUIWindowType.EN_UI_Other, EUIWindowID.EN_UIWID_LATERDOWNLOAD_PANEL);
            }
            else if (CGlobleConfig.NetWorkType == 0)
            {
                CSimpleDialog SelectLevelDiglog = ISingleton<CDialogManager>.Instance().CreateNormalDialog(transform, EDialogType.EN_DIALOG_TYPE_ERROR);
                SelectLevelDiglog.SetStyle(EDialogStyle.EN_DIALOG_TYPE_DOUBLE_BUTTON);
                SelectLevelDiglog.ShowDialog("当前未连接WiFi，继续下载会使用手机流量，是否继续？", "提示");
                SelectLevelDiglog.delegate_ = OnChoseDownloadHandleEvent;
            }
            else
            {
                CSimpleDialog SelectLevelDiglog = ISingleton<CDialogManager>.Instance().CreateNormalDialog(transform, EDialogType.EN_DIALOG_TYPE_ERROR);
                SelectLevelDiglog.SetStyle(EDialogStyle.EN_DIALOG_TYPE_DOUBLE_BUTTON);
                SelectLevelDiglog.ShowDialog("需要连接网络才可以更新!", "提示");
                SelectLevelDiglog.delegate_ = OnChoseDownloadHandleEvent;
            }
        }
    }

    void OnButtonClickCallBack(GameObject obj)
    {
        // Clicks are dropped while a model loads or the stamina animation runs.
        if (!IsComplete || IsScroll_)
            return;

        SelectButton_ = obj;

        // Start Battle checks run in order: disabled button, hero pack, scene pack, then stamina;
        // the first failing check shows its dialog and stops.
        if (SelectButton_ == StartBattleButton)
        {
            if (isStartDisable_)
                return;

            //判断英雄是否已经下载：
            if (!Calratec.CGameData.Instance().IsDownLoadTower)
            {
                // If the hero pack is not downloaded, the first chosen hero that passes the ID
                // test stops the start with a download offer.
                for (int i = 0; i < ISingleton<CSystemSelectTowerDataManager>.Instance().SelectTowerList.Count; i++)
                {
                    int Tower = ISingleton<CSystemSelectTowerDataManager>.Instance().SelectTowerList[i];
                    if (Tower > 4 && Tower != 6 && Tower != 8 && Tower != 19 && Tower != 20 && Tower != 14 && Tower != 16)
                    {
                        CGlobleConfig.isDownloadOnePackage = true;
                        CSimpleDialog SelectLevelDiglog = ISingleton<CDialogManager>.Instance().CreateNormalDialog(transform, EDialogType.EN_DIALOG_TYPE_ERROR);
                        SelectLevelDiglog.SetStyle(EDialogStyle.EN_DIALOG_TYPE_DOUBLE_BUTTON);
                        SelectLevelDiglog.ShowDialog("需要下载[FF0000]英雄资源包[FFFFFF]才可体验更多内容，下载完成后将赠送300钻石，是否立即下载？", "提示");
                        SelectLevelDiglog.delegate_ = OnDialogDownloadResourceHandleEvent;
                        return;
                    }
                }
            }

            //判断场景是否存在：
            if (!Calratec.CGameData.Instance().IsDownLoadLater)
            {
                // Without the later pack, scenes with an ID above 2 ask for a download instead.
                if (SceneData_.SceneID > 2)
                {
                    CGlobleConfig.isDownloadOnePackage = false;
                    CSimpleDialog SelectLevelDiglog = ISingleton<CDialogManager>.Instance().CreateNormalDialog(transform, EDialogType.EN_DIALOG_TYPE_ERROR);
                    SelectLevelDiglog.SetStyle(EDialogStyle.EN_DIALOG_TYPE_DOUBLE_BUTTON);
                    SelectLevelDiglog.ShowDialog("需要下载[FF0000]场景资源包[FFFFFF]才可体验更多内容，下载完成后将赠送300钻石，是否立即下载？", "提示");
                    SelectLevelDiglog.delegate_ = OnDialogDownloadResourceHandleEvent;
                    return;
                }
            }

            // With stamina left but fewer heroes than MaxTower, confirming the dialog spends one
            // stamina and starts anyway. With a full team, it is spent at once.
            if (Calratec.CGameData.Instance().LifeNum > 0)
            {
                if (ISingleton<CSystemSelectTowerDataManager>.Instance().GetSelectTowerNum() < SceneData_.MaxTower)
                {
                    CSimpleDialog SelectLevelDiglog = ISingleton<CDialogManager>.Instance().CreateNormalDialog(transform, EDialogType.EN_DIALOG_TYPE_TIPS);
                    SelectLevelDiglog.ShowDialog("出战英雄个数不足" + SceneData_.MaxTower + "个,是否继续?", "提示");
                    SelectLevelDiglog.SetStyle(EDialogStyle.EN_DIALOG_TYPE_DOUBLE_BUTTON);
                    SelectLevelDiglog.delegate_ = OnDialogClickHandleEvent;
                }
                else
                {
                    Calratec.CGameData.Instance().UserLife(1);
                    ISingleton<CAudioManager>.Instance().PlayAudio("start");
                    ISingleton<CAudioManager>.Instance().PlayBackgroundAudio(string.Empty);
                    ScrollLifeObj();
                }
            }
            else
            {
                // With no stamina, a dialog offers one stamina for 20 diamonds.
                CSimpleDialog SelectLevelDiglog = ISingleton<CDialogManager>.Instance().CreateNormalDialog(transform, EDialogType.EN_DIALOG_TYPE_TIPS);
                SelectLevelDiglog.SetStyle(EDialogStyle.EN_DIALOG_TYPE_DOUBLE_BUTTON);
                SelectLevelDiglog.ShowDialog("体力不足，要花费20钻石购买1格体力吗？", "提示");
                SelectLevelDiglog.delegate_ = OnBuyLifeClickHandleEvent;
            }
        }
        else if (SelectButton_ == CloseButton)
        {
            ISingleton<CAudioManager>.Instance().PlayAudio("button");
            // Frees the model and plays the closing tween; OnTweenEndCallBack then closes the
            // window.
            ReleaseAssets();
            TweenEnd();
        }
        else if (SelectButton_ == TaskBtn.gameObject)
        {
            ISingleton<CAudioManager>.Instance().PlayAudio("button");
            // Tab clicks only switch views when the other tab is shown.
            if (isTowerInfo)
            {
                SetTaskInfoShow();
            }
        }
        else if (SelectButton_ == TowerBtn.gameObject)
        {
            ISingleton<CAudioManager>.Instance().PlayAudio("button");
            if (!isTowerInfo)
            {
                SetTowerInfoShow();
            }
        }
        else if (SelectButton_ == RecommendtButton)
        {
            // Blocked until the last fly-in animation finishes.
            if (!IsRecommendt)
                return;

            ISingleton<CAudioManager>.Instance().PlayAudio("button");
            IsRecommendt = false;
            SetRecommendtTower();
        }
    }

    /// <summary>
    /// End of the stamina animation: frees the model, plays the closing tween that leads to the
    /// battle start, pauses background audio and hides the stamina icon.
    /// </summary>
    void OnScrollLifeHandleEvent()
    {
        ReleaseAssets();
        TweenEnd();
        ISingleton<CAudioManager>.Instance().SetBackgroundPause();
        LifeObj_.SetActive(false);
    }

    /// <summary>
    /// Set once the stamina animation starts so it plays only once; reset in OnEnable.
    /// </summary>
    bool IsScroll_ = false;
    void ScrollLifeObj()
    {
        if (!IsScroll_)
        {
            IsScroll_ = true;
        }
        else
        {
            return;
        }
        LifeObj_.SetActive(true);
        // Moves the stamina icon from (-145, 41) to (-240, -500) over one second, then calls
        // OnScrollLifeHandleEvent on this object.
        TweenPosition TwPos = TweenPosition.Begin(LifeObj_, 1f, new Vector3(-240, -500, 0));
        TwPos.from = new Vector3(-145, 41, 0);
        TwPos.to = new Vector3(-240, -500, 0);
        TwPos.eventReceiver = gameObject;
        TwPos.callWhenFinished = "OnScrollLifeHandleEvent";
        TwPos.PlayForward();
    }

    void OnModelInit(SAssetResult obj, EDownLoadResult result)
    {
        if (obj.AssetBundleObj != null && result == EDownLoadResult.EN_SUCCESS)
        {
            // The model is loaded under the template's SkinName_3_ from a bundle named
            // PrefabName_; the bundle is then unloaded and the loaded prefab kept.
            ModelPrefab = obj.AssetBundleObj.Load(SelectTower.SkinName_3_, typeof(GameObject));
            obj.AssetBundleObj.Unload(false);
            if (ModelPrefab != null)
            {
                ModelObj = Instantiate(ModelPrefab) as GameObject;
                ModelObj.name = SelectTower.PrefabName_;
                ModelObj.transform.parent = TowerInfo.transform;
                // Fixed offset and a 250x scale fit the model into the info panel.
                ModelObj.transform.localPosition = new Vector3(-360, -960, 0);
                ModelObj.transform.localScale = Vector3.one * 250;

                Animation ani = ModelObj.transform.FindChild("Model").GetComponent<Animation>();
                // The "idle" clip loops only if the child "Model" has it.
                if (ani != null && ani["idle"] != null)
                {
                    ani["idle"].wrapMode = WrapMode.Loop;
                    ani.CrossFade("idle");
                }
                IsComplete = true;

                // Moves every descendant, but not the root, onto the "layer_look" layer.
                SetObjSkillLayer(ModelObj.transform, LayerMask.NameToLayer("layer_look"));
            }
            else
            {
                // If no prefab was in the bundle and the hero pack is marked downloaded, the
                // download is retried; otherwise input is unblocked with no model.
                if (Calratec.CGameData.Instance().IsDownLoadTower)
                {
                    IsComplete = false;
                    if (SelectTower.ID_ > 4 && SelectTower.ID_ != 6 && SelectTower.ID_ != 8 && SelectTower.ID_ != 19 && SelectTower.ID_ != 20 && SelectTower.ID_ != 14 && SelectTower.ID_ != 16)
                    {
                        CDownLoadResources.Instance().AssetBundleDownload(SelectTower.PrefabName_, OnModelInit);
                    }
                    else
                    {
                        CDownLoadResources.Instance().AssetBundleDownload(SelectTower.PrefabName_, OnModelInit, false);
                    }
                }
                else
                {
                    IsComplete = true;
                }
            }
        }
        else
        {
            // A failed download unblocks input without a model.
            IsComplete = true;
        }
    }

    /// <summary>
    /// Recursive depth-first walk that sets the layer on all descendants of parent; parent itself
    /// is left unchanged.
    /// </summary>
    void SetObjSkillLayer(Transform parent, int layer)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform childTrans = parent.GetChild(i);
            childTrans.gameObject.layer = layer;
            SetObjSkillLayer(childTrans, layer);
        }
    }

    void ReleaseAssets()
    {
        // Destroys the live model and the loaded prefab (destroying assets is allowed), then asks
        // Unity to drop unused assets.
        if (ModelObj != null)
        {
            Destroy(ModelObj);
        }
        if (ModelPrefab != null)
        {
            DestroyImmediate(ModelPrefab, true);
        }
        Resources.UnloadUnusedAssets();
    }

    void SetRecommendtTower()
    {
        // The current picks are copied first and each is broadcast for removal, so the loop runs
        // over a snapshot even if listeners change SelectTowerList.
        List<int> DestoryTower = new List<int>();
        for (int i = 0; i < ISingleton<CSystemSelectTowerDataManager>.Instance().SelectTowerList.Count; i++)
        {
            DestoryTower.Add(ISingleton<CSystemSelectTowerDataManager>.Instance().SelectTowerList[i]);
        }

        for (int i = 0; i < DestoryTower.Count; i++)
        {
            Messenger.Broadcast(EUIEventType.EN_UI_SELECTTOWER_UPDATETOWER, DestoryTower[i]);
        }

        // Picks one recommended hero per open slot, at most four: with MaxTower 2, only lists 1
        // and 2 are used.
        if (ISingleton<CSystemSelectTowerDataManager>.Instance().GetSceneData().MaxTower > 0)
        {
            GetRecommendTower(ISingleton<CSystemSelectTowerDataManager>.Instance().GetSceneData().RecommendTower_1_);
        }
        if (ISingleton<CSystemSelectTowerDataManager>.Instance().GetSceneData().MaxTower > 1)
        {
            GetRecommendTower(ISingleton<CSystemSelectTowerDataManager>.Instance().GetSceneData().RecommendTower_2_);
        }
        if (ISingleton<CSystemSelectTowerDataManager>.Instance().GetSceneData().MaxTower > 2)
        {
            GetRecommendTower(ISingleton<CSystemSelectTowerDataManager>.Instance().GetSceneData().RecommendTower_3_);
        }
        if (ISingleton<CSystemSelectTowerDataManager>.Instance().GetSceneData().MaxTower > 3)
        {
            GetRecommendTower(ISingleton<CSystemSelectTowerDataManager>.Instance().GetSceneData().RecommendTower_4_);
        }
        // Writes the current selection back into the data manager.
        ISingleton<CSystemSelectTowerDataManager>.Instance().SetSelectTowerList(ISingleton<CSystemSelectTowerDataManager>.Instance().GetSelectTowerList());
    }

    void GetRecommendTower(List<int> RecommendTower)
    {
        // The required heroes take slots too, so nothing is recommended once the team is full.
        if (ISingleton<CSystemSelectTowerDataManager>.Instance().isSelectedOver())
            return;
        // Keeps only recommended heroes the player owns, in recommendation order; an ID matching
        // several owned entries is added once per match.
        List<int> Tower = Calratec.CGameData.Instance().GetHaveTowerList();
        List<int> TempTower = new List<int>();
        for (int i = 0; i < RecommendTower.Count; i++)
        {
            for (int j = 0; j < Tower.Count; j++)
            {
                if (RecommendTower[i] == Tower[j])
                {
                    TempTower.Add(RecommendTower[i]);
                }
            }
        }
        if (TempTower.Count > 0)
        {
            // Picks a random index, upper bound excluded: with 3 candidates it is 0, 1 or 2. The
            // choice is broadcast for selection; with none owned, nothing happens.
            int chooseTower = UnityEngine.Random.Range(0, TempTower.Count);
            Messenger.Broadcast<int>(EUIEventType.EN_UI_SELECTTOWER_SET, TempTower[chooseTower]);
        }
    }
}
