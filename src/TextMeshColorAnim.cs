/*
 * Copies the public color field onto a TextMesh whenever it changes, in edit mode as well as play
 * mode. When no TextMesh is assigned, it looks one up on the same object.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextMeshColorAnim : CustomMono {

    public TextMesh text;
    public Color color = Color.white;
    Color _lastColor = Color.white;

    protected void Start() {
        Initialize();
    }

    protected void OnEnable() {
        Initialize();
    }

    protected void Initialize() {
        // _ready makes the setup run once, even though both Start and OnEnable call it.
        if(!_ready) {
            _lastColor = color;

            if(text == null) {
                text = GetComponent<TextMesh>();
            }

            // With no TextMesh found, _active is cleared so Update never writes to a null text.
            if(text == null) {
                _active = false;
            }

            _ready = true;
        }               
    }

    protected void Update() {
        if(_active && color != _lastColor) {
            text.color = color;
            _lastColor = color;
        }
    }
}
