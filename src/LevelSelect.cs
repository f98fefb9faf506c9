/*
 * Sets up a level-select button on Start. It first writes the level number into the label, then
 * shows either the active or the locked sprite and turns the button and label on or off to match.
 * Only the serialized flag decides the state, and nothing here changes it later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

/*
 * This controls the level state of the level select
 */
public class LevelSelect : MonoBehaviour
{
    [Header("Level Select Requirements")]
    [Tooltip("Check if the level is accessible")]
    [SerializeField] bool levelisActive;
    [Tooltip("Activate this sprite if level is accessible")]
    [SerializeField] Sprite activeLevelSprite;
    [Tooltip("Activate this sprite if level is not accessible")]
    [SerializeField] Sprite lockedLevelSprite;
    [Tooltip("Button of the active or locked level sprite")]
    [SerializeField] Image buttonImage;
    [Tooltip("Level Number")]
    [SerializeField] int level;
    [Tooltip("Level Number to be displayed on")]
    [SerializeField] TextMeshProUGUI levelText;
    Button levelButton;

    void Start()
    {
        // Replaces any Image assigned in the Inspector with the one on this object, so this object
        // must carry both an Image and a Button.
        buttonImage = GetComponent<Image>();
        levelButton = GetComponent<Button>();
        ChangeLevelText();
        LockedorActiveLevel();
    }

    void LockedorActiveLevel()
    {
        if (levelisActive == true)
        {
            buttonImage.sprite = activeLevelSprite;
            levelButton.enabled = true;
            levelText.enabled = true;
        }
        else
        {
            buttonImage.sprite = lockedLevelSprite;
            // Disabling the Button component stops clicks, and hiding the label leaves only the
            // locked sprite visible.
            levelButton.enabled = false;
            levelText.enabled = false;
        }
    }

    void ChangeLevelText()
    {
        levelText.text = level.ToString();
    }
}
