using UnityEngine;

public class handPlaceInsideScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collider)
    {        
        if (collider.gameObject.tag == "NegativeCharge" || collider.gameObject.tag == "PositiveCharge")
        {
            Destroy(collider.gameObject);
        }
    }
    private void OnTriggerStay2D(Collider2D collider)
    {
        if(collider.gameObject.tag == "NegativeCharge" || collider.gameObject.tag == "PositiveCharge")
        {
            Destroy(collider.gameObject);
        }
    }        
}
