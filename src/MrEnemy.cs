using UnityEngine;

/// <summary>
/// An enemy of a level; the level is won when every enemy is dead.
/// </summary>
public class MrEnemy : MonoBehaviour
{
    public bool isDead;

    public Sprite deadHeadSprite;//死亡头像
}
