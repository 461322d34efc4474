/*
 * Holds one level prefab's data: its enemies, the background anchor, the bullet counts that
 * MrGameController fills in, and the enemy skin sprites. CheckSuccessLevel calls
 * MrGameController.SuccessLevel once every listed enemy reports isDead. UpdateEnemySkin is an
 * editor context-menu action that assigns the skin sprites to enemy parts by child name.
 */
using UnityEngine;

public class MrLevel : MonoBehaviour
{
    public MrEnemy[] enemys;//记录关卡进行死亡判定

    public Transform bgTarget;//让背景变换到该位置

    /// <summary>
    /// Overwritten by LoadLevelById from MrGameController's arrays right after instantiation.
    /// </summary>
    public int totalBullets;//总子弹数量
    public int glodBullets;//金色子弹数量

    public Sprite[] enemySkinSprites;//敌人皮肤


    /// <summary>
    /// 判断该关卡是否已完全消灭所有敌人
    /// </summary>
    public bool IsSuccessLevel()
    {
        // Returns false at the first living enemy and logs its name; an empty enemys array counts
        // as success.
        for (int i = 0; i < enemys.Length; i++)
        {
            if (enemys[i].isDead == false)
            {
                Debug.Log(enemys[i].name + "|||" + enemys[i].isDead);
                return false;
            }
        }
        return true;
    }

    public void CheckSuccessLevel()
    {
        if (IsSuccessLevel())
        {
            MrGameController.Instance.SuccessLevel();
        }
    }

    /// <summary>
    /// Needs eleven sprites: indices 0 to 9 for body parts matched by child name, and 10 for the
    /// dead head.
    /// </summary>
    [ContextMenu("更新敌人皮肤")]
    public void UpdateEnemySkin()
    {
        for (int i = 0; i < enemys.Length; i++)
        {
            Rigidbody2D[] eRigids = enemys[i].transform.GetComponentsInChildren<Rigidbody2D>();

            for (int j = 0; j < eRigids.Length; j++)
            {
                // Names are tested in this order and the first match wins; a child matching none
                // keeps its sprite, and each matched child needs a SpriteRenderer.
                if (eRigids[j].name.Contains("Body"))
                {
                    eRigids[j].GetComponent<SpriteRenderer>().sprite = enemySkinSprites[0];
                }
                else if (eRigids[j].name.Contains("LeftHandTop"))
                {
                    eRigids[j].GetComponent<SpriteRenderer>().sprite = enemySkinSprites[1];

                }
                else if (eRigids[j].name.Contains("LeftHandBottom"))
                {
                    eRigids[j].GetComponent<SpriteRenderer>().sprite = enemySkinSprites[2];

                }
                else if (eRigids[j].name.Contains("RightHandTop"))
                {
                    eRigids[j].GetComponent<SpriteRenderer>().sprite = enemySkinSprites[3];

                }
                else if (eRigids[j].name.Contains("RightHandBottom"))
                {
                    eRigids[j].GetComponent<SpriteRenderer>().sprite = enemySkinSprites[4];

                }
                else if (eRigids[j].name.Contains("LeftLegTop"))
                {
                    eRigids[j].GetComponent<SpriteRenderer>().sprite = enemySkinSprites[5];

                }
                else if (eRigids[j].name.Contains("LeftLegBottom"))
                {
                    eRigids[j].GetComponent<SpriteRenderer>().sprite = enemySkinSprites[6];

                }
                else if (eRigids[j].name.Contains("RightLegTop"))
                {
                    eRigids[j].GetComponent<SpriteRenderer>().sprite = enemySkinSprites[7];

                }
                else if (eRigids[j].name.Contains("RightLegBottom"))
                {
                    eRigids[j].GetComponent<SpriteRenderer>().sprite = enemySkinSprites[8];

                }
                else if (eRigids[j].name.Contains("Head"))
                {
                    eRigids[j].GetComponent<SpriteRenderer>().sprite = enemySkinSprites[9];
                }
            }

            // Index 10 becomes each enemy's dead-head sprite whatever its children matched.
            enemys[i].deadHeadSprite = enemySkinSprites[10];
        }
    }
}
