/// <summary>
/// Ground and wall checks for Mover_2D_Jetman.
/// </summary>
public class Check_If_Grounded_Jetman : Check_If_Grounded_2D
{
    public static bool isGrounded_Jetman;
    public static bool eastSideHit2D;
    public static bool westSideHit2D;

    protected override void SetHits(bool grounded, bool east, bool west)
    {
        isGrounded_Jetman = grounded;
        eastSideHit2D = east;
        westSideHit2D = west;
    }
}
