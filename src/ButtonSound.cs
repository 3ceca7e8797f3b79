/*
 * A UI button that plays audio through PlayAudioFromAnim on each pointer click, before the
 * standard Button click handling runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(PlayAudioFromAnim))]
public class ButtonSound : Button
{
	[RedNullAttribute]
	public PlayAudioFromAnim playAudioFromAnim;

	protected override void Start()
	{
		base.Start();
		if(playAudioFromAnim == null)
		{
			// Falls back to the sibling component that RequireComponent attaches.
			playAudioFromAnim = GetComponent<PlayAudioFromAnim>();
		}
	}

	public override void OnPointerClick(PointerEventData eventData)
	{
		if(playAudioFromAnim != null)
		{
			playAudioFromAnim.PlayAudio();
		}

		base.OnPointerClick(eventData);
	}
}
