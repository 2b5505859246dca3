/*
 * Road segment hit area whose sprite shows how it joins the next segment; Touched tests the
 * pointer against its collider.
 */
using IxneLix.Common;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class RoadTrigger : MonoBehaviour
{
    private Sprite normal;
    public Sprite mix_up;
    public Sprite mix_down;

    private BoxCollider2D collider;
    private SpriteRenderer renderer;

    private void Awake()
    {
        collider = GetComponent<BoxCollider2D>();
        renderer = GetComponent<SpriteRenderer>();
        normal = renderer.sprite;
    }

    public bool Touched()
    {
        // The mouse's screen position is converted through the main camera, and only its x and y
        // matter for the 2D overlap test.
        return collider.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
    }

    public void ChangeSprite(Transform nextTrans)
    {
        // A next segment lower on the map selects mix_up; an equal or higher y selects mix_down.
        if (nextTrans.position.y < transform.position.y)
        {
            renderer.sprite = mix_up;
        }
        else
        {
            renderer.sprite = mix_down;
        }
    }

    public void CloseTrigger()
    {
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        // Restores the sprite cached in Awake, so CloseTrigger also resets the segment's look.
        renderer.sprite = normal;
    }
}
