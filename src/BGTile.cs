/*
 * A board cell that breaks after enough matches on it. Each hit subtracts the damage from
 * hitPoints and halves the sprite's alpha, so two hits from full opacity leave 0.25. Every frame
 * it checks hitPoints; at zero or below it reports its tag to the goal manager, if one was found
 * at start, then destroys itself.
 */
using UnityEngine;

public class BGTile : MonoBehaviour
{
    [Header("Breakable Tiles")]
    [Header("How many times to have a match on it before it gets destroyed")]
    public int hitPoints;
    SpriteRenderer sprite;
    private GoalManager goalManager;
    // Start is called before the first frame update
    void Start()
    {
        goalManager = FindObjectOfType<GoalManager>();
        sprite = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        DestroyingBreakableTile();
    }

    public void TakeDamage(int damage)
    {
        hitPoints -= damage;
        MakeSpriteLighter();
    }

    void MakeSpriteLighter()
    {
        Color color = sprite.color;
        float newAlpha = color.a * .5f;
        sprite.color = new Color(color.r, color.g, color.b, newAlpha);
    }

    void DestroyingBreakableTile()
    {
        if(hitPoints <= 0)
        {
            if(goalManager != null)
            {
                goalManager.CompareMatchToGoal(this.gameObject.tag);
                goalManager.UpdateGoals();
            }
            Destroy(this.gameObject);
        }
    }
}
