/// <summary>
/// The ability of the mask tagged Mask4.
/// </summary>
public class Mask4_Script : MaskScript
{
}
