using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace com.CYNORIX.PopUpsManager
{
	[Serializable]
	public class PopUpAssetEvent : UnityEvent<PopUpAsset>
	{
	}

	/// <summary>
	/// Opens popup groups by id under its own transform, one group at a time: opening a group unloads the open one first.
	/// A group loads on the next frame, so listeners added right after OpenPopUp hear popUpGroupLoaded.
	/// </summary>
	public class PopUpsSource : MonoBehaviour
	{
		public PopUpAsset[] popUps;

		public PopUpAssetEvent popUpGroupLoaded = new PopUpAssetEvent();
		public PopUpAssetEvent popUpGroupUnloaded = new PopUpAssetEvent();

		private PopUpAsset _current;
		private Coroutine _loading;
		private readonly List<PopUpLayer> _layers = new List<PopUpLayer>();

		// True from OpenPopUp until the group is unloaded
		public bool IsPopupActive
		{
			get { return _current != null; }
		}

		public void OpenPopUp(string id)
		{
			PopUpAsset asset = null;
			for (int i = 0; i < popUps.Length; i++)
			{
				if (popUps[i] != null && popUps[i].id == id)
				{
					asset = popUps[i];
					break;
				}
			}
			if (asset == null)
			{
				Debug.LogWarning("[PopUpsSource] No popup group " + id);
				return;
			}

			ClosePopUp();
			_current = asset;
			_loading = StartCoroutine(_LoadGroup(asset));
		}

		public PopUpLayer GetPopupLayer(string id)
		{
			for (int i = 0; i < _layers.Count; i++)
			{
				if (_layers[i] != null && _layers[i].id == id)
				{
					return _layers[i];
				}
			}
			return null;
		}

		// Unloads the open group, if any, and raises popUpGroupUnloaded
		public void ClosePopUp()
		{
			if (_current == null)
			{
				return;
			}

			if (_loading != null)
			{
				StopCoroutine(_loading);
				_loading = null;
			}

			foreach (PopUpLayer layer in _layers)
			{
				if (layer != null)
				{
					Destroy(layer.gameObject);
				}
			}
			_layers.Clear();

			PopUpAsset closed = _current;
			_current = null;
			popUpGroupUnloaded.Invoke(closed);
		}

		private IEnumerator _LoadGroup(PopUpAsset asset)
		{
			yield return null;

			foreach (PopUpLayer prefab in asset.layers)
			{
				PopUpLayer layer = Instantiate(prefab, transform);
				layer.source = this;
				_layers.Add(layer);
			}
			_loading = null;
			popUpGroupLoaded.Invoke(asset);
		}
	}
}
