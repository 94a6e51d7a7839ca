/// <summary>
/// Ground and wall checks for Mover_ChibiWayne.
/// </summary>
public class Check_If_Grounded_ChibiWayne : Check_If_Grounded_2D
{
    /// <summary>
    /// Set every frame by SetHits from the base Update. They are static, so they are read by class
    /// name, and a second instance would overwrite them.
    /// </summary>
    public static bool isGrounded_ChibiWayne;
    public static bool eastSideHit2D_Chibi;
    public static bool westSideHit2D_Chibi;

    protected override void SetHits(bool grounded, bool east, bool west)
    {
        isGrounded_ChibiWayne = grounded;
        eastSideHit2D_Chibi = east;
        westSideHit2D_Chibi = west;
    }
}
