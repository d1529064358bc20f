/// <summary>
/// The explosion a rocket leaves: a SpriteExplode on its own prefab.
/// </summary>
public class SpriteExplodeRocket : SpriteExplode
{
}
