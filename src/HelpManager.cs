/*
 * Registers help items by group and by id, plays and stops whole groups, and times the groups that
 * have a HelpTimeConfiguration. Items join through AddHelpItem. PlayHelpGroup either plays a plain
 * group at once or queues a configured group in currentTemporizedGroupIdList, which Update steps
 * each frame through its HelpTimeProgress. Deactivate and Activate stop groups and later replay
 * them after a delay. When the scene starts, firstHelpList may be shown while the scene's buttons
 * are disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.CYNORIX.GameManagerFramework;

public class HelpManager : ScenePlug
{
	public delegate void OnPlayFirstHelpDelegate();
	
	public delegate void OnFinishFirstHelpDelegate();

	public event OnPlayFirstHelpDelegate OnPlayFirstHelp;
	
	public event OnFinishFirstHelpDelegate OnFinishFirstHelp;
	
	public const string PERSISTENCE_PARAM_FIRST_HELP = "FIRST_HELP";
	
	public List<AbstractHelpItem> firstHelpList;
	public float firstHelpTime = 2f;
	public float timeToDeactivate = 0.5f;
	public float timeToActivate = 1f;

	public FirstHelpMode firstHelpMode;
	public List<HelpGroupTimeConfiguration> helpGroupTemporizedConfigurations;
	public bool debug = false;
	public float cameraOffset = 1f;

	public Transform elementPlaceholder;

	[Debug]
	public List<string> currentTemporizedGroupIdList = new List<string>();
	public List<HelpItemsProgressByGroupId> debugHelpItemList = new List<HelpItemsProgressByGroupId>();

	/// <summary>
	/// Filled only in Initialize; a group present here is timed instead of played at once.
	/// </summary>
	private Dictionary<string, HelpTimeConfiguration> helpTemporizedConfigurationByGroupIdDict = new Dictionary<string, HelpTimeConfiguration>();
	/// <summary>
	/// Holds every registered item per group; a group keeps its entry, possibly empty, after its
	/// items are dropped.
	/// </summary>
	private Dictionary<string, List<AbstractHelpItem>> helpItemByGroupIdDict = new Dictionary<string, List<AbstractHelpItem>>();
	/// <summary>
	/// One progress per configured group, created by the first AddHelpItem for that group and
	/// removed by DropHelpItem.
	/// </summary>
	private Dictionary<string, HelpTimeProgress> helpProgressByGroupIdDict = new Dictionary<string, HelpTimeProgress>();
	/// <summary>
	/// The first item registered under an id wins; later items with the same id are not stored.
	/// </summary>
	private Dictionary<string, AbstractHelpItem> helpItemByHelpIdDict = new Dictionary<string, AbstractHelpItem>();
	/// <summary>
	/// Groups that had a playing item or a running timer with plays left when _Deactivate ran.
	/// _Activate replays them and then clears the set.
	/// </summary>
	private HashSet<string> resumeGroupIdSet = new HashSet<string>();

	private bool playinFirstHelp = false;
	private bool initialized = false;
	/// <summary>
	/// False between Deactivate and Activate; it blocks repeated calls and halts
	/// UpdateTemporizedHelp at once, before the delayed stop.
	/// </summary>
	private bool active = true;

	void Awake()
	{
		Initialize();
	}

	protected override void OnSceneInit (BaseScene scene)
	{
		base.OnSceneInit(scene);
		// First help runs only with a non-empty list and a positive display time.
		if(firstHelpList != null && firstHelpList.Count > 0 && firstHelpTime > 0f)
		{
			FirstHelpManager();
		}
	}

	protected override void Update ()
	{
		base.Update ();
		UpdateTemporizedHelp();
	}

	public void AddHelpItem(AbstractHelpItem helpItem)
	{
		if(helpItem is BasicHelpItem)
		{
			// Only BasicHelpItem positions are moved, to cameraOffset past elementPlaceholder on
			// z, keeping x and y.
			helpItem.transform.position = new Vector3(helpItem.transform.position.x, helpItem.transform.position.y, elementPlaceholder.position.z
			                                          + cameraOffset);
		}

		string groupId = helpItem.groupId;
		// Items without a group are not registered at all, not even by id.
		if(string.IsNullOrEmpty(groupId))
		{
			return;		
		}
		List<AbstractHelpItem> helpItemList;
		if(helpItemByGroupIdDict.TryGetValue(groupId, out helpItemList))
		{
			helpItemList.Add(helpItem);						
		}
		else
		{
			helpItemList = new List<AbstractHelpItem>();
			helpItemList.Add(helpItem);			
			helpItemByGroupIdDict.Add(groupId, helpItemList);
		}

		HelpTimeConfiguration timeConfiguration;
		HelpTimeProgress progress = null;
		// Progress exists only for configured groups and is made once, so for later items of the
		// same group progress stays null here.
		if(helpTemporizedConfigurationByGroupIdDict.TryGetValue(groupId, out timeConfiguration))
		{
			if(!helpProgressByGroupIdDict.ContainsKey(groupId))
			{
				progress = new HelpTimeProgress();
				helpProgressByGroupIdDict.Add(groupId, progress);		
			}			
		}

		if(!string.IsNullOrEmpty(helpItem.id))
		{
			if(!helpItemByHelpIdDict.ContainsKey(helpItem.id))
			{
				helpItemByHelpIdDict.Add(helpItem.id, helpItem);
			}
		}

		if(debug)
		{
			HelpItemsProgressByGroupId debugItem = new HelpItemsProgressByGroupId(groupId, helpItemList, progress);
			// Contains matches by groupId, so the first record of a group stays; it shares the
			// dictionary's list, so later adds show up in it.
			if(!debugHelpItemList.Contains(debugItem))
			{
				debugHelpItemList.Add(debugItem);
			}
		}
	}

	/// <summary>
	/// Removes the item from its group list and its id entry, and drops the group's progress even
	/// if other items remain; the next AddHelpItem for the group creates a fresh one.
	/// </summary>
	public void DropHelpItem(AbstractHelpItem helpItem)
	{
		string groupId = helpItem.groupId;
		if(string.IsNullOrEmpty(groupId))
		{
			return;		
		}
		List<AbstractHelpItem> helpItemList;
		if(helpItemByGroupIdDict.TryGetValue(groupId, out helpItemList))
		{
			helpItemList.Remove(helpItem);						
		}

		HelpTimeConfiguration timeConfiguration;
		if(helpTemporizedConfigurationByGroupIdDict.TryGetValue(groupId, out timeConfiguration))
		{
			if(helpProgressByGroupIdDict.ContainsKey(groupId))
			{
				helpProgressByGroupIdDict.Remove(groupId);
			}
		}
		
		if(!string.IsNullOrEmpty(helpItem.id))
		{
			if(helpItemByHelpIdDict.ContainsKey(helpItem.id))
			{
				helpItemByHelpIdDict.Remove(helpItem.id);
			}
		}

		if(debug)
		{
			HelpItemsProgressByGroupId debugItem = debugHelpItemList.Find(x=>x.groupId == groupId);
			if(debugItem != null)
			{
				// The debug record is removed only once its shared list is empty.
				if(debugItem.helpItemList == null || debugItem.helpItemList.Count == 0)
				debugHelpItemList.Remove(debugItem);
			}
		}

	}

	/// <summary>
	/// Each item is stopped before it leaves the dictionaries, so it is not left playing
	/// unregistered; unknown ids are ignored.
	/// </summary>
	public void DeactivateHelpItemList(List<string> helpItemIdList)
	{
		if(helpItemIdList == null)
			return;

		for(int i = 0; i < helpItemIdList.Count; ++i)
		{
			string id = helpItemIdList[i];
			AbstractHelpItem helpItem;
			if(helpItemByHelpIdDict.TryGetValue(id, out helpItem))
			{
				StopHelpItem(helpItem);
				DropHelpItem(helpItem);
			}
		}
	}

	/// <summary>
	/// Does nothing for an unknown or empty group. A configured group is not played here but queued
	/// for UpdateTemporizedHelp; resetEveryPlay restarts its timer from INIT, and without it the
	/// timer resumes where it stopped.
	/// </summary>
	public void PlayHelpGroup(string groupId)
	{
		if(string.IsNullOrEmpty(groupId))
		{
			return;
		}
		
		List<AbstractHelpItem> helpItemList = GetHelpItemList(groupId);		
		if(helpItemList == null || helpItemList.Count == 0)
		{
			return;
		}

		HelpTimeConfiguration timeConfiguration = GetHelpTimeConfiguration(groupId); 
		if(timeConfiguration != null)
		{
			if(!currentTemporizedGroupIdList.Contains(groupId))
				currentTemporizedGroupIdList.Add(groupId);
			
			if(timeConfiguration.resetEveryPlay)
			{
				HelpTimeProgress progress = GetHelpTimeProgress(groupId); 
				if(progress != null)
				{
					progress.Reset();
				}
			}
		}
		else
		{
			// Plain groups play at once; items already playing are left running.
			for(int i = 0; i < helpItemList.Count; ++i)
			{
				PlayHelpItem(helpItemList[i]);
			}
		}
	}

	/// <summary>
	/// Dequeuing ends the timing, but progress is kept, so a group with resetEveryPlay false
	/// continues its timer on the next play.
	/// </summary>
	public void StopHelpGroup(string groupId)
	{
		if(string.IsNullOrEmpty(groupId))
		{
			return;
		}
		
		HelpTimeConfiguration timeConfiguration = GetHelpTimeConfiguration(groupId); 
		if(timeConfiguration != null && currentTemporizedGroupIdList.Contains(groupId))
		{						
			currentTemporizedGroupIdList.Remove(groupId);						
		}

		List<AbstractHelpItem> helpItemList = GetHelpItemList(groupId);
		if(helpItemList != null)
		{
			for(int i = 0; i < helpItemList.Count; ++i)
			{
				StopHelpItem(helpItemList[i]);
			}
		}

		HelpTimeProgress stoppedProgress = GetHelpTimeProgress(groupId);
		if(stoppedProgress != null)
		{
			// Cleared so the next PLAY status shows the items again instead of treating them as
			// already shown.
			stoppedProgress.showingHelp = false;
		}
	}

	public void Stop()
	{
		foreach(KeyValuePair<string, List<AbstractHelpItem>> pair in helpItemByGroupIdDict)
		{
			string groupdId = pair.Key;
			StopHelpGroup(groupdId);
		}
	}

	/// <summary>
	/// active turns false at once, halting timed groups; the items are stopped only after
	/// timeToDeactivate.
	/// </summary>
	public void Deactivate()
	{
		if(!this.active)
			return;

		this.active = false;
		StartCoroutine( _Deactivate(timeToDeactivate) );
	}

	public void Activate()
	{
		if(this.active)
			return;

		this.active = true;
		StartCoroutine( _Activate(timeToActivate));
	}

	private void Initialize()
	{	
		// debug is forced off here, so debug records are only kept if it is turned on after Awake.
		debug = false;
		if(helpGroupTemporizedConfigurations != null && helpGroupTemporizedConfigurations.Count > 0)
		{
			for(int i = 0; i < helpGroupTemporizedConfigurations.Count; ++i)
			{
				// Each groupId may appear once; Dictionary.Add throws on a repeated key.
				helpTemporizedConfigurationByGroupIdDict.Add(helpGroupTemporizedConfigurations[i].groupId, helpGroupTemporizedConfigurations[i].configuration);
			}
		}		
		initialized = true;
	}

	private void UpdateTemporizedHelp()
	{
		// Nothing is timed while inactive; a queued group also needs a configuration, a progress
		// and an item list to be stepped.
		if(!initialized || currentTemporizedGroupIdList == null || currentTemporizedGroupIdList.Count == 0 || !active)
			return;

		for(int i = 0; i < currentTemporizedGroupIdList.Count; ++i)
		{
			string groupId = currentTemporizedGroupIdList[i];			
			HelpTimeConfiguration timeConfiguration = GetHelpTimeConfiguration(groupId);
			
			if(timeConfiguration == null)
				continue;
			
			HelpTimeProgress progress = GetHelpTimeProgress(groupId);
			
			if(progress == null)
				continue;
			
			List<AbstractHelpItem> helpItemList = GetHelpItemList(groupId);
			
			if(helpItemList == null)
				continue;
			
			UpdateTemporizedHelpItemList(helpItemList, timeConfiguration, progress);			
		}
	}

	private HelpTimeProgress GetHelpTimeProgress(string groupId)
	{
		HelpTimeProgress progress;
		helpProgressByGroupIdDict.TryGetValue(groupId, out progress);
		return progress;
	}

	private HelpTimeConfiguration GetHelpTimeConfiguration(string groupId)
	{
		HelpTimeConfiguration timeConfiguration; 
		helpTemporizedConfigurationByGroupIdDict.TryGetValue(groupId, out timeConfiguration);
		return timeConfiguration;
	}

	private List<AbstractHelpItem> GetHelpItemList(string groupId)
	{
		List<AbstractHelpItem> helpItems;		
		helpItemByGroupIdDict.TryGetValue(groupId, out helpItems);
		return helpItems;
	}

	private void UpdateTemporizedHelpItemList(List<AbstractHelpItem> helpItems, HelpTimeConfiguration helpTimeConfiguration, HelpTimeProgress helpTimeProgress)
	{		
		// Once helpEnabled turns false the group is no longer stepped; that same update returned
		// STOP, so its items were stopped.
		if(helpItems == null || helpTimeConfiguration == null || helpTimeProgress == null || !helpTimeProgress.helpEnabled)
		{
			return;
		}		
		HelpStatus helpStatus = helpTimeProgress.UpdateProgress(helpTimeConfiguration);		
		switch(helpStatus)
		{
			case HelpStatus.PLAY:
				PlayTemporizedHelpItemList(helpItems, helpTimeProgress);
				break;
			default:
				StopTemporizedHelpItemList(helpItems, helpTimeProgress);
				break;
		}
	}

	/// <summary>
	/// showingHelp makes play and stop act only on a change of status, not on every frame with the
	/// same status.
	/// </summary>
	private void PlayTemporizedHelpItemList(List<AbstractHelpItem> helpItemList, HelpTimeProgress progress)
	{
		if(!progress.showingHelp)
		{
			PlayHelpItemList(helpItemList);
			progress.showingHelp =  true;
		}
	}
	
	private void StopTemporizedHelpItemList(List<AbstractHelpItem> helpItemList, HelpTimeProgress progress)
	{
		if(progress.showingHelp)
		{
			StopHelpItemList(helpItemList);
			progress.showingHelp =  false;
		}
	}

	private void PlayHelpItemList(List<AbstractHelpItem> helpItemList)
	{
		if(helpItemList == null)
		{
			return;
		}
		for(int i = 0; i < helpItemList.Count; ++i)
		{
			PlayHelpItem(helpItemList[i]);
		}
	}

	private void StopHelpItemList(List<AbstractHelpItem> helpItemList)
	{
		if(helpItemList == null)
		{
			return;
		}
		for(int i = 0; i < helpItemList.Count; ++i)
		{
			StopHelpItem(helpItemList[i]);
		}
	}

	/// <summary>
	/// Play and Stop are only sent when IsPlaying disagrees, so repeated calls do not restart an
	/// item.
	/// </summary>
	private void PlayHelpItem(AbstractHelpItem helpItem)
	{
		if(helpItem == null)
		{
			return;
		}
		if(!helpItem.IsPlaying())
		{
			helpItem.Play();
		}
	}

	private void StopHelpItem(AbstractHelpItem helpItem)
	{
		if(helpItem == null)
		{
			return;
		}
		if(helpItem.IsPlaying())
		{
			helpItem.Stop();
		}
	}

	private void DeactivateEnvironment()
	{
		(this.currentScene as Scene).DeactivateButtons();
	}

	private void ActivateEnvironment()
	{
		(this.currentScene as Scene).ActivateButtons();
	}	
	
	/// <summary>
	/// ONCE_PER_SESSION and ONCE_PER_INSTALLATION consult PersistenceManager through two different
	/// calls; any other mode always shows the first help.
	/// </summary>
	private void FirstHelpManager()
	{
		bool playFirstHelp = false;
		if(firstHelpMode == FirstHelpMode.ONCE_PER_SESSION)
		{
			playFirstHelp = CheckFirstHelpPersistenceInSession();
		}
		else if(firstHelpMode == FirstHelpMode.ONCE_PER_INSTALLATION)
		{
			playFirstHelp = CheckFirstHelpPersistenceSinceInstallation();
		}
		else
		{
			playFirstHelp = true;
		}

		if(playFirstHelp)
			StartCoroutine(_PlayFirstHelp());
	}

	/// <summary>
	/// Returns true and records the key on the first call for this level; once the key is recorded,
	/// later calls return false.
	/// </summary>
	private bool CheckFirstHelpPersistenceInSession()
	{
		string id = Application.loadedLevelName + ":" + PERSISTENCE_PARAM_FIRST_HELP;
		bool isExecuted = PersistenceManager.GetExecBool (id);
		if(isExecuted)
		{
			return false;
		}
		else
		{
			PersistenceManager.SaveExecBool (id, true);
			return true;
		}
	}	

	private bool CheckFirstHelpPersistenceSinceInstallation()
	{
		string id = Application.loadedLevelName + ":" + PERSISTENCE_PARAM_FIRST_HELP;
		bool isExecuted = PersistenceManager.GetBool (id);
		if(isExecuted)
		{
			return false;
		}
		else
		{
			PersistenceManager.SaveBool (id, true);
			return true;
		}
	}

	/// <summary>
	/// Waits for the end of the frame before disabling buttons, raises OnPlayFirstHelp, and shows
	/// the list for firstHelpTime seconds. It then stops the list, re-enables the buttons and
	/// raises OnFinishFirstHelp.
	/// </summary>
	private IEnumerator _PlayFirstHelp()
	{
		playinFirstHelp = true;
		yield return new WaitForEndOfFrame();
		DeactivateEnvironment();
		if(OnPlayFirstHelp != null)
			OnPlayFirstHelp();
		PlayHelpItemList(this.firstHelpList);
		yield return new WaitForSeconds(firstHelpTime);
		StopHelpItemList(this.firstHelpList);
		ActivateEnvironment();
		playinFirstHelp = false;
		if(OnFinishFirstHelp != null)
			OnFinishFirstHelp();
	}

	/// <summary>
	/// After the delay every group is stopped. StopHelpGroup dequeues timed groups, so the resume
	/// set is what lets Activate bring them back.
	/// </summary>
	private IEnumerator _Deactivate(float delay)
	{
		yield return new WaitForSeconds(delay);

		foreach(KeyValuePair<string, List<AbstractHelpItem>> pair in helpItemByGroupIdDict)
		{
			string groupdId = pair.Key;
			List<AbstractHelpItem> itemList = pair.Value;
			if(itemList == null) 
				continue;

			// Any playing item, or a running timer with plays left, marks its group for resume.
			// Every group is stopped either way.
			HelpTimeProgress progress = GetHelpTimeProgress(groupdId);
			if(currentTemporizedGroupIdList.Contains(groupdId) && progress != null && progress.helpEnabled)
				resumeGroupIdSet.Add(groupdId);

			for(int j = 0; j < itemList.Count; ++j)
			{
				AbstractHelpItem item = itemList[j];
				if(item != null && item.IsPlaying()) 
				{
					groupdId = item.groupId;
					if(!resumeGroupIdSet.Contains(groupdId))
						resumeGroupIdSet.Add(groupdId);
				}
			}
			
			StopHelpGroup(groupdId);
		}
	}

	/// <summary>
	/// PlayHelpGroup queues timed groups again, and with resetEveryPlay their timers restart from
	/// INIT.
	/// </summary>
	private IEnumerator _Activate(float delay)
	{
		yield return new WaitForSeconds(delay);

		foreach(string groupId in resumeGroupIdSet)
		{
			this.PlayHelpGroup(groupId);
		}
		resumeGroupIdSet.Clear();
	}
}
