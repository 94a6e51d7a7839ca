/*
 * Enemy health that drops when this object's trigger meets an object tagged PlayerProjectileTag.
 * Each hit while health is above zero lowers it and flashes the sprite yellow for 0.2 s. A hit at
 * zero starts a one-time melt: the clip plays, chasing and facing are turned off, and the body is
 * frozen and stops colliding. The shadow is cut after 0.8 s and the object is destroyed after 1.2
 * s.
 */
using UnityEngine;

public class PokedManHealthScript : MonoBehaviour
{
    private SpriteRenderer spRend;
    public int health = 3;
    private Animator anim;
    public string meltDownClip;
    public Color initialColor;
    /// <summary>
    /// Shared count of live instances: raised in Start, lowered once when the melt begins, or on
    /// destroy for an instance that never melted.
    /// </summary>
    public static int PokedManQuantity;
    private bool firstTrigger;
    void Start()
    {
        PokedManQuantity++;
        anim = GetComponentInChildren<Animator>();
        spRend = GetComponentInChildren<SpriteRenderer>();
    }

    void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.tag == "PlayerProjectileTag")
        {
            // With the default health of 3, three hits flash the sprite and the fourth starts the
            // melt.
            if (health > 0)
            {
                health--;
                spRend.color = new Color32(255, 255, 0, 255);
                Invoke("resetColor", 0.2f);
            }
            else
            {
                // firstTrigger stops the melt from starting twice. It also tells OnDestroy that
                // the count was already lowered, so each instance lowers it once.
                if (!firstTrigger)
                {
                    firstTrigger = true;
                    Invoke("DelayShadow", 0.8f);
                    anim.Play(meltDownClip, 0, 0);
                    GetComponent<Enemy_Chase>().enabled = false;
                    GetComponent<SpriteFacing8Direction_Script>().enabled = false;
                    GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                    GetComponent<Rigidbody>().detectCollisions = false;
                    Destroy(gameObject, 1.2f);
                    PokedManQuantity--;
                }
            }
        }

    }
    void OnDestroy()
    {
        if (!firstTrigger)
        {
            PokedManQuantity--;
        }
    }
    void resetColor()
    {
        // Restores the inspector's initialColor, not whatever colour the renderer started with.
        spRend.color = initialColor;
    }
    void DelayShadow()
    {
        GetComponentInChildren<SpriteRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
    }
}
