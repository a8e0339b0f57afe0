/// <summary>
/// A breakable prop that a pylon's death also destroys.
/// </summary>
public class ObjectExplodeEnable : Entity
{
}
