/*
 * Lock base for button overlays. At Start it takes the Button from the inspector field or, if that
 * is unset, from its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockUIButton : LockBase
{
    public Button _button;

    

    protected override void Start()
    {
        base.Start();

        if(this._button == null)
        {
            this._button = GetComponent<Button>();
        }
    }
    
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
