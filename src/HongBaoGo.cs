using UnityEngine;

public class HongBaoGo : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnTriggerEnter(Collider other)
    {
        // Only a collider on layer 9 destroys this object.
        if(other.gameObject.layer==9)
        {
            Destroy(this.gameObject);
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
