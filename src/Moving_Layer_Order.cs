using UnityEngine;

[ExecuteInEditMode]
public class Moving_Layer_Order : MonoBehaviour {
    private SpriteRenderer rend;
    private float halfHeight;
    // Use this for initialization
    void Start () {
        rend = GetComponent<SpriteRenderer>();
        halfHeight = -rend.bounds.extents.y;
    }
	
	// Update is called once per frame
	void Update () {
        // Lower sprites draw on top. The bottom edge y is scaled by -100, so y = 1.5 gives order
        // -150. halfHeight is measured once at Start.
        this.GetComponent<Renderer>().sortingOrder = (int)((transform.position.y + halfHeight) * -100);
    }
}
