/// <summary>
/// The ability of the mask tagged Mask2.
/// </summary>
public class Mask2_Script : MaskScript
{
}
