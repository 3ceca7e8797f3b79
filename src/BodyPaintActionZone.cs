/*
 * Drives a body-paint scene in which a main scroll picks a tool type, a secondary scroll picks the
 * item or colour that is applied to a makeup zone, and a draggable tool instance paints on the
 * body. Selections arrive through DoActionWithActionObject and either rebuild the secondary scroll
 * and swap the drag tool in two coroutines running side by side, apply a makeup component, or
 * start a photo session, directly or after a confirmation popup. The two flags
 * sencondaryScrollChanging and eraseToolChanging are shared state: while either is set, new tool
 * changes are ignored, and while the scroll flag is set, automatic selections play no feedback and
 * count no objectives. Initialize must run before any tool change, because every per-type lookup
 * reads the dictionary it builds. Completed objectives (a photo taken, a zone finished) are
 * collected here and reported to the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using com.CYNORIX;
using PopUpsManager = com.CYNORIX.PopUpsManager;
using com.CYNORIX.GameManagerFramework;

public class BodyPaintActionZone : ActionZone
{
    /// <summary>
    /// Objective id added each time a photo session finishes.
    /// </summary>
    public const string ID_OBJ_PHOTO = "PHOTO_COMPLETED";
    /// <summary>
    /// Prefix for zone objectives; the zone id is appended after a colon, so zone "lips" becomes
    /// "ZONE_COMPLETED:lips".
    /// </summary>
    public const string ID_OBJ_ZONE = "ZONE_COMPLETED";
    /// <summary>
    /// Item id reported to analytics whenever a texture painter zone starts erasing.
    /// </summary>
    public const string ID_ERASE_TOOL = "erase_tool";

    /// <summary>
    /// Start sets this to false, so the debug objectives list only fills if something sets it to
    /// true again afterwards.
    /// </summary>
    public bool debug = true;
    [Debug]
    public List<string> completedObjectivesList_debug = new List<string>();

    [RedNull]
    public BodyPaintScene scene;
    
    [RedNull]
    public SceneSetup sceneSetup;
    [RedNull]
    public MakeUpManager makeUpManager;

    public BodyPaintScrollsConfig scrollsConfig;
	public BodyPaintToolsConfig toolsConfig;
    public BodyPaintPhotoConfig photoConfig;

	/// <summary>
	/// True while _ChangeSecondaryScroll is running; blocks new tool changes and silences sounds,
	/// particles and objectives raised by the automatic item selection made inside that coroutine.
	/// </summary>
	[Debug]
	public bool sencondaryScrollChanging;

	/// <summary>
	/// True while _ChangeEraseTool is running; together with the scroll flag it decides which
	/// coroutine deactivates and reactivates the scrolls.
	/// </summary>
	[Debug]
	public bool eraseToolChanging;

    /// <summary>
    /// Counts every AddObjective call that gets past its guard, duplicates included, unlike
    /// completedObjectivesSet, which holds each id once.
    /// </summary>
    [Debug]
    public int totalCompletedObjectivesCounter;

    /// <summary>
    /// Built by Initialize from toolsConfig.itemTypeConfiguration; when a type is configured twice,
    /// the first entry wins.
    /// </summary>
    Dictionary<BodyPaintToolType, BodyPaintToolBySencodaryItemType> toolConfigByItemTypeDict = new Dictionary<BodyPaintToolType, BodyPaintToolBySencodaryItemType>();
    /// <summary>
    /// Per tool type, the index in the secondary scroll of the item last selected under it, used to
    /// restore that selection when the type is chosen again.
    /// </summary>
    Dictionary<BodyPaintToolType, int> selectedSecondaryScrollItemByScrollId = new Dictionary<BodyPaintToolType, int>();
    HashSet<string> completedObjectivesSet = new HashSet<string>();

    GameObject dragToolInstance;
    BodyPaintToolType currentToolType;
    ActionObject currentSecondaryAO;
    /// <summary>
    /// False until the first tool change; that first change skips the out animations and the
    /// main-item selection sound and particles.
    /// </summary>
    bool firstScrollChangeExecuted = false;
    /// <summary>
    /// Main scroll selection saved when a photo session starts and reselected when it ends.
    /// </summary>
    ActionObject lastMainSelectedAOBeforeTakePhoto = null;

    /// <summary>
    /// Item id of the last applied secondary item, read later by SendInitPaintingEvent when
    /// painting actually starts.
    /// </summary>
    string currentAnalyticsItemId;
    MakeUpZone currentMakeUpZone = null;
    /// <summary>
    /// Change sounds of the current tool type, compared with the next type's sounds so that shared
    /// sounds keep playing.
    /// </summary>
    string[] lastMainItemChangeAudioIds;

    //---------------------------------------------------------------
    // SETUP AND DESTROY
    //---------------------------------------------------------------
    void Start()
    {
        // Both drag sources get handlers: the tool drag controller and the erase tool's own drag
        // follow. Tool instances created later are wired in ChangeDragTool.
        if (toolsConfig.toolDragController != null)
        {
            toolsConfig.toolDragController.OnFollow += OnToolFollowDragController;
            toolsConfig.toolDragController.OnComeback += OnToolComebackFromDragController;
        }

        if (toolsConfig.eraseTool != null)
        {
            ActionObjectDragFollow dragFollow = toolsConfig.eraseTool.GetComponent<ActionObjectDragFollow>();
            dragFollow.OnBeginDrag += OnToolBeginDrag;
            dragFollow.OnRelease += OnToolRelease;
            dragFollow.OnFinishComeback += OnToolFinishComeback;
        }

        if (makeUpManager != null)
        {
            makeUpManager.OnCompleted += OnCompletedCurrentZone;
        }

        // Any debug value set before Start is overridden here.
        debug = false;
    }

    void OnDestroy()
    {
        // Removes every handler this component added elsewhere, including the photo and popup
        // handlers, which are only added during a photo flow.
        if (toolsConfig.toolDragController != null)
        {
            toolsConfig.toolDragController.OnFollow -= OnToolFollowDragController;
            toolsConfig.toolDragController.OnComeback -= OnToolComebackFromDragController;
        }

        if (toolsConfig.eraseTool != null)
        {
            ActionObjectDragFollow dragFollow = toolsConfig.eraseTool.GetComponent<ActionObjectDragFollow>();
            dragFollow.OnBeginDrag -= OnToolBeginDrag;
            dragFollow.OnRelease -= OnToolRelease;
            dragFollow.OnFinishComeback -= OnToolFinishComeback;
        }

        if (photoConfig.photoSessionManager != null)
        {
            photoConfig.photoSessionManager.OnPhotoSessionFinished -= EndPhotoSession;
            photoConfig.photoSessionManager.OnSavingInGalleryFail -= FailPhotoSession;
        }

        if (photoConfig.popupSource != null)
        {
            photoConfig.popupSource.popUpGroupLoaded.RemoveListener(HandlePhotoPopupConfirmationLoaded);
        }

        if (makeUpManager != null)
        {
            makeUpManager.OnCompleted -= OnCompletedCurrentZone;
        }
    }

    /// <summary>
    /// Must be called before the first tool change; until then the getters below return null or
    /// false for every type.
    /// </summary>
    public void Initialize()
    {
        toolConfigByItemTypeDict.Clear();
        if (toolsConfig.itemTypeConfiguration != null)
        {
            for (int i=0; i<toolsConfig.itemTypeConfiguration.Count; i++)
            {
                BodyPaintToolBySencodaryItemType toolConfig = toolsConfig.itemTypeConfiguration[i];
                if (!toolConfigByItemTypeDict.ContainsKey(toolConfig.itemType))
                {
                    toolConfigByItemTypeDict.Add(toolConfig.itemType, toolConfig);
                }
            }
        }
    }

    //---------------------------------------------------------------
    // PUBLIC FUNCTIONS
    //---------------------------------------------------------------

    public override void DoActionWithActionObject(ActionObject actionObject)
    {
        // The guards below apply to every type, including PHOTO: without a data id or a non-empty
        // secondary scroll, nothing happens.
        base.DoActionWithActionObject(actionObject);
        DataBase data = actionObject.GetComponent<DataBase>();
        if (data == null || string.IsNullOrEmpty(data.id))
        {
            Debug.LogWarning("Wrong action object configuration: data.id is empty");
            return;
        }

        if (scrollsConfig.secondaryScrollManager == null|| scrollsConfig.secondaryScrollManager.actionObjects == null ||
            scrollsConfig.secondaryScrollManager.actionObjects.Count == 0)
        {
            Debug.LogWarning("Wrong scroll configuration.");
            return;
        }

        if (actionObject.type == ActionObjectType.PHOTO)
        {
            InitPhotoSession();
        }

        else if (actionObject.type == ActionObjectType.MAKEUP_MAIN_TOOLS)
        {
            ChangeSecondaryTool(actionObject);
        }

        else if (actionObject.type == ActionObjectType.MAKEUP_SECONDARY_TOOL)
        {
            ChangeMakeUpZone(actionObject);
        }
    }

    /// <summary>
    /// Ignored while either change coroutine is still running, so a second tap cannot start
    /// overlapping rebuilds.
    /// </summary>
    public void ChangeSecondaryTool(ActionObject actionObject)
    {
        if (sencondaryScrollChanging || eraseToolChanging)
            return;

        BodyPaintToolData mainItemData = actionObject.GetComponent<BodyPaintToolData>();
        if (mainItemData == null)
        {
            Debug.LogWarning("Wrong main item. Don't have SecondaryItemData component");
            return;
        }

        // The particle and selection sound calls compare against currentToolType, so they must run
        // before ChangeSecondaryScroll updates it.
        PlayParticlesMainItemSelection(actionObject, mainItemData.toolType);
        PlaySoundMainItemSelection(mainItemData.toolType);
        PlaySoundMainItemChange(mainItemData.toolType);
        ChangeSecondaryScroll(mainItemData.toolType);
    }

    public void ResetMakeUp()
    {
        if (makeUpManager == null)
            return;

        makeUpManager.Reset();
        currentSecondaryAO = null;
    }

    public void DeactivateScrolls()
    {
        DeactivateMainScroll();
        DeactivateSecondaryScroll();
    }

    public void ActivateScrolls()
    {
        ActivateMainScroll();
        ActivateSecondaryScroll();
    }

    //---------------------------------------------------------------
    // CHANGE MAKEUP ZONE
    //---------------------------------------------------------------
    void ChangeMakeUpZone(ActionObject actionObject)
    {
        MakeUpSecondaryData secondaryData = actionObject.GetComponent<MakeUpSecondaryData>();
        if (secondaryData == null)
        {
            Debug.LogWarning("ActionObject in MakeUp wrong configured. MakeUpSecondaryData needed");
            return;
        }

        // A material can tint the makeup, the drag tool, both or neither, depending on the two
        // flags; with no material the component is applied with its own configuration.
        string makeupComponentId = secondaryData.makeUpComponentId;
        string itemId = secondaryData.id;
        MakeUpZone newMakeUpZone;
        if (secondaryData.material != null)
        {
            if (secondaryData.applyMaterialForMakeUp)
            {
                newMakeUpZone = makeUpManager.ApplyComponentConfiguration(makeupComponentId, secondaryData.material);
            }
            else
            {
                newMakeUpZone = makeUpManager.ApplyComponentConfiguration(makeupComponentId);
            }

            if (secondaryData.applyMaterialForTool)
            {
                ColorizeDragTool(secondaryData.material, dragToolInstance);
            }
        }
        else
        {
            newMakeUpZone = makeUpManager.ApplyComponentConfiguration(makeupComponentId);
        }

        // Kept so ManageAnalytics can move its handlers from the old zone to the new one.
        MakeUpZone previousMakeUpZone = currentMakeUpZone;
        // Painting animation handlers move from the old zone to the new one, and only texture
        // painter zones get them.
        if (currentMakeUpZone != null)
        {
            currentMakeUpZone.OnTexturePaintersInitPaiting -= OnInitPainting;
            currentMakeUpZone.OnTexturePaintersFinishPaiting -= OnFinishPainting;
        }
        currentMakeUpZone = newMakeUpZone;
        if (newMakeUpZone.type == MakeUpZoneType.TEXTURE_PAINTER)
        {
            currentMakeUpZone.OnTexturePaintersInitPaiting += OnInitPainting;
            currentMakeUpZone.OnTexturePaintersFinishPaiting += OnFinishPainting;
        }

        // Both feedback calls do nothing while the secondary scroll is changing, so the default
        // item chosen during a rebuild is applied silently.
        PlayParticlesDragTool();
        PlaySoundSecondaryItemSelection();

        currentSecondaryAO = actionObject;

        ManageAnalytics(itemId, previousMakeUpZone, newMakeUpZone);
    }

    //---------------------------------------------------------------
    // CHANGE SECONDARY TOOL
    //---------------------------------------------------------------
    void ChangeSecondaryScroll(BodyPaintToolType toolType)
    {
		// Nothing changes when the scene is missing or the same tool type is picked again.
		if (scene != null)
		{
			if (currentToolType == toolType)
				return;
            
            // Save latest selected item in scroll
            if (scrollsConfig.saveSelectedSecondaryScrollItem)
            {
                if (scrollsConfig.secondaryScrollManager.actionObjects != null &&
                    scrollsConfig.secondaryScrollManager.actionObjects.Count > 0)
                {
                    if (currentToolType != BodyPaintToolType.NONE)
                    {
                        if (currentSecondaryAO != null)
                        {
                            int index = scrollsConfig.secondaryScrollManager.actionObjects.FindIndex((x) => x == currentSecondaryAO);
                            if (index >= 0)
                            {
                                selectedSecondaryScrollItemByScrollId.Remove(currentToolType);
                                selectedSecondaryScrollItemByScrollId.Add(currentToolType, index);
                            }
                        }
                    }
                }
            }

            // The scroll coroutine is started first and runs up to its first yield at once, so
            // sencondaryScrollChanging is already set when the erase coroutine starts and checks
            // it.
            StartCoroutine(_ChangeSecondaryScroll(toolType, firstScrollChangeExecuted));
			StartCoroutine(_ChangeEraseTool(toolType, firstScrollChangeExecuted));
            

            // The value passed above was read before this flip, so only the very first change runs
            // without out animations.
            if (!firstScrollChangeExecuted)
            {
                firstScrollChangeExecuted = true;
            }

            currentToolType = toolType;
		}
    }

    /// <summary>
    /// Destroys the current tool after removing its drag handlers, then creates the tool configured
    /// for the new type; NONE, or a type with no prefab, leaves no new tool.
    /// </summary>
    void ChangeDragTool(BodyPaintToolType itemType)
    {
        // Remove drag tool
        if (dragToolInstance != null)
        {
            ActionObjectDragFollow dragFollow = dragToolInstance.GetComponent<ActionObjectDragFollow>();
            if (dragFollow != null)
            {
                dragFollow.OnBeginDrag -= OnToolBeginDrag;
                dragFollow.OnTargetReached -= OnToolTargetReached;
                dragFollow.OnRelease -= OnToolRelease;
                dragFollow.OnFinishComeback -= OnToolFinishComeback;
            }

            Destroy(dragToolInstance);
        }

        if (itemType == BodyPaintToolType.NONE)
            return;

        // Instantiate new one at placeholder's position
        GameObject toolPrefab = GetToolPrefabFromItemType(itemType);
        if (toolPrefab != null)
        {
            dragToolInstance = Instantiate(toolPrefab);
            // Parented without keeping world position, then moved onto the placeholder's world
            // position so the tool starts exactly at its rest point.
            dragToolInstance.transform.SetParent(toolsConfig.dragToolPlaceholder, false);
            dragToolInstance.transform.position = toolsConfig.dragToolPlaceholder.position;

            ActionObjectDragFollow dragFollow = dragToolInstance.GetComponent<ActionObjectDragFollow>();
            if (dragFollow != null)
            {
                dragFollow.OnBeginDrag += OnToolBeginDrag;
                dragFollow.OnTargetReached += OnToolTargetReached;
                dragFollow.OnRelease += OnToolRelease;
                dragFollow.OnFinishComeback += OnToolFinishComeback;
            }
        }
    }

    //---------------------------------------------------------------
    // GETTERS FROM ITEM TYPE
    //---------------------------------------------------------------
    GameObject GetToolPrefabFromItemType(BodyPaintToolType itemType)
    {
        BodyPaintToolBySencodaryItemType config = GetItemTypeConfig(itemType);
        if (config != null)
        {
            return config.toolPrefab;
        }

        return null;
    }

    bool GetEraseModeFromItemType(BodyPaintToolType itemType)
    {
        BodyPaintToolBySencodaryItemType config = GetItemTypeConfig(itemType);
        if (config != null)
        {
            return config.eraseTool;
        }

        return false;
    }

    string GetDefaultSelectedItemIdFromItemType(BodyPaintToolType itemType)
    {
        BodyPaintToolBySencodaryItemType config = GetItemTypeConfig(itemType);
        if (config != null)
        {
            return config.defaultSelectedItemId;
        }

        return null;
    }

    string GetSelectionAudioIdFromItemType(BodyPaintToolType itemType)
    {
        BodyPaintToolBySencodaryItemType config = GetItemTypeConfig(itemType);
        if (config != null)
        {
            return config.selectionAudioId;
        }

        return null;
    }

    string[] GetChangeAudioIdsFromItemType(BodyPaintToolType itemType)
    {
        BodyPaintToolBySencodaryItemType config = GetItemTypeConfig(itemType);
        if (config != null)
        {
            return config.changeAudioIds;
        }

        return null;
    }

    BodyPaintToolBySencodaryItemType GetItemTypeConfig(BodyPaintToolType itemType)
    {
        BodyPaintToolBySencodaryItemType config;
        if (toolConfigByItemTypeDict.TryGetValue(itemType, out config))
        {
            return config;
        }

        return null;
    }

    /// <summary>
    /// Applies the material to each object the tool's ToolsFacade lists; tools without that
    /// component stay as they are.
    /// </summary>
    void ColorizeDragTool(Material material, GameObject dragToolInstance)
    {
        if (material == null || dragToolInstance == null)
            return;

        ToolsFacade toolFacade = dragToolInstance.GetComponent<ToolsFacade>();
        if (toolFacade != null && toolFacade.objectsToColorize != null)
        {
            for (int i=0; i<toolFacade.objectsToColorize.Length; i++)
            {
                ColorizeUtils.ColorizeGameObject(toolFacade.objectsToColorize[i], material);
            }
        }
    }

    /// <summary>
    /// Hands the new tool's drag follow to the drag controller, sets its return point to the
    /// placeholder, and turns the collider back on after _ChangeSecondaryScroll turned it off for
    /// the rebuild.
    /// </summary>
    void ConfigureActionDragFollow()
    {
        if (dragToolInstance != null)
        {
            ActionObjectDragFollow newDragFollow = dragToolInstance.GetComponent<ActionObjectDragFollow>();
            if (newDragFollow != null)
            {
                toolsConfig.toolDragController.actionObjectDragFollow = newDragFollow;
                newDragFollow.InitPosition = toolsConfig.dragToolPlaceholder.position;
				toolsConfig.toolDragController.SetColliderActive(true);
            }
        }
    }

	void DeactivateMainScroll()
	{
		if (scrollsConfig.mainScrollManager != null)
		{
			scrollsConfig.mainScrollManager._active = false;
		}
	}

	void ActivateMainScroll()
	{
		if (scrollsConfig.mainScrollManager != null)
		{
			scrollsConfig.mainScrollManager._active = true;
		}
	}

	void DeactivateSecondaryScroll()
	{
		if (scrollsConfig.secondaryScrollManager != null)
		{
			scrollsConfig.secondaryScrollManager._active = false;
		}
	}

	void ActivateSecondaryScroll()
	{
		if (scrollsConfig.secondaryScrollManager != null)
		{
			scrollsConfig.secondaryScrollManager._active = true;
		}
	}
    //---------------------------------------------------------------
    // CALLBACKS (EVENTS)
    //---------------------------------------------------------------
    void OnToolBeginDrag(ActionObject actionObject)
    {
        ActivatePainter(actionObject);
        DeactivateScrolls();
        PlayAnimationToolOnDrag(actionObject);
    }

    /// <summary>
    /// Releasing stops painting, but the scrolls stay locked until OnToolFinishComeback.
    /// </summary>
    void OnToolRelease(ActionObject actionObject)
    {
        DeactivatePainter(actionObject);
        StopAnimationToolOnDrag(actionObject);
    }

    void OnToolFinishComeback(ActionObject actionObject)
    {
        ActivateScrolls();
        StopAnimationToolOnDrag(actionObject);
    }

    /// <summary>
    /// Painting turns on only once a tool moved by the drag controller reaches its target.
    /// </summary>
    void OnToolTargetReached(ActionObject actionObject)
    {
        ActivatePainter(actionObject);
    }

    /// <summary>
    /// When the drag controller moves the tool, painting stays off until OnToolTargetReached.
    /// </summary>
    void OnToolFollowDragController(ActionObject actionObject)
    {
        DeactivatePainter(actionObject);
        DeactivateScrolls();
        PlayAnimationToolOnDrag(actionObject);
    }

    void OnToolComebackFromDragController(ActionObject actionObject)
    {
        DeactivatePainter(actionObject);
        StopAnimationToolOnDrag(actionObject);
    }

    /// <summary>
    /// Raised by a texture painter zone when a stroke begins; the drag tool's own animator plays
    /// the painting state.
    /// </summary>
    void OnInitPainting()
    {
        if (dragToolInstance == null)
            return;

        ActionObject actionObject = dragToolInstance.GetComponent<ActionObject>();
        if (actionObject == null)
            return;

        PlayAnimationToolOnPaint(actionObject);
    }

    /// <summary>
    /// The tool is still held after a stroke, so the animation returns to the dragging state, not
    /// idle.
    /// </summary>
    void OnFinishPainting()
    {
        if (dragToolInstance == null)
            return;

        ActionObject actionObject = dragToolInstance.GetComponent<ActionObject>();
        if (actionObject == null)
            return;

        StopAnimationToolOnPaint(actionObject);
    }

    //---------------------------------------------------------------
    // PLAY SOUNDS AND PARTICLES
    //---------------------------------------------------------------
    void PlayParticlesDragTool()
    {
        if (toolsConfig.dragToolParticles == null || dragToolInstance == null || sencondaryScrollChanging)
            return;

        toolsConfig.dragToolParticles.Play();
    }

    /// <summary>
    /// Silent for the first automatic change and when the same type is reselected.
    /// </summary>
    void PlayParticlesMainItemSelection(ActionObject actionObject, BodyPaintToolType toolType)
    {
        if (actionObject == null || currentToolType == toolType || firstScrollChangeExecuted == false)
            return;

        ParticlesController particles = actionObject.GetComponent<ParticlesController>();
        if (particles != null)
        {
            particles.Play();
        }
    }

    /// <summary>
    /// Uses the tool type's own selection sound, falling back to the configured default; with
    /// neither set, nothing plays.
    /// </summary>
    void PlaySoundSecondaryItemSelection()
    {
        if (sencondaryScrollChanging)
            return;

        string audioId = GetSelectionAudioIdFromItemType(currentToolType);
        if (string.IsNullOrEmpty(audioId))
        {
            audioId = toolsConfig.secondaryItemSelectionDefaultAudioId;
        }

        if (!string.IsNullOrEmpty(audioId))
        {
            scene.PlayAudio(audioId);
        }
    }

    void PlaySoundMainItemSelection(BodyPaintToolType toolType)
    {
        if (string.IsNullOrEmpty(toolsConfig.mainItemSelectionAudioId) ||
            currentToolType == toolType || firstScrollChangeExecuted == false)
            return;

        scene.PlayAudio(toolsConfig.mainItemSelectionAudioId);
    }

    /// <summary>
    /// Switches looping change sounds by difference: if the last type had {A, B} and the new one
    /// has {B, C}, A stops, C starts and B keeps playing. A type with no change sounds returns
    /// early and leaves the previous sounds as they are.
    /// </summary>
    void PlaySoundMainItemChange(BodyPaintToolType toolType)
    {
        string[] currentAudioIds = GetChangeAudioIdsFromItemType(toolType);
        if (currentAudioIds == null)
            return;

        string audioId;

        // stop last audios
        if (lastMainItemChangeAudioIds != null)
        {
            for (int i=0; i<lastMainItemChangeAudioIds.Length; i++)
            {
                audioId = lastMainItemChangeAudioIds[i];
                if (!currentAudioIds.Contains(audioId))
                {
                    scene.StopAudio(audioId);
                }
            }
        }

        // play not playing audios
        for (int i=0; i<currentAudioIds.Length; i++)
        {
            audioId = currentAudioIds[i];
            if(lastMainItemChangeAudioIds != null)
            {
                if (!lastMainItemChangeAudioIds.Contains(audioId))
                {
                    scene.PlayAudio(audioId);
                }
            }
            else
            {
                scene.PlayAudio(audioId);
            }
        }

        lastMainItemChangeAudioIds = currentAudioIds;
    }

    //---------------------------------------------------------------
    // MODIFY ACTION OBJECT STATE
    //---------------------------------------------------------------
    void DeactivatePainter(ActionObject actionObject)
    {
        PointPainter painter = actionObject.GetComponentInChildren<PointPainter>();
        if (painter != null)
        {
            painter.Dectivate();
        }
    }

    void ActivatePainter(ActionObject actionObject)
    {
        PointPainter painter = actionObject.GetComponentInChildren<PointPainter>();
        if (painter != null)
        {
            painter.Activate();
        }
    }

    //---------------------------------------------------------------
    // ANIMATION CONTROL PER ACTION OBJECT
    //---------------------------------------------------------------
    void PlayAnimationToolOnDrag(ActionObject actionObject)
    {
        Animator animator = actionObject.GetComponent<Animator>();
        if (animator != null && !string.IsNullOrEmpty(toolsConfig.dragToolDraggingAnimatorState))
        {
            animator.Play(toolsConfig.dragToolDraggingAnimatorState, 0);
        }
    }

    void StopAnimationToolOnDrag(ActionObject actionObject)
    {
        Animator animator = actionObject.GetComponent<Animator>();
        if (animator != null && !string.IsNullOrEmpty(toolsConfig.dragToolIdleAnimatorState))
        {
            animator.Play(toolsConfig.dragToolIdleAnimatorState, 0);
        }
    }

    void PlayAnimationToolOnPaint(ActionObject actionObject)
    {
        Animator animator = actionObject.GetComponent<Animator>();
        if (animator != null && !string.IsNullOrEmpty(toolsConfig.dragToolPaintingAnimatorState))
        {
            animator.Play(toolsConfig.dragToolPaintingAnimatorState, 0);
        }
    }

    void StopAnimationToolOnPaint(ActionObject actionObject)
    {
        Animator animator = actionObject.GetComponent<Animator>();
        if (animator != null && !string.IsNullOrEmpty(toolsConfig.dragToolDraggingAnimatorState))
        {
            animator.Play(toolsConfig.dragToolDraggingAnimatorState, 0);
        }
    }

    //-------------------------------------------------------
    // PHOTO SESSION
    //-------------------------------------------------------
    void InitPhotoSession()
    {
        if (photoConfig.popupSource == null)
        {
            photoConfig.popupSource = SingletonGameObject<MainGUI>.Instance.popupSource;
        }

        if (photoConfig.popupSource == null)
        {
            Debug.LogWarning("[BodyPaintActionZone] PopupSource is null");
            InitPhotoSessionDirectMode();
        }
        else
        {
            InitPhotoSessionPopUpMode();
        }
    }

    /// <summary>
    /// Ignored when no manager exists or a session is already in progress.
    /// </summary>
    void InitPhotoSessionDirectMode()
    {
        if (photoConfig.photoSessionManager == null || photoConfig.photoSessionManager.processingPhotoSession)
            return;

        photoConfig.photoSessionManager.OnPhotoSessionFinished += EndPhotoSession;
        photoConfig.photoSessionManager.OnSavingInGalleryFail += FailPhotoSession;

        // avoid any dragging or any interaction
        toolsConfig.toolDragController.enabled = false;
        // Saved so EndPhotoSession can reselect the same main item afterwards.
        lastMainSelectedAOBeforeTakePhoto = scrollsConfig.mainScrollManager.currentSelectedAO;

        scene.DeactivateHelp();
        photoConfig.photoSessionManager.StartPhotoSession(photoConfig.timeToStartPhotoSession);
    }

    void InitPhotoSessionPopUpMode()
    {
        if (photoConfig.popupSource == null)
        {
            photoConfig.popupSource = SingletonGameObject<MainGUI>.Instance.popupSource;
        }

        if (photoConfig.popupSource == null)
        {
            Debug.LogWarning("[BodyPaintActionZone] PopupSource is null");
            return;
        }

        if (photoConfig.photoSessionManager == null || photoConfig.photoSessionManager.processingPhotoSession)
            return;

        lastMainSelectedAOBeforeTakePhoto = scrollsConfig.mainScrollManager.currentSelectedAO;

		// The listener is removed before being added so repeated taps leave a single registration;
		// the handler removes itself once the popup has loaded.
		photoConfig.popupSource.OpenPopUp(PopupDefs.POPUP_CONFIRMATION);
		photoConfig.popupSource.popUpGroupLoaded.RemoveListener(HandlePhotoPopupConfirmationLoaded);
		photoConfig.popupSource.popUpGroupLoaded.AddListener(HandlePhotoPopupConfirmationLoaded);

        scene.DeactivateHelp();
    }

    /// <summary>
    /// Runs once per popup load; the layer is cast to PopupConfirmationLayer, configured with the
    /// photo text, and given the OK and cancel handlers.
    /// </summary>
    void HandlePhotoPopupConfirmationLoaded(PopUpsManager.PopUpAsset popupGroup)
    {
        photoConfig.popupSource.popUpGroupLoaded.RemoveListener(HandlePhotoPopupConfirmationLoaded);
		PopUpsManager.PopUpLayer popUpLayer = photoConfig.popupSource.GetPopupLayer(PopupDefs.POPUP_CONFIRMATION);
		if (popUpLayer != null)
        {
            PopupConfirmationLayer popupConfirmationLayer = popUpLayer as PopupConfirmationLayer;
            popupConfirmationLayer.Configure(InfoLocalizationDefs.PHOTO_CONFIRMATION);
            popupConfirmationLayer.OnOkClicked += HandlePhotoPopUpConfirmationOK;
            popupConfirmationLayer.OnCancelClicked += HandelPhotoPopUpConfirmationCancel;
        }
    }

    /// <summary>
    /// The session starts only after confirmation, and only if the manager is active and enabled;
    /// buttons and dragging stay off until the session ends.
    /// </summary>
    void HandlePhotoPopUpConfirmationOK()
    {
        if (photoConfig.photoSessionManager == null || !photoConfig.photoSessionManager.isActiveAndEnabled)
            return;

        photoConfig.photoSessionManager.OnPhotoSessionFinished += EndPhotoSession;
        photoConfig.photoSessionManager.OnSavingInGalleryFail += FailPhotoSession;

        scene.DeactivateButtons();

        // avoid any dragging or any interaction
        toolsConfig.toolDragController.enabled = false;

        photoConfig.photoSessionManager.StartPhotoSession(photoConfig.timeToStartPhotoSession);

        AnalyticsManager.GetInstance().TrackPhoto();
    }

    /// <summary>
    /// Cancelling only brings back the help that InitPhotoSessionPopUpMode hid.
    /// </summary>
    void HandelPhotoPopUpConfirmationCancel()
    {
        scene.ActivateHelp();
    }

    /// <summary>
    /// Restores the main scroll selection saved before the photo, counts the photo objective, and
    /// re-enables buttons and dragging half a second later.
    /// </summary>
    void EndPhotoSession()
    {            
        photoConfig.photoSessionManager.OnPhotoSessionFinished -= EndPhotoSession;

        if (lastMainSelectedAOBeforeTakePhoto != null)
        {
            scrollsConfig.mainScrollManager.Select(lastMainSelectedAOBeforeTakePhoto);
        }

        AddObjective(ID_OBJ_PHOTO);
        scene.ActivateHelp();
		StartCoroutine(_ActivateSceneAfterDelay(0.5f));
    }

    /// <summary>
    /// Without a popup source this returns before reactivating anything; otherwise it shows the
    /// info popup, restores buttons and help, and drops its own fail handler.
    /// </summary>
    void FailPhotoSession()
    {
		if (photoConfig.popupSource == null)
		{
			return;
		}
		
		photoConfig.popupSource.OpenPopUp(PopupDefs.POPUP_INFO);
		photoConfig.popupSource.popUpGroupLoaded.RemoveListener(HandleErrorPopupInfoLoaded);
		photoConfig.popupSource.popUpGroupLoaded.AddListener(HandleErrorPopupInfoLoaded);
        scene.ActivateButtons();
        scene.ActivateHelp();

		if (photoConfig.photoSessionManager != null)
		{
			photoConfig.photoSessionManager.OnSavingInGalleryFail -= FailPhotoSession;
		}
    }

	/// <summary>
	/// One-shot listener like the confirmation one; the info layer is configured with the photo
	/// error text.
	/// </summary>
	void HandleErrorPopupInfoLoaded(PopUpsManager.PopUpAsset popupGroup)
	{
		photoConfig.popupSource.popUpGroupLoaded.RemoveListener(HandleErrorPopupInfoLoaded);
        PopUpsManager.PopUpLayer popUpLayer = photoConfig.popupSource.GetPopupLayer(PopupDefs.POPUP_INFO);
        if (popUpLayer != null)
        {
            PopUpInfoLayer popupConfirmationLayer = popUpLayer as PopUpInfoLayer;
            popupConfirmationLayer.Configure(InfoLocalizationDefs.PHOTO_ERROR);
        }
	}

    /// <summary>
    /// Raised by makeUpManager when a zone is finished; the zone id makes each zone a separate
    /// objective.
    /// </summary>
    void OnCompletedCurrentZone(string zoneId)
    {
        AddObjective(ID_OBJ_ZONE + ":" + zoneId);
    }

    void AddObjective(string objectiveId)
    {
        // Objectives raised while the secondary scroll is changing are dropped, so the automatic
        // default selection cannot complete anything.
        if (string.IsNullOrEmpty(objectiveId) || sencondaryScrollChanging)
            return;

        if (!completedObjectivesSet.Contains(objectiveId))
        {
            completedObjectivesSet.Add(objectiveId);
            if (debug)
            {
                completedObjectivesList_debug.Add(objectiveId);
            }
        }

        // Taking a photo twice leaves one id in the set but makes the total 2; the scene receives
        // both counts.
        totalCompletedObjectivesCounter++;
        scene.CheckObjectives(completedObjectivesSet.Count, totalCompletedObjectivesCounter);
    }

    //------------------------------
    // ANALYTICS
    //------------------------------
    void ManageAnalytics(string itemId, MakeUpZone previousMakeUpZone, MakeUpZone newMakeUpZone)
    {
        if (string.IsNullOrEmpty(itemId) || newMakeUpZone == null)
            return;

        currentAnalyticsItemId = itemId;
        if (previousMakeUpZone != null)
        {
            previousMakeUpZone.OnTexturePaintersInitPaiting -= SendInitPaintingEvent;
            previousMakeUpZone.OnTexturePaintersInitErasing -= SendInitErasingEvent;
        }

        if (newMakeUpZone.type == MakeUpZoneType.TEXTURE_SETTER || newMakeUpZone.type == MakeUpZoneType.TEXTURE_PAINTER_WITH_PAINT_WHEN_APPLY)
        {
            AnalyticsManager.GetInstance().TrackItemUsage(itemId);
        }
        else if (newMakeUpZone.type == MakeUpZoneType.TEXTURE_PAINTER)
        {
            newMakeUpZone.OnTexturePaintersInitPaiting += SendInitPaintingEvent;
            newMakeUpZone.OnTexturePaintersInitErasing += SendInitErasingEvent;
        }
    }

    /// <summary>
    /// Unsubscribes itself first, so the item is tracked once per selection however many strokes
    /// follow.
    /// </summary>
    void SendInitPaintingEvent()
    {
        if (currentMakeUpZone != null)
        {
            currentMakeUpZone.OnTexturePaintersInitPaiting -= SendInitPaintingEvent;
        }

        if (string.IsNullOrEmpty(currentAnalyticsItemId))
            return;

        AnalyticsManager.GetInstance().TrackItemUsage(currentAnalyticsItemId);
    }

    /// <summary>
    /// Stays subscribed, so every erase start in the zone is tracked.
    /// </summary>
    void SendInitErasingEvent()
    {
        AnalyticsManager.GetInstance().TrackItemUsage(ID_ERASE_TOOL);
    }
    //---------------------------------------------------------------
    // COROUTINES
    //---------------------------------------------------------------
    IEnumerator _ChangeSecondaryScroll(BodyPaintToolType toolType, bool doOut)
	{
		sencondaryScrollChanging = true;
		// The scrolls are only deactivated here if the erase coroutine is not already holding
		// them.
		if (!eraseToolChanging)
		{
            DeactivateMainScroll();
            DeactivateSecondaryScroll();
		}

        // Prepare to change secondary scroll
        PrefabGroupConfig groupConfig = sceneSetup.prefabGroupConfig.GetPrefabGroup(toolType.ToString());
        if (groupConfig != null)
        {
			// The drag controller loses its tool and collider during the rebuild;
			// ConfigureActionDragFollow gives them back at the end.
			toolsConfig.toolDragController.actionObjectDragFollow = null;
			toolsConfig.toolDragController.SetColliderActive(false);
            // Animate scroll before to be rebuilded
            if (doOut)
            {
                scrollsConfig.secondaryScrollAnimator.enabled = true;
                scrollsConfig.secondaryScrollAnimator.Play(scrollsConfig.doOutSecondaryScrollAnimatorState, 0);

                scrollsConfig.toolAnimator.enabled = true;
                scrollsConfig.toolAnimator.Play(scrollsConfig.doOutToolAnimatorState, 0);

                var _coroutineSecondaryScroll = scrollsConfig.secondaryScrollAnimator.
                    WhilePlaying(scrollsConfig.doOutSecondaryScrollAnimatorState, 0, 1.0f);

                var _coroutineTool = scrollsConfig.toolAnimator.
                    WhilePlaying(scrollsConfig.doOutToolAnimatorState, 0, 1.0f);

				// Both out animations were started together, so waiting on them one after the
				// other ends once the longer one has finished.
				yield return StartCoroutine(_coroutineSecondaryScroll);
                yield return StartCoroutine(_coroutineTool);

                scrollsConfig.secondaryScrollAnimator.enabled = false;
                scrollsConfig.toolAnimator.enabled = false;
            }

			// Wait one frame to deactivate all objects
			yield return null;

            // Rebuild secondary scroll
			scrollsConfig.secondaryScrollManager.RebuildScroll(groupConfig.prefabList);

			// Wait one frame to instantiate all objects
			yield return new WaitForEndOfFrame();

			// Wait until scroll manager has configured all items
			while (scrollsConfig.secondaryScrollManager.rebuilding)
			{
				yield return null;
			}

            // Change tool
            ChangeDragTool(toolType);

            // Select default if it is neccessary
            ActionObject selectedItemAO = null;
            int index;
            // A saved index for this type wins over the configured default item id; with neither,
            // nothing is selected.
            if (selectedSecondaryScrollItemByScrollId.TryGetValue(toolType, out index))
            {
                selectedItemAO = scrollsConfig.secondaryScrollManager.actionObjects[index];
            }
            else
            {
                string defaultSelectedItemId = GetDefaultSelectedItemIdFromItemType(toolType);
                if (!string.IsNullOrEmpty(defaultSelectedItemId))
                {
                    selectedItemAO = scrollsConfig.secondaryScrollManager.FindActioObject(defaultSelectedItemId);
                }
            }

            if (selectedItemAO != null)
            {                
                scrollsConfig.secondaryScrollManager.Select(selectedItemAO);
                // Applied while sencondaryScrollChanging is still true, so this selection plays no
                // sound or particles and counts no objective.
                ChangeMakeUpZone(selectedItemAO);
            }

			yield return null;
            // Animate scroll after rebuild
            scrollsConfig.secondaryScrollAnimator.enabled = true;
            scrollsConfig.secondaryScrollAnimator.Play(scrollsConfig.doInSecondaryScrollAnimatorState, 0);

            scrollsConfig.toolAnimator.enabled = true;
            scrollsConfig.toolAnimator.Play(scrollsConfig.doInToolAnimatorState, 0);

            var _coroutineSecondaryScrollIn = scrollsConfig.secondaryScrollAnimator.
                WhilePlaying(scrollsConfig.doInSecondaryScrollAnimatorState, 0, 1.0f);

            var _coroutineToolIn = scrollsConfig.toolAnimator.
                WhilePlaying(scrollsConfig.doInToolAnimatorState, 0, 1.0f);

            yield return StartCoroutine(_coroutineSecondaryScrollIn);
            yield return StartCoroutine(_coroutineToolIn);

            scrollsConfig.secondaryScrollAnimator.enabled = false;
            scrollsConfig.toolAnimator.enabled = false;

			yield return null;

			ConfigureActionDragFollow();
        }

		// Scrolls are restored here only if the erase coroutine has already finished; otherwise
		// its final step reactivates the main scroll.
		if (!eraseToolChanging)
		{
            ActivateMainScroll();
            ActivateSecondaryScroll();
		}
		
		sencondaryScrollChanging = false;
    }

	/// <summary>
	/// Hides the erase tool, then shows it again with its in animation only when the new tool
	/// type's configuration enables erase mode.
	/// </summary>
	IEnumerator _ChangeEraseTool(BodyPaintToolType itemType, bool doOut)
	{
		eraseToolChanging = true;
		// Normally the scroll coroutine has already deactivated the main scroll, so this step only
		// runs when that coroutine finished synchronously or was not started.
		if (!sencondaryScrollChanging)
		{
			DeactivateMainScroll();
		}

		// Animate scroll before to be rebuilded
		if (doOut)
		{
            toolsConfig.eraseScrollAnimator.enabled = true;
            toolsConfig.eraseScrollAnimator.Play(toolsConfig.doOutEraseToolAnimatorState, 0);

            var _coroutine = toolsConfig.eraseScrollAnimator.
                WhilePlaying(toolsConfig.doOutEraseToolAnimatorState, 0, 1.0f);

			yield return StartCoroutine (_coroutine);

            toolsConfig.eraseScrollAnimator.enabled = false;
		}

		yield return null;

		// Rebuild erase item
		bool eraseToolActivated = GetEraseModeFromItemType(itemType);

		if (eraseToolActivated && toolsConfig.eraseTool != null)
		{
			toolsConfig.eraseTool.gameObject.SetActive(true);

			yield return null;

            toolsConfig.eraseScrollAnimator.enabled = true;
            toolsConfig.eraseScrollAnimator.Play(toolsConfig.doInEraseToolAnimatorState, 0);

            var _coroutineIn = toolsConfig.eraseScrollAnimator.
                WhilePlaying(toolsConfig.doInEraseToolAnimatorState, 0, 1.0f);

			yield return StartCoroutine (_coroutineIn);

            toolsConfig.eraseScrollAnimator.enabled = false;

			yield return null;
		}
		else if (toolsConfig.eraseTool != null)
		{
			toolsConfig.eraseTool.gameObject.SetActive(false);
		}
		
		// Restores the main scroll only when the scroll coroutine has already finished.
		if (!sencondaryScrollChanging)
		{
			ActivateMainScroll();
		}
		
		eraseToolChanging = false;
	}

    /// <summary>
    /// Delay after a finished photo session before buttons and dragging come back.
    /// </summary>
    IEnumerator _ActivateSceneAfterDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        scene.ActivateButtons();
        toolsConfig.toolDragController.enabled = true;
        yield return null;
    }
}
