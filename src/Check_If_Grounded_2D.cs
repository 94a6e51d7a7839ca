using UnityEngine;

/// <summary>
/// The ground and wall checks that the three 2D movers read, the same casts as ChibiPoolman_Behavior's
/// GroundCheck and WallCheck: a circle at the feet and a box on each side, against myLayerMask.
/// </summary>
public abstract class Check_If_Grounded_2D : MonoBehaviour
{
    public LayerMask myLayerMask;
    private float wallPosOffset = 0.25f;
    private float wallHeight = 1.2f;
    private float wallYOffset = 0.45f;
    private float wallSizeMultiplier = 1f;
    private float bottom = 0.1f;

    void Update()
    {
        // The sizes follow the collider bounds each frame, as the poolman's do.
        Bounds myBounds = GetComponent<Collider2D>().bounds;
        Vector2 pos = new Vector2(transform.position.x, transform.position.y + bottom);
        Vector2 wallPos = new Vector2(transform.position.x, transform.position.y + wallYOffset);
        Vector2 wallSize = new Vector2(myBounds.extents.x * wallSizeMultiplier, myBounds.extents.y * wallHeight);

        bool grounded = Physics2D.CircleCast(pos, myBounds.extents.x * 0.7f, new Vector2(0, 0), 0f, myLayerMask);
        bool east = Physics2D.BoxCast(new Vector2(wallPos.x + wallPosOffset, wallPos.y), wallSize, 0f, new Vector2(0, 0), 0f, myLayerMask);
        bool west = Physics2D.BoxCast(new Vector2(wallPos.x - wallPosOffset, wallPos.y), wallSize, 0f, new Vector2(0, 0), 0f, myLayerMask);
        SetHits(grounded, east, west);
    }

    /// <summary>
    /// Stores the results in the statics that the mover of this game reads.
    /// </summary>
    protected abstract void SetHits(bool grounded, bool east, bool west);
}
