/*
 * Shows one goal entry by copying the sprite and string held in its fields into its image and text
 * elements once, on Start.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/*
 * This manager controls the requirements of goals to finish a level
 */
public class GoalPanel : MonoBehaviour
{
    [Header("Needed")]
    [Tooltip("Image Place Holder of Sushi Sprite")]
    public Image thisImage;
    [Tooltip("Nothing to put here in the prefab. It will be filled in the Goal Manager under Goal Sprite")]
    public Sprite thisSprite;
    [Tooltip("Text Requirement Place Holder for Sushi Sprite")]
    public TextMeshProUGUI thisText;
    [Tooltip("Nothing to put here in the prefab. It will be filled in the Goal Manager under Number Needed")]
    public string thisString;

    void Start()
    {
        Setup();
    }

    void Setup()
    {
        thisImage.sprite = thisSprite;
        thisText.text = thisString;
    }
}
