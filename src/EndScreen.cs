/*
 * Shows the win screen: the text is rebuilt from the player's level, XP and difficulty every
 * Update, written to the textstuff in LateUpdate, and interacting loads build index 0.
 */
using UnityEngine;

[RequireComponent(typeof(InteractTarget))]
public class EndScreen : MonoBehaviour
{
	textstuff mainTitle;
	PlayerMovment pm;
	string text;
    // Start is called before the first frame update
    void Start()
    {
        mainTitle = GetComponentInChildren<textstuff>();
        pm = GameObject.FindObjectOfType<PlayerMovment>();
        mainTitle.extendedText = "You Win!";
    }

    // Update is called once per frame
    void Update()
    {
        text = "\n" +
		"Player Level: " + pm.playerLevel + "\n" +
		"Total XP: " + pm.xp + "\n " +
		"Difficulty: " + pm.difficulty + "\n" +
        "Interact with this to go back to the main menu";
    }

    public void InteractionBroadcast() {
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }

    private void LateUpdate()
    {
        // LateUpdate runs after every Update, so the text shows this frame's stats.
        mainTitle.setText(text);
    }
}
