/*
 * A trampoline that, when the player enters its trigger, restarts the root animator in mode 1 and
 * then sets the player's launch flag 0.1 s later.
 */
using UnityEngine;


public class ChibiTrampolineScript : MonoBehaviour
{

    private float nextLaunch;
    private float launchCooldownDuration = 0.5f;
    private bool resting;
    private Animator anim;

    Mover_ChibiWayne moverReference;

    // Use this for initialization
    void Start()
    {
        // The player is found by object name rather than by tag, and the animator is taken from
        // the root object.
        moverReference = GameObject.Find("ChibiWayne_Prefab").GetComponent<Mover_ChibiWayne>();
        anim = transform.root.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void ActivateLaunch()
    {
        moverReference.isLaunchedByTrampoline = true;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player" && Time.time > nextLaunch)
        {
            anim.SetFloat("ModeNumber", 1f);
            anim.Play("New State", -1, 0f);
            // Cooldown: a touch at 2.0 s blocks further launches until after 2.5 s.
            nextLaunch = Time.time + launchCooldownDuration;
            Invoke("ActivateLaunch", 0.1f);
        }

    }

}
