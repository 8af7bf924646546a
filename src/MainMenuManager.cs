/*
 * Runs the main menu as a state machine driven from Update. Each frame it refreshes the stored
 * high score, then calls the screen method for the current MenuState. Those methods relabel, show
 * or hide the same three buttons and move the state on when a button reads as pressed. Starting or
 * loading a game reactivates the player's parent object, locks the cursor and loads the scene that
 * DataPerceptionManager reports. Escape returns to the default screen from any state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    public ButtonManager PlayButton, ViewHighScore, Quit;
    public textstuff mainTitle;
    private DataPerceptionManager dataPerceptionManager;
    private float highScore;
    private float score;
    GameObject player;

    private void Start() {
        dataPerceptionManager = FindObjectOfType<DataPerceptionManager>();
        state = MenuState.temp;
        try {
            player = GameObject.FindWithTag("Player");
        } 
        catch {
            
        }
        // The player rig is hidden and the cursor freed while the menu shows; newGameCode and the
        // Load Game button undo this.
        if (player != null) {
            player.transform.parent.gameObject.SetActive(false);
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
        
    }
    void Awake()
    {
        state = MenuState.temp;
        
    }
    public enum MenuState {
        Default,
        Game,
        NewGame,
        HighScore,
        QuitGame,
        temp
    }

    /// <summary>
    /// The menu starts at temp, whose handler hides every button for one frame before switching to
    /// Default.
    /// </summary>
    private MenuState state = MenuState.temp;

    /// <summary>
    /// Loads the save data, then switches to the scene returned by level().
    /// </summary>
    void LoadSave()
    {
        dataPerceptionManager.LoadGame();
        SceneManager.LoadScene(dataPerceptionManager.level());
    }

    void tempMenu()
    {
        Debug.Log("temp Menu");
        Quit.gameObject.SetActive(false);
        PlayButton.gameObject.SetActive(false);
        ViewHighScore.gameObject.SetActive(false);
        state = MenuState.Default;
    }

    void defaultMenu()
    {
        mainTitle.setText(Application.productName);

        Quit.gameObject.SetActive(true);
        PlayButton.gameObject.SetActive(true);
        ViewHighScore.gameObject.SetActive(true);

        Quit.word.setText("Quit");
        PlayButton.word.setText("Play");
        ViewHighScore.word.setText("View High Score");

        // A press here only sets the state, and the next Update draws the new screen.
        if (PlayButton.isPressedToggle.get()) {
            state = MenuState.Game;
        }
        if (ViewHighScore.isPressed) {
            state = MenuState.HighScore;
        }
        if (Quit.isPressed) {
            state = MenuState.QuitGame;
        }
    }
    /// <summary>
    /// Shows the player and locks the cursor, creates new data for the chosen difficulty, then
    /// loads that data and its scene.
    /// </summary>
    void newGameCode(GameManager.difficulty diff) {
        if (player != null) {
            player.transform.parent.gameObject.SetActive(true);
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        dataPerceptionManager.NewGame(diff);
        LoadSave();
    }
    void NewGameMenu() {
        mainTitle.setText("Select Difficulty");

        PlayButton.gameObject.SetActive(true);
        ViewHighScore.gameObject.SetActive(true);
        Quit.gameObject.SetActive(true);

        PlayButton.word.setText("Game Journalist");
        ViewHighScore.word.setText("Normal");
        Quit.word.setText("Cool Person");


        // The three buttons map in order to easy, medium and hard; if more than one reads as
        // pressed in a frame, each matching newGameCode call runs.
        if (PlayButton.isPressed) {
            newGameCode(GameManager.difficulty.easy);
        }
        if (ViewHighScore.isPressed) {
            newGameCode(GameManager.difficulty.medium);
        }
        if (Quit.isPressed) {
            newGameCode(GameManager.difficulty.hard);
        }
    }
    void PlayGameMenu() {
        mainTitle.setText("Play Game Menu");

        ViewHighScore.gameObject.SetActive(true);
        PlayButton.gameObject.SetActive(true);
        Quit.gameObject.SetActive(true);

        Quit.word.setText("Back");

        PlayButton.word.setText("New Game");
        if (PlayButton.isPressed) {
            state = MenuState.NewGame;
        }

        ViewHighScore.word.setText("Load Game");
        // Load Game skips the NewGame screen and loads the existing save directly.
        if (ViewHighScore.isPressed) {
            if (player != null) {
                player.transform.parent.gameObject.SetActive(true);
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
            LoadSave();
            
        }
        if (Quit.isPressed) {
            state = MenuState.Default;
        }

    }
    void HighScoreMenu() {
        mainTitle.setText("High Score");

        ViewHighScore.gameObject.SetActive(false);
        PlayButton.gameObject.SetActive(true);
        Quit.gameObject.SetActive(true);

        // The Play button doubles as a label showing the high score; it stays clickable, but no
        // state change is tied to it here.
        PlayButton.word.setText(highScore.ToString());

        Quit.word.setText("Back");
        if (Quit.isPressed) {
            state = MenuState.Default;
        }
    }

    void QuitGameMenu() {
        mainTitle.setText("Quitting");

        Quit.gameObject.SetActive(false);
        PlayButton.gameObject.SetActive(false);
        ViewHighScore.gameObject.SetActive(false);

        Application.Quit();
    }

    // Update is called once per frame
    void Update() {
        // Reads both values each frame and saves the score as the new high score when it is
        // higher; for example, a stored 120 and a score of 150 saves 150.
        try {
            highScore = dataPerceptionManager.highscore_load();
            score = dataPerceptionManager.score_load();
            if (score > highScore) {
                highScore = score;
                dataPerceptionManager.highscore_save(highScore);
            }
            dataPerceptionManager.highscore = highScore;
        }
        catch {
            // Any exception while reading or saving resets the stored high score to 0.
            dataPerceptionManager.highscore_save(0);
        }
        // Checked before the switch, so the default screen is drawn in the same frame Escape is
        // pressed.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            state = MenuState.Default;
        }
            switch (state) {
            case MenuState.Default:
                defaultMenu();
                break;
            case MenuState.NewGame:
                NewGameMenu();
                break;
            case MenuState.Game:
                PlayGameMenu();
                break;
            case MenuState.HighScore:
                HighScoreMenu();
                break;
            case MenuState.QuitGame:
                QuitGameMenu();
                break;
            case MenuState.temp:
                tempMenu();
                break;
            default:
                break;
            }
    }
}
