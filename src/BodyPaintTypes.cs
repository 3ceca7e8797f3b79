/*
 * Groups body-paint settings into serializable classes that Unity can show and save in the
 * inspector. They cover per-tool-type setup, scroll controllers and animators, drag tool and erase
 * tool settings, and photo session references. The classes hold data only, and the animator state
 * strings must match state names in the assigned Animators.
 */
using System;
using com.CYNORIX.PopUpsManager;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.CYNORIX.GameManagerFramework;
using com.CYNORIX.EventManager;

[Serializable]
public class BodyPaintToolBySencodaryItemType
{
    public BodyPaintToolType itemType;
    public GameObject toolPrefab;
    public string defaultSelectedItemId;

    public string selectionAudioId;
    public string[] changeAudioIds;

    /// <summary>
    /// Defaults to true for new entries unless turned off in the inspector.
    /// </summary>
    public bool eraseTool = true;
}
[Serializable]
public class BodyPaintScrollsConfig
{
    [RedNull]
    public AppActionObjectController mainScrollManager;
    [RedNull]
    public AppActionObjectController secondaryScrollManager;

    [RedNull]
    public Animator secondaryScrollAnimator;
    [RedNull]
    public Animator toolAnimator;

    public string doInSecondaryScrollAnimatorState = "DoIn";
    public string doOutSecondaryScrollAnimatorState = "DoOut";

    public string doInToolAnimatorState = "DoIn";
    public string doOutToolAnimatorState = "DoOut";

    public bool saveSelectedSecondaryScrollItem = true;
}

[Serializable]
public class BodyPaintToolsConfig
{
    /// <summary>
    /// Each entry pairs a BodyPaintToolType with its tool prefab, default selected item and audio
    /// ids.
    /// </summary>
    public List<BodyPaintToolBySencodaryItemType> itemTypeConfiguration;

    [RedNull]
    public ActionObjectDragController toolDragController;
    [RedNull]
    public RectTransform dragToolPlaceholder;
    [RedNull]
    public ParticlesController dragToolParticles;

    public string mainItemSelectionAudioId;
    public string secondaryItemSelectionDefaultAudioId;

    [RedNull]
    public Animator eraseScrollAnimator;
    [RedNull]
    public GameObject eraseTool;

    public string doInEraseToolAnimatorState = "DoIn";
    public string doOutEraseToolAnimatorState = "DoOut";

    /// <summary>
    /// Three states for the dragged tool: resting, being dragged and painting.
    /// </summary>
    public string dragToolIdleAnimatorState = "Idle";
    public string dragToolDraggingAnimatorState = "Drag";
    public string dragToolPaintingAnimatorState = "Painting";
}
[Serializable]
public class BodyPaintPhotoConfig
{
    [RedNull]
    public PhotoSessionManager photoSessionManager;
    [RedNull]
    public PopUpsSource popupSource;

    public float timeToStartPhotoSession = 1f;
}
