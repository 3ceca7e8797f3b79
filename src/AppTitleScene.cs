/*
 * Runs the title screen: Start schedules an optional promo popup four seconds later, and LoadHome
 * plays the button animation, stops background music and loads the home menu after timeGoHome
 * seconds. Invoke finds both delayed methods by name, so renaming them breaks the calls.
 */
using UnityEngine;
using UnityEngine.UI;
using com.CYNORIX.Common;
using com.CYNORIX.GameManagerFramework;


/// <summary>
/// App title scene.
/// </summary>
public class AppTitleScene : AppScene
{
    private const string ANIM_PLAY_BTN = "Play";

    public Animator playBtnAnimator;
    public ConfigSpecialPromoPopUp specialPromoPopUp;

    private void Start()
    {
        Invoke("ShowSpecialPopUp", 4f);
    }
    /// <summary>
    /// aplica la transicion hacia la escena del HomeMenu
    /// </summary>
    public void LoadHome()
    {

        Debug.Log("Cargando Home...");

        if (playBtnAnimator != null)
        {
            playBtnAnimator.Play(ANIM_PLAY_BTN);
        }

        Invoke("_LoadHome", timeGoHome);

        AudioManager.Instance.StopBackgroundMusic();
    }

    private void ShowSpecialPopUp()
    {
        // Opens the popup only if the collection manager reports none loaded and has a promo to
        // show.
        if (!SingletonGameObject<HomeCollectionManager>.Instance.IsSpecialPopUpLoaded() &&
            SingletonGameObject<HomeCollectionManager>.Instance.GetSpecialPromoPopUp() != null)
             specialPromoPopUp.LoadPopUp();
    }

    /// <summary>
    /// Carga la pantalla Home
    /// </summary>
    private void _LoadHome()
    {
        SingletonGameObject<GameManager>.Instance.LoadLevel(ScenesDefinitions.MENU_HOME);
    }
}
