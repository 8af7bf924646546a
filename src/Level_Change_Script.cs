/*
 * Loads a stage scene when the InteractTarget on this object completes: InteractionBroadcast sets
 * the player's stageLevel to targetStage and loads that build index, unless the player is already
 * on it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(InteractTarget))]
public class Level_Change_Script : MonoBehaviour
{
    [Header("Level Change Settings")]
    [SerializeField][Range(1,3)] private int targetStage;

    private PlayerMovment player;

    private void Start()
    {

    }

    private void Update()
    {
        player = FindObjectOfType<PlayerMovment>();
    }
    public void InteractionBroadcast()
    {
        if (player.stageLevel != targetStage)
        {
            player.stageLevel = targetStage;
            SceneManager.LoadScene(targetStage);
        }
    }
}
