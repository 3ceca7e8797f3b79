/*
 * Base component for interactive objects. It holds a type, a state and a manager reference, and
 * offers empty virtual hooks for select, activation, reset and show/hide that subclasses override;
 * the reference to the manager is dropped on destroy.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ActionObject : CustomMono {
	public enum ActionObjectState {
		IDLE,
		WORKING,
		FINISHED
	}

	public ActionObjectType type;
	[RedNull] public ActionObjectManager manager;
	public ActionObject.ActionObjectState actionState;

	protected virtual void OnDestroy() {
		manager = null;
	}

	protected virtual void Start() {
	}


	public virtual void SetManager(ActionObjectManager manager) {
		this.manager = manager;
	}

	public virtual void Select() {
	}

	public virtual void Deselect() {
	}

	public virtual void SetActive(bool active) {
	}

	public virtual void Reset() {
	}

    public virtual void hideObject(ActionObjectDrag a) {
    }

    public virtual void showObject(ActionObjectDrag a) {
    }
}
