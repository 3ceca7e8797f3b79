/*
 * Singleton on-screen log: messages are appended to a list, trimmed to the newest maxMessages, and
 * joined into one newline-separated string that OnGUI draws as a label when visible. Hiding
 * through isVisible clears only the drawn string and keeps the list, so showing the log again
 * rebuilds it. Loading a level clears both when cleanWhenLoadScene is set.
 */
using UnityEngine;
using System.Collections;

using com.CYNORIX.GameManagerFramework;

public class DebugLog : SingletonGameObject<DebugLog>
{
	public TextAnchor textAnchor;
	public Vector2 initPositionRatio = new Vector2(0f, 0f);
	public int textFontSize = 20;
	public Color textColor = Color.green;
	public int maxMessages = 30;
	
	public bool visible = true;
	public bool cleanWhenLoadScene = true;
	
	ArrayList messages = new ArrayList();

	string _allMessages = string.Empty;
	Rect rectContent = new Rect(0, 0, 1, 1);
	GUIStyle style = new GUIStyle();

	public static bool isVisible
	{
		get
		{
			return Instance.visible;
		}
		set
		{
			Instance.visible = value;

			if(value)
			{
				Instance.LoadMessages();
			}
			else if(!value)
			{
				Instance.ClearScreen();
			}
		}
	}

	public override void Initialize() {}

	void Awake()
	{
		int width = Screen.width;
		int height = Screen.height;

		style = new GUIStyle();
		
		float effFinitPosx=initPositionRatio.x*width;
		float effFinitPosy=initPositionRatio.y*height;
		
		rectContent = new Rect(initPositionRatio.x*width,initPositionRatio.y*height,width-effFinitPosx,height-effFinitPosy);
		
		style.alignment = textAnchor;
		style.fontSize = textFontSize;
		style.normal.textColor = textColor;
	}

	void OnLevelWasLoaded(int level)
	{
		if(cleanWhenLoadScene)
		{
			ClearMessages();
		}
	}
	
	void OnGUI()
	{
		if(!visible)
			return;

		GUI.Label(rectContent, _allMessages, style);
	}

	public static void Log(string message)
	{
		Instance.AddMessage(message);
	}

	public static void Clear()
	{
		Instance.ClearMessages();
	}

	public void AddMessage(string message)
	{
		messages.Add(message);

		// Rebuilds the text even while hidden; OnGUI's visibility check is what keeps it off
		// screen.
		LoadMessages();
	}

	public void ClearMessages()
	{
		messages.Clear();

		ClearScreen();
	}
	void ClearScreen()
	{
		_allMessages = string.Empty;
	}

	void Prune()
	{
		if(messages.Count > maxMessages)
		{
			// Drops the oldest entries; for example, 32 messages with maxMessages 30 removes
			// indexes 0 and 1.
			int amount = (messages.Count > 0) ? (messages.Count - maxMessages) : 0;

			messages.RemoveRange(0, amount);
		}
	}

	void LoadMessages()
	{
		if(messages.Count > maxMessages)
		{
			Prune();
		}
		
		_allMessages = string.Empty;

		for(int f=0; f < messages.Count; f++)
		{
			// Every message, including the last, ends with a newline.
			_allMessages += ((string) messages[f] + "\n");
		}
	}
}
