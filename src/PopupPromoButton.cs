/*
 * Shows a promo popup image in a UI Image and opens url when pressed. If HomeCollectionManager
 * says the ingame promo textures need refreshing, the texture is fetched through
 * Texture2DLoaderManager; otherwise its cached popup texture is reused. A successful load is
 * cached back, shown as a sprite and announced through OnImageLoaded.
 */
using UnityEngine;
using UnityEngine.UI;
using com.CYNORIX.GameManagerFramework;

public class PopupPromoButton : MonoBehaviour 
{
	public delegate void OnImageLoad();
	public event OnImageLoad OnImageLoaded;
	public string url;
	public bool imageDowloaded = false;
	public Image buttonImage;
	private Rect _rect;
	private Vector2 _pivot;
	
	public void LoadButtonImage(string imageUrl)
	{
		if(SingletonGameObject<HomeCollectionManager>.Instance.ShouldRefreshIngamePromoTextures())
		{
			SingletonGameObject<Texture2DLoaderManager>.Instance.GetTexture(imageUrl, SingletonGameObject<HomeCollectionManager>.Instance.GetImagesVersion(), new Texture2DLoaderManager.OnDownloadTextureFinished(ImageLoadedCallback));
		}
		else
		{
			// The cached texture goes through the same callback with no error; if nothing is
			// cached, the null check there makes this do nothing.
			ImageLoadedCallback(false, SingletonGameObject<HomeCollectionManager>.Instance.GetIngamePopupTexture());
		}
	}

	public void ButtonPushed()
	{
		Application.OpenURL(url);
	}

	public void ImageLoadedCallback(bool error, Texture2D texture)
	{
		if(!error && texture != null)
		{
			SingletonGameObject<HomeCollectionManager>.Instance.SetIngamePopupTexture(texture);
			// The sprite spans the whole texture with a centred pivot, so a 300x200 image gives a
			// 300x200 rect around (0.5, 0.5).
			_rect = new Rect(0,0,texture.width,texture.height);
			_pivot = new Vector2(0.5f, 0.5f);
			buttonImage.sprite = Sprite.Create(texture,_rect,_pivot);
			imageDowloaded = true;
			SendOnImageLoaded();
		}
		
	}
	
	public void SendOnImageLoaded()
	{
		// The event is null when nothing has subscribed, so it is raised only if set.
		if(OnImageLoaded != null)
		{
			OnImageLoaded();
		}
	}
}
