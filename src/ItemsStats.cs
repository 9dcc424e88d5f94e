/*
 * Gives a world item health that drops on hard impacts, and defines how it sits in the hand. At
 * zero health, an item with ID Picture detaches and turns dynamic, and one with ID Cooler detaches
 * a linked object that has a Rigidbody.
 */
using UnityEngine;

public class ItemsStats : MonoBehaviour
{
    [SerializeField] private float ItemHealth;
    [SerializeField] private float MaxItemHealth = 100f;
    [SerializeField] private string ID = "";
    private float DamageObject = 1f;
    [SerializeField] private float magnitudeTest = 2f;
    [SerializeField] private GameObject Object;
    [SerializeField] private float RigidbodyMass = 10f;
    public Vector3 Offset;
    public Vector3 Rotation;
    private void Start()
    {
        ItemHealth = MaxItemHealth;
    }
    private void OnCollisionEnter(Collision collision)
    {
        // Each collision faster than magnitudeTest costs DamageObject, so with the defaults 100
        // hits break the item.
        if (collision.relativeVelocity.magnitude > magnitudeTest)
        {
            ItemHealth -= DamageObject;
            ItemHealth = Mathf.Clamp(ItemHealth, 0, MaxItemHealth);
        }
        if (ItemHealth <= 0)
        {
            Rigidbody rb = gameObject.GetComponent<Rigidbody>();
            if (ID == "Picture")
            {
                rb.isKinematic = false;
                rb.transform.SetParent(null);
            }
            else if (ID == "Cooler")
            {
                if (!Object.GetComponent<Rigidbody>())
                {
                    Object.AddComponent<Rigidbody>().mass = RigidbodyMass;
                }
                Object.transform.SetParent(null);
            }
        }
    }
}
