/// <summary>
/// The ability of the mask tagged Mask3.
/// </summary>
public class Mask3_Script : MaskScript
{
}
