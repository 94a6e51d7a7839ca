/// <summary>
/// Ground and wall checks for Mover_2D_Sidescroller.
/// </summary>
public class Check_If_Grounded_Sidescroller : Check_If_Grounded_2D
{
    /// <summary>
    /// Static, set each frame by SetHits; these are separate fields from
    /// Check_If_Grounded_Jetman's, despite the same side names.
    /// </summary>
    public static bool isGrounded_Sidescroller;
    public static bool eastSideHit2D;
    public static bool westSideHit2D;

    protected override void SetHits(bool grounded, bool east, bool west)
    {
        isGrounded_Sidescroller = grounded;
        eastSideHit2D = east;
        westSideHit2D = west;
    }
}
