using UnityEngine;

public class ShippingLabelController : MonoBehaviour
{
    [SerializeField]
    private Vector3 grownScale;
    [SerializeField]
    private float growSpeed;

    private Vector3 startScale;

    void Awake()
    {
        startScale = transform.localScale;
    }

    public void Grow()
    {
        transform.localScale = Vector3.Lerp(transform.localScale, grownScale, growSpeed * Time.deltaTime);
    }

    public void Shrink()
    {
        transform.localScale = Vector3.Lerp(transform.localScale, startScale, growSpeed * Time.deltaTime);
    }
}
