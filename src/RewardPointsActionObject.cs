/*
 * A tappable reward marker whose sprites and box collider are shown or hidden together. A tap is
 * forwarded to a RewardPointsController manager. HideAnim plays the hide state, or hides at once
 * when there is no animator. It then turns off the collider, plays particles and raises OnHide for
 * listeners.
 */
using System;
using UnityEngine;

public class RewardPointsActionObject : ActionObjectTap {

	public SpriteRenderer[] sprites;
	[RedNull]
	public Animator animator;
	public string hideState;
	[Header("Particles to Play when Touch and Hide with animation")]
	public ParticlesController touchParticles;

	public string sceneId = string.Empty;
	private BoxCollider myCollider;

	public event Action<RewardPointsActionObject> OnHide;

	private void SetColliderActive(bool active) {
		// The collider is looked up on first use and skipped if the object has none.
		if (myCollider == null) {
			myCollider = GetComponent<BoxCollider>();
		}
		if (myCollider != null) {
			myCollider.enabled = active;
		}
	}

	public void Show() {
		for (int i = 0; i < sprites.Length; i++) {
			if (sprites[i] != null) {
				sprites[i].enabled = true;
			}
		}
		SetColliderActive(true);
	}

	public void Hide() {
		for (int i = 0; i < sprites.Length; i++) {
			if (sprites[i] != null) {
				sprites[i].enabled = false;
			}
		}
		SetColliderActive(false);
	}

	public void HideAnim() {
		if (animator != null) {
			StartCoroutine(animator.Play(hideState, HandleHideAnimFinished));
		} else {
			Hide();
			HandleHideAnimFinished();
		}
		// The collider goes off at once, even while the hide animation runs, so the marker cannot
		// be tapped again.
		SetColliderActive(false);
		PlayParticles();
	}

	/// <summary>
	/// Listeners are raised after the hide animation, or at once when there is no animator.
	/// </summary>
	public void HandleHideAnimFinished() {
		if (OnHide != null) {
			OnHide(this);
		}
	}

	protected override void DoTap() {
		RewardPointsController rewardPointsController = manager as RewardPointsController;
		if (rewardPointsController != null) {
			rewardPointsController.DoTapWithActionObject(this);
		}
	}

	private void PlayParticles() {
		if (touchParticles != null) {
			touchParticles.PlayParticles();
		}
	}
}
