/*
 * Wraps a UI Button so other scripts can poll it instead of subscribing to events. A click flips
 * isPressed and copies it into isPressedToggle, and Update clears isPressed again, so a click
 * reads as true only until this component's next Update. The word property finds the child
 * textstuff label on first use and caches it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonManager : MonoBehaviour {
    private Button button;
    private textstuff txt;
    public bool isPressed = false;

    public textstuff word {
        get {
            if (txt == null) {
                txt = GetComponentInChildren<textstuff>();
            }
            return txt;
        }
    }

    // Start is called before the first frame update
    void Start() {
        button = GetComponent<Button>();
        button.onClick.AddListener(click);
    }
    void click() {
        Debug.Log(name + " Was Pressed");
        isPressed = !isPressed;
        isPressedToggle.set(isPressed);
    }
    private void Update() {
        if (isPressed) {
            isPressed = false;
        }
        isPressedToggle.set(isPressed);
    }
    public toggle isPressedToggle = new toggle(false);
}
