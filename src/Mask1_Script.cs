/// <summary>
/// The ability of the mask tagged Mask1.
/// </summary>
public class Mask1_Script : MaskScript
{
}
